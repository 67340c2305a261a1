/*
 * Combo box field whose choices are kept in a PropertyList; both constructors create an empty
 * list, and copying from a combo box control adds each of its items.
 */
using LorleVel;

namespace PDF.Parser.Frm.Formfields
{
    [System.Serializable]
    public class ComboBoxFormField : FormField
    {
        public ComboBoxFormField()
        {
            Values = new PropertyList();
        }

        public ComboBoxFormField(Interfaces.IParserField copy) : base(copy)
        {
            Values = new PropertyList();
            var control = copy as Interfaces.IParserComboBoxControl;
            if (control != null)
            {
                foreach (string item in control.Items)
                {
                    // Each item is both key and value, e.g. item "Red" is stored under key "Red"
                    // with value "Red".
                    Values.Add(item,item);
                }
            }
        }

        public PropertyList Values { get; set; }

        /// <summary>
        /// Editable and Searchable are not set by either constructor and start false.
        /// </summary>
        public bool Editable { get; set; }

        public bool Searchable { get; set; }

        public override Interfaces.FieldType FieldType
        {
            get
            {
                return Interfaces.FieldType.Combobox;
            }
        }
    }
}
