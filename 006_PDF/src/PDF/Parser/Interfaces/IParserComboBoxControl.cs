/*
 * Item container for combo boxes that adds items and clears them.
 */
using PDF.Parser.Frm.Formfields;
using LorleVel;

namespace PDF.Parser.Interfaces
{
    public interface IParserComboBoxControl : IParserItemContainer
    {
        void AddItem(DataItem item);
        void ClearItems();
    }
}
