/*
 * Parser control for buttons, adding a settable icon file name.
 */
using PDF.Parser.Frm.Formfields;

namespace PDF.Parser.Interfaces
{
    public interface IParserButtonControl : IParserControl
    {
        string IconFile { get; set; }
    }
}
