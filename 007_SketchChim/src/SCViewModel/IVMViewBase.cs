/*
 * Lists the pages the app moves between and the view model contract that drives menus and pointer
 * input. It picks the next menu with a MENUSWITCHER and decides whether painting stops. It handles
 * clicks, releases and moves while a menu is active, and runs menu selection and property buttons
 * asynchronously. It also finds, references or moves records at a point.
 */
using SketchChim.Menus;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using System.Threading.Tasks;

using static SketchChim.SCViewData.MENUSWITCHER;

namespace SketchChim.SCViewModel
{
    public enum PAGES
    {
        ObjektList = 0,
        Settings = 1,
        Überblick = 2,
        Hauptseite = 3,
        DropboxKeySeite = 4
    }

    public interface IVMViewBase
    {
        void SelectNextMenu(MENUSWITCHER switcher);
        bool StopPaint(MENUSWITCHER switcher);

        void MouseUp(SCPoint point, ISCDrawRecord cR = null, bool leave = false);


        bool ClickWithActiveMenu(SCPoint point, SCMenuEventParams menuParams);

        bool MouseUpWithActiveMenu(SCPoint point, SCMenuEventParams menuParams);

        bool MouseMoveWithActiveMenu(SCPoint point);

        Task<bool> SelectMenu(SCMenuEventParams menuParams);

        Task<bool> ButtonFunction(SCProperty dataContext);

        ISCDrawRecord GetNearestRecord<T>(SCPoint point);

        ISCDrawRecord GetReference(SCPoint point);

        ISCDrawRecord MoveSelectedRecord(ISCDrawRecord record, SCPoint point);
    }
}
