/*
 * Identifies which text or checkbox property of a list item is meant.
 */
namespace PDF.Parser.Frm.Formfields
{
    public enum ListItemPropertyType
    {
        Text1, Text2, CheckBox1, CheckBox2
    }


}
