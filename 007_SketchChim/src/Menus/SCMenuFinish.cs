/*
 * Completes the parent's flow. The parent commits, saved records are dropped so a later cancel
 * restores nothing, the menu moves up one level unless already handled, and the parent is reset.
 */
using MDPlattformAdapter;
using SketchChim.FileSync;
using SketchChim.PlatformAdapter;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

//Finish the flow and go back up one menu level.
namespace SketchChim.Menus
{
	public class SCMenuFinish : SCMAction
	{
		public SCMenuFinish(ISCActionMenu parent, string differentName = null) : base(MENUACTIONID.FINISH, parent, differentName ?? "Fertigstellen", new SCFileInfo(FILETYPE.FROMRESOURCES, "Finish.png"))
		{
		}

		public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			Parent.DoOnFinish(menuParams);
			JsonRecordSaver.SavedRecords = null; //no save after finishing...
			if (!menuParams.Handled)
			{
				menuParams.goTo = MENUSWITCHER.GO_UP;
				menuParams.Handled = true;
			}
			// The reset comes after DoOnFinish, which still needs the created records that the
			// reset discards.
			Parent.ResetMenu();
			return await Task.FromResult(false);
		}
	}
}
