/*
 * Layout direction for form fields: horizontal or vertical.
 */
namespace PDF.Parser.Frm.Formfields
{
    public enum Orientation
    {
        Horizontal, Vertical
    }
}
