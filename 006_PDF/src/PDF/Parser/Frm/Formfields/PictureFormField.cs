/*
 * Image form field reporting FieldType.Image, with editable and signature flags; copying is left
 * to FormField.
 */
using PDF.Parser.Interfaces;

namespace PDF.Parser.Frm.Formfields
{
    [System.Serializable]
    public class PictureFormField : FormField
    {
        public PictureFormField(IParserField copy) : base(copy)
        {
        }

        public PictureFormField()
        {
        }

        public bool Editable { get; set; }
        public override FieldType FieldType => FieldType.Image;
        public bool Signature { get; set; }
    }
}
