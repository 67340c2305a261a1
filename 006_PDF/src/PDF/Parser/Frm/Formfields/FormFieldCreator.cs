/*
 * Picks the concrete FormField subclass for a parsed field by its FieldType and hands the field to
 * that subclass's copy constructor, which copies the shared base data plus any type-specific
 * extras.
 */
using PDF.Parser.Interfaces;

namespace PDF.Parser.Frm.Formfields
{
    public static class FormFieldCreator
    {
        /// <summary>
        /// Gibt ein FormField zurück
        /// </summary>
        /// <param name="def"></param>
        /// <returns></returns>
        public static FormField CreateFormField(IParserField def)
        {
            switch (def.FieldType)
            {
                case FieldType.Checkbox:
                    return new CheckBoxFormField(def);
                case FieldType.Combobox:
                    return new ComboBoxFormField(def);
                case FieldType.Listbox:
                    return new ListBoxFormField(def);
                case FieldType.Radiobutton:
                    return new RadioFormField(def);
                case FieldType.Text:
                    return new TextFormField(def);
                case FieldType.Tab:
                    return new FormTab(def);
                // Field and Text both map to TextFormField.
                case FieldType.Field:
                    return new TextFormField(def);
                case FieldType.Image:
                    return new PictureFormField(def);
                case FieldType.Button:
                    return new ButtonFormField(def);
                // Any other type, e.g. Group or Undefined, also yields a TextFormField, so the
                // method never returns null.
                default:
                    return new TextFormField(def);
            }
        }
    }
}
