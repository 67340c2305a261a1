/*
 * Button field that carries an icon file path, copied from the source only when it is a button
 * control; any other source leaves IconFile null, and FieldType is always Button.
 */
using System;

namespace PDF.Parser.Frm.Formfields
{
    [Serializable]
    public class ButtonFormField : FormField
    {
        public ButtonFormField(Interfaces.IParserField copy) : base(copy)
        {
            var control = copy as Interfaces.IParserButtonControl;
            if (control == null)
            {
                return;
            }

            IconFile = control.IconFile;
        }

        public ButtonFormField()
        {
            
        }

        public string IconFile { get; set; }

        public override Interfaces.FieldType FieldType
        {
            get
            {
                return Interfaces.FieldType.Button;
            }
        }
    }
}
