/*
 * A template list that repaints and reacts to deleted menus.
 */
using System.Collections.Generic;
using SketchChim.Menus;

namespace SketchChim.SCViewData
{
    public interface ITemplatesListView
    {
        void Repaint();
        void OnDeleteTemplate(IList<ISCVisibleMenu> menus);
    }
}
