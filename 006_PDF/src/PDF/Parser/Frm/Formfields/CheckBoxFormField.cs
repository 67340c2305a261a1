/*
 * Checkbox field whose checked and unchecked values come from the source when it is a checkbox
 * control; for any other source the null-conditional reads leave both values null.
 */
using System;

namespace PDF.Parser.Frm.Formfields
{
    [Serializable]
    public class CheckBoxFormField : FormField
    {
        public CheckBoxFormField(Interfaces.IParserField copy) : base(copy)
        {
            var control = copy as Interfaces.IParserCheckBoxControl;
            ValueChecked = control?.ValueChecked;
            ValueUnchecked = control?.ValueUnChecked;
        }

        public CheckBoxFormField()
        {
            
        }

        public string ValueChecked { get; set; }

        public string ValueUnchecked { get; set; }

        /// <summary>
        /// ValueNullAllowed and ValueNull are not set by either constructor, so they start as false
        /// and null.
        /// </summary>
        public bool ValueNullAllowed { get; set; }

        public object ValueNull { get; set; }

        public override Interfaces.FieldType FieldType
        {
            get
            {
                return Interfaces.FieldType.Checkbox;
            }
        }
    }
}
