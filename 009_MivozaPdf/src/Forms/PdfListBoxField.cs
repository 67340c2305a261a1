/*
 * Builds a single-selection list box form field, either by creating a new combined field and
 * widget dictionary from a name or by wrapping an existing dictionary. Both constructors set
 * FieldDictionary before calling LoadWidgets, since widgets are loaded from it. FDF import sets
 * the stored value and then updates the Sort and CommitOnSelectionChange flags from the imported
 * field flags.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents a single selection list box that allows user to select one of the items from the list box.
    /// </summary>
    public class PdfListBoxField : PdfListField
    {
        /// <summary>
        /// Each mask is tested with a bitwise AND against imported flag words, so only its own bits
        /// affect the result.
        /// </summary>
        private const long SortFlag = 524288;
        private const long CommitOnSelectionChangeFlag = 67108864;

        /// <summary>
        /// Creates new instance of the class.
        /// </summary>
        /// <param name="name">
        /// The fully qualified name of the field.
        /// </param>
        public PdfListBoxField(string name) : base(name)
        {
            ValidateName(name);

            Type = PdfFieldType.ListBox;

            FieldDictionary[PdfNames.FT] = PdfNames.Ch; // field type - ListBox
            FieldDictionary[PdfNames.Type] = PdfNames.Annot; // for widget
            FieldDictionary[PdfNames.Subtype] = PdfNames.Widget; // for widget
            FieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 }); // for widget
            FieldDictionary[PdfNames.F] = new PdfCosNumber(4);
            FieldDictionary[PdfNames.T] = new PdfCosString(name);
            FieldDictionary[PdfNames.Opt] = new PdfCosArray();

            PdfCosDictionary border = new PdfCosDictionary();
            border[PdfNames.S] = PdfNames.S;
            border[PdfNames.W] = new PdfCosNumber(1);
            FieldDictionary[PdfNames.BS] = border;

            // This runs only after every entry above is written, because the call receives the
            // finished dictionary.
            ParentFieldDictionary = FormFieldHelper.SplitDottedName(FieldDictionary);

            LoadWidgets();

            // Indexing Widgets[0] relies on LoadWidgets having produced at least one widget from
            // the dictionary that doubles as the widget annotation.
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        /// <summary>
        /// Creates new instance of the class.
        /// </summary>
        internal PdfListBoxField(string name, PdfCosDictionary dictionary, bool isNew) : base(name)
        {
            Type = PdfFieldType.ListBox;

            // A missing or non-array /Opt is replaced by an empty array stored back into the same
            // dictionary, so later code always finds an array there.
            PdfCosArray options = dictionary[PdfNames.Opt] as PdfCosArray;

            if (options == null)
            {
                options = new PdfCosArray();

                dictionary[PdfNames.Opt] = options;
            }

            FieldDictionary = dictionary;

            // For an existing field (isNew false), the name and parent dictionary are left as the
            // base constructor set them.
            if (isNew)
            {
                this.name = name;

                ParentFieldDictionary = FormFieldHelper.SplitDottedName(FieldDictionary);
            }

            LoadWidgets();
            PopulateField();
        }

        /// <summary>
        /// Parses widget flags.
        /// </summary>
        internal override void ImportFdfData(FdfFieldData fieldProcessingData)
        {
            // ReadOnly is saved and restored around the assignment, so importing leaves the
            // field's read-only setting unchanged.
            bool originalReadOnlyFlag = ReadOnly;

            ReadOnly = false;

            StoredValue = fieldProcessingData.Value;

            ReadOnly = originalReadOnlyFlag;

            base.ImportFdfData(fieldProcessingData);

            // long.MaxValue means the flag word was not supplied. A full FieldFlags word replaces
            // both flags outright and skips set and clear; otherwise set bits are ORed in, then
            // clear bits removed, so a bit in both ends cleared.
            if (fieldProcessingData.FieldFlags != long.MaxValue)
            {
                Sort = (fieldProcessingData.FieldFlags & SortFlag) == SortFlag;
                CommitOnSelectionChange = (fieldProcessingData.FieldFlags & CommitOnSelectionChangeFlag) == CommitOnSelectionChangeFlag;
                return;
            }
            else if (fieldProcessingData.SetFieldFlags != long.MaxValue)
            {
                Sort = Sort || (fieldProcessingData.SetFieldFlags & SortFlag) == SortFlag;
                CommitOnSelectionChange = CommitOnSelectionChange || (fieldProcessingData.SetFieldFlags & CommitOnSelectionChangeFlag) == CommitOnSelectionChangeFlag;
            }
            if (fieldProcessingData.ClearFieldFlags != long.MaxValue)
            {
                Sort = Sort && (fieldProcessingData.ClearFieldFlags & SortFlag) != SortFlag;
                CommitOnSelectionChange = CommitOnSelectionChange && (fieldProcessingData.ClearFieldFlags & CommitOnSelectionChangeFlag) != CommitOnSelectionChangeFlag;
            }
        }
    }
}
