using SketchChim.Menus;
using SketchChim.SCViewData;

namespace SketchChim.SCViewModel
{
    /// <summary>
    /// Passed through a menu's select, click, finish and cancel steps: the menu sets goTo to the
    /// menu to switch to next, Handled when it dealt with the event, Stay to stay in itself after a
    /// handled click, and InSeriousAction while a step that must not be interrupted runs.
    /// PreviousSelected is the menu selected before.
    /// </summary>
    public class SCMenuEventParams
    {
        public MENUSWITCHER goTo { get; set; } = MENUSWITCHER.DO_NOTHING;

        public bool Handled { get; set; }

        public bool Stay { get; set; }

        public bool InSeriousAction { get; set; }

        public ISCActionMenu PreviousSelected { get; set; }
    }
}
