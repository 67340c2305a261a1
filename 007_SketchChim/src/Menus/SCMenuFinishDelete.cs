/*
 * Finishes the current menu flow, clears the saved JSON records, returns to the first view unless
 * the finish handler already chose a destination, then resets the parent menu.
 */
namespace SketchChim.Menus
{
    using MDPlattformAdapter;
    using System.Threading.Tasks;
    using SketchChim.SCViewData;
    using SketchChim.SCViewModel;

    public class SCMenuFinishDelete : SCMenuFinish
    {
        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            Parent.DoOnFinish(menuParams);
            JsonRecordSaver.SavedRecords = null;
            // A destination set during Parent.DoOnFinish is kept, because the fallback applies
            // only while the event is unhandled.
            if (!menuParams.Handled)
            {
                menuParams.goTo = MENUSWITCHER.FIRST_FROM_VIEW;
                menuParams.Handled = true;
            }
            Parent.ResetMenu();
            return await Task.FromResult(false);
        }

        public SCMenuFinishDelete(ISCActionMenu parent, string differentName = null) : base(parent, differentName) { }
    }
}
