/*
 * Defines how a selection happens and which move a menu switch makes. Also defines a menu view
 * with an alert receiver that switches to another action menu. The switch can optionally use the
 * current template, a record and a main view.
 */
using MDPlattformAdapter;
using SketchChim.Menus;
using SketchChim.Records;
using System;

namespace SketchChim.SCViewData
{
    [Flags]
    public enum SELECTIONTYPE
    {
        Click = 0x0,
        DragDrop = 0x1,
        MoveOver = 0x2
    }

    public enum MENUSWITCHER
    {
        DO_NOTHING = 0,
        UPMOST,
        FIRST_FROM_VIEW,
        GO_UP,
        SHOW_SUBMENUS,
        STAY
    }

    public interface ISCMenuViewData
    {
        IAlertReceiver AlertReceiver { get; }
        ISCActionMenu SwitchToMenu(MENUSWITCHER switcher, ISCActionMenu currentTemplate = null,
                                   ISCDrawRecord record = null, ISCMainViewData cView = null);
    }
}
