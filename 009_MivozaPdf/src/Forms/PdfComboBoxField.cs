/*
 * Builds combo box form fields and maps the combo-specific bits of the /Ff flag word to
 * properties. The public constructor fills a new dictionary that serves as both field and widget,
 * then loads its one widget and gives it a default font and colour. The internal constructor
 * adopts a dictionary read from a document, makes sure it has an /Opt array, then loads widgets
 * and items. FDF import writes the stored value, lets the base class apply the shared flags, then
 * applies the combo flags.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents PDF form combo box field.
    /// </summary>
    public class PdfComboBoxField : PdfListField
    {
		/// <summary>
        /// Initializes a new instance of the PdfComboBoxField class with specified name.
		/// </summary>
		/// <param name="name">The name of the PDF form field.</param>
        public PdfComboBoxField(string name)
            : base(name)
        {
            ValidateName(name);
            // Type must be set before LoadWidgets, because CreateWidget picks the widget class
            // from it.
            Type = PdfFieldType.ComboBox;

            ValidateName(name);
            Type = PdfFieldType.ComboBox;
            FieldDictionary[PdfNames.FT] = PdfNames.Ch;
            // 131072 is bit 18 of /Ff. Together with /FT /Ch it makes the choice field a combo box
            // rather than a list.
            FieldDictionary[PdfNames.Ff] = new PdfCosNumber(131072); //combobox

            FieldDictionary[PdfNames.Type] = (PdfNames.Annot);
            FieldDictionary[PdfNames.Subtype] = (PdfNames.Widget);

            //min rect
            FieldDictionary[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
            FieldDictionary[PdfNames.F] = new PdfCosNumber(4); //print (annot)
            FieldDictionary[PdfNames.T] = new PdfCosString(name);

            FieldDictionary[PdfNames.Opt] = new PdfCosArray();

            PdfCosDictionary bs = new PdfCosDictionary();
            bs[PdfNames.S] = PdfNames.S; //style solid
            bs[PdfNames.W] = new PdfCosNumber(1); //border width

            FieldDictionary[PdfNames.BS] = bs;

            // Runs after /T is written, the same order the Name setter uses.
            ParentFieldDictionary = FormFieldHelper.SplitDottedName(FieldDictionary);
            // The dictionary carries /Subtype /Widget, so LoadWidgets adds one combo box widget
            // wrapping it. That is why Widgets[0] exists on the next line.
            LoadWidgets();

            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        internal PdfComboBoxField(string name, PdfCosDictionary fieldDictionary, bool nameInitialized)
            : base(name)
        {
            Type = PdfFieldType.ComboBox;

            // A missing or non-array /Opt is replaced with an empty array, so later item handling
            // always finds one.
            PdfCosArray opt = (fieldDictionary[PdfNames.Opt]) as PdfCosArray;

            if (opt == null)
            {
                opt = new PdfCosArray();
                fieldDictionary[PdfNames.Opt] = opt;
            }

            // Setting FieldDictionary rebuilds the name from the T entries up the Parent chain and
            // loads the script actions.
            FieldDictionary = fieldDictionary;
            // The FieldDictionary setter has already derived a name from the /T chain. When
            // nameInitialized is true, the caller's name replaces it and the parent dictionary is
            // recomputed.
            if (nameInitialized)
            {
                this.name = name;
                ParentFieldDictionary = FormFieldHelper.SplitDottedName(FieldDictionary);
            }

            LoadWidgets();
            PopulateField();
        }

		/// <summary>
		/// Gets or sets a value whether combo box item is editable. Default value is <c>false</c>.
		/// </summary>
        public bool Editable
        {
            get
            {
                // 262144 is bit 19, the edit bit. For example, flags of 131072 read false and
                // flags of 393216 read true.
                return (FieldFlags & 262144) == 262144;
            }
            set
            {
                int flags = FieldFlags;

                if (value)
                {
                    flags = flags | 262144;
                }
                else
                {
                    flags = flags & ~262144;
                }

                FieldFlags = (flags);
                edit = Editable;
            }
        }

		/// <summary>
		/// Gets or sets a value whether to enable spell checking. Default value is <c>false</c>.
		/// </summary>
        public bool EnableSpellCheck
        {
            get
            {
				// A set 4194304 bit means spell checking is off, so the property is its inverse
				// and a clear bit reads true.
				return (FieldFlags & 4194304) != 4194304;
            }
            set
            {
				int flags = FieldFlags;

                if (value)
                {
					flags = flags & ~4194304;
                }
                else
                {
					flags = flags | 4194304;
                }

				FieldFlags = (flags);
            }
        }

        internal override void ImportFdfData(FdfFieldData lt)
        {
            // ReadOnly is lifted only around the StoredValue write and then restored, so the
            // read-only flag is unchanged when the base import runs.
            bool ro = ReadOnly;
            ReadOnly = false;
            StoredValue = lt.Value;
            ReadOnly = ro;

            base.ImportFdfData(lt);

            // long.MaxValue marks an absent mask. A full FieldFlags mask overwrites each combo
            // flag. Otherwise SetFieldFlags can only turn options on and ClearFieldFlags can only
            // turn them off, with the spell-check bit inverted in both. For example, SetFieldFlags
            // of 262144 makes Editable true and leaves Sort, spell check and commit as they were.
            if (lt.FieldFlags != long.MaxValue)
            {
                Editable = ((lt.FieldFlags & 262144L) == 262144L);
                Sort = ((lt.FieldFlags & 524288L) == 524288L);
                EnableSpellCheck = ((lt.FieldFlags & 4194304L) != 4194304L);
                CommitOnSelectionChange = ((lt.FieldFlags & 67108864L) == 67108864L);
            }
            else
			{
				if (lt.SetFieldFlags != long.MaxValue)
				{
					Editable = Editable || ((lt.SetFieldFlags & 262144L) == 262144L);
					Sort = Sort || ((lt.SetFieldFlags & 524288L) == 524288L);
					EnableSpellCheck = EnableSpellCheck && ((lt.SetFieldFlags & 4194304L) != 4194304L);
					CommitOnSelectionChange = CommitOnSelectionChange || ((lt.SetFieldFlags & 67108864L) == 67108864L);
				}

				if (lt.ClearFieldFlags != long.MaxValue)
				{
					Editable = Editable && !((lt.ClearFieldFlags & 262144L) == 262144L);
					Sort = Sort && !((lt.ClearFieldFlags & 524288L) == 524288L);
					EnableSpellCheck = EnableSpellCheck || ((lt.ClearFieldFlags & 4194304L) == 4194304L);
					CommitOnSelectionChange = CommitOnSelectionChange && !((lt.ClearFieldFlags & 67108864L) == 67108864L);
				}
			}
		}
    }
}
