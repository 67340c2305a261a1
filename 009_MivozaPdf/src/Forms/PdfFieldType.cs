/*
 * Form field kinds; Unknown is last (7), so an unset value reads as TextBox.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
    public enum PdfFieldType
    {
        TextBox,
        PushButton,
        CheckBox,
        RadioButton,
        ComboBox,
        ListBox,
        Signature,
        Unknown
    }
}
