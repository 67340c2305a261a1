/*
 * Builds a check-box form field whose checked state is held by its widget annotations. The public
 * constructor fills a new field dictionary with button, widget, state, border and appearance
 * entries. It then loads the widgets and gives the first one a default font, a text color and 1 by
 * 1 checked and unchecked appearances. The internal constructor wraps an existing dictionary
 * instead. Reading and writing the value goes through the widgets' Checked flags and export
 * values, and the FDF and XFDF imports lift ReadOnly while they assign the value.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Annotations;
using System;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Represents a check-box form field. 
    /// </summary>
    public class PdfCheckBoxField : PdfField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCheckBoxField"/> class.
        /// </summary>
        /// <param name="name">The field name.</param>
        public PdfCheckBoxField(string name)
            : base(name)
        {
            this.ValidateName(name);

            Type = PdfFieldType.CheckBox;

            // Set field dictionary entries.
            PdfCosDictionary widget = FieldDictionary;
            widget[PdfNames.FT] = PdfNames.Btn;
            widget[PdfNames.Type] = PdfNames.Annot;
            widget[PdfNames.Subtype] = PdfNames.Widget;
            widget[PdfNames.H] = PdfNames.I; // highlight mode - inset
            widget[PdfNames.AS] = PdfNames.Off; // Default state is "Off"
            widget[PdfNames.V] = PdfNames.Off; // Just as above
            // The new widget starts with a 1 by 1 rectangle at the origin.
            widget[PdfNames.Rect] = new PdfCosArray(new double[4] { 0d, 0d, 1d, 1d }); 
            widget[PdfNames.F] = new PdfCosNumber(4D); // Print flag
            widget[PdfNames.T] = new PdfCosString(name);
            PdfCosDictionary bs = new PdfCosDictionary();
            // The border style dictionary has style S and width 1.
            bs[PdfNames.S] = PdfNames.S;
            bs[PdfNames.W] = new PdfCosNumber(1D);
            widget[PdfNames.BS] = bs;

            // Create normal appearance dictionary.
            PdfCosDictionary normalAppearance = new PdfCosDictionary();
            // Yes becomes the key of the on state in the normal appearance dictionary, with a null
            // value.
            normalAppearance[PdfNames.Yes] = PdfCosNull.Instance;
            PdfCosDictionary apDictionary = new PdfCosDictionary();
            apDictionary[PdfNames.N] = normalAppearance; // normal appearance by default

            // Create widget appearance dictionary.
            widget[PdfNames.AP] = apDictionary;

            ParentFieldDictionary = FormFieldHelper.SplitDottedName(widget);

            // LoadWidgets has to run after all the entries above are set, because the lines below
            // index Widgets[0] and cast it to PdfCheckBoxWidget.
            LoadWidgets();

            // Set default appearance string.
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10d);
            // Set default text color.
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
            (Widgets[0] as PdfCheckBoxWidget).CheckedStateNormalAppearance = new PdfAnnotationAppearance(1d, 1d);
            (Widgets[0] as PdfCheckBoxWidget).UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1d, 1d);
        }

        /// <summary>
        /// Wraps an existing field dictionary. The name is not passed to ValidateName here, and no
        /// entries are written.
        /// </summary>
        internal PdfCheckBoxField(string name, PdfCosDictionary dictionary, bool fieldInfo)
            : base(name)
        {
            Type = PdfFieldType.CheckBox;
            FieldDictionary = dictionary;

            // The name field and the parent dictionary are set only when fieldInfo is true;
            // otherwise the dictionary is used as it is given.
            if (fieldInfo)
            {
                this.name = name;
                ParentFieldDictionary = FormFieldHelper.SplitDottedName(FieldDictionary);
            }

            LoadWidgets();
        }

        /// <summary>
        /// Gets or sets value indicating whether the check box field is checked(true) or not(false).
        /// </summary>
        public bool Checked
        {
            set
            {
                for (int i = 0; i < Widgets.Count; i++)
                {
                    (Widgets[i] as PdfCheckBoxWidget).Checked = value;
                }
            }
            get
            {
                // The field counts as checked when any widget is checked; with no widgets the
                // result is false.
                bool result = false;
                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                    result = result || widget.Checked;
                }
                return result;
            }
        }

        protected override object GetFieldValue()
        {
            // Returns the export value of the first checked widget, or an empty string when none
            // is checked.
            for (int i = 0; i < Widgets.Count; i++)
            {
                PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                if (widget.Checked)
                {
                    return widget.ExportValue;
                }
            }

            return "";
        }

        protected override void SetFieldValue(object value)
        {
            // A null value unchecks every widget, and a bool sets all widgets to that state.
            if (value == null)
            {
                Checked = false;
                return;
            }
            else if (value.GetType() == typeof(bool))
            {
                Checked = (bool)value;
                return;
            }

            string svalue = value.ToString();

            // A non-bool value is matched as text. Every widget is unchecked first, and then only
            // the first widget whose export value equals the text is checked. For example, with
            // exports "A" and "Yes", the value "Yes" checks the second widget, and a value that
            // matches nothing leaves all widgets unchecked.
            Checked = false;
            for (int i = 0; i < Widgets.Count; i++)
            {
                PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                if (widget.ExportValue == svalue)
                {
                    widget.Checked = true;
                    break;
                }
            }
        }

        protected override void SetFieldDefaultValue(object value)
        {
            if (value != Value)
            {
                // The default is stored as a name; a null default becomes an empty name.
                string svalue = value != null ? value.ToString() : "";
                FieldDictionary[PdfNames.DV] = new PdfCosName(svalue);
            }
        }

        // Reads the check box value from form data format file (fdf) field dictionary.
        internal override void ImportFdfData(FdfFieldData fdfField)
        {
            bool readOnly = ReadOnly;
            // ReadOnly is cleared only while Value is assigned, then set back to its earlier
            // setting, so the import can change a read-only field.
            ReadOnly = false;
            if (fdfField.Value.Length > 0)
            {
                // The FDF state comes as a name, so a leading slash is dropped: "/Yes" becomes
                // "Yes". An empty value leaves Value unchanged.
                int i = fdfField.Value.StartsWith("/") ? 1 : 0;
                Value = fdfField.Value.Substring(i);
            }
            ReadOnly = readOnly;
            base.ImportFdfData(fdfField);
        }

        // Reads the check box value from xfdf field dictionary.
        internal override void ImportDataPacket(XfdfField xfdfField)
        {
            bool readOnly = ReadOnly;
            ReadOnly = false;
            Value = xfdfField.Value;
            ReadOnly = readOnly;
        }
    }
}
