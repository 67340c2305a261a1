/*
 * Text form field reporting FieldType.Text, with row count, unit and validation settings that
 * start with no limits.
 */
using System;
using PDF.Parser.Interfaces;

namespace PDF.Parser.Frm.Formfields
{
    [Serializable]
    public class TextFormField : FormField
    {
        public int RowCount;
        public string Unit;
        public TextValidation Validation;

        public TextFormField(IParserField copy) : base(copy)
        {
            Validation = new TextValidation {Digits = null, MaxValue = null, MinValue = null, Type = Validationtype.NONE, MaxLength = null};
            // Only the copy constructor sets one row; the parameterless constructor leaves
            // RowCount at 0.
            RowCount = 1;
        }

        public TextFormField()
        {
            Validation = new TextValidation {Digits = null, MaxValue = null, MinValue = null, Type = Validationtype.NONE, MaxLength = null};
        }

        public override FieldType FieldType => FieldType.Text;
    }
}
