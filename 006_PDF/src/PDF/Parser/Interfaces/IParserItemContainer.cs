/*
 * Control holding a list of items, with editability, selection by item or index, and the selected
 * record.
 */
using System.Collections;
using LorleVel;

namespace PDF.Parser.Interfaces
{
    public interface IParserItemContainer : IParserControl
    {
        bool Editable { get; set; }
        IList Items { get; set; }
        object SelectedItem { get; }
        int SelectedIndex { get; set; }
        IRec SelectedRecord { get; }
    }
}
