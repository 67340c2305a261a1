/*
 * Cancels the current flow. Any records held by JsonRecordSaver are restored into the selection
 * and the store is cleared. The parent then undoes its work and resets, and the menu jumps to the
 * topmost level unless another handler already chose a target.
 */
using MDPlattformAdapter;
using SketchChim.FileSync;
using SketchChim.Interfaces;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.PlatformAdapter;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;


//Action for canceling the menu flow. Exits to the top.
namespace SketchChim.Menus
{
	public class SCMCancel : SCMAction
	{
		public SCMCancel(ISCActionMenu parent, string differentName = null) : base(MENUACTIONID.CANCEL, parent, differentName ?? "Abbrechen", new SCFileInfo(FILETYPE.FROMRESOURCES, "Cancel.png"))
		{
		}

        public async override Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			if (JsonRecordSaver.SavedRecords != null)
			{
				JsonRecordSaver.RecoverRecords(VMViewBase.Selection);
				JsonRecordSaver.SavedRecords = null;
			}
			// DoOnCancel must precede ResetMenu: an add parent deletes its created records here,
			// before the reset replaces that list with an empty one.
			Parent.DoOnCancel();
            Parent.ResetMenu();
            if (!menuParams.Handled)
            {
                menuParams.goTo = SCViewData.MENUSWITCHER.UPMOST;
                menuParams.Handled = true;
            }
			return await base.DoOnSelect(iar, menuParams);
		}
	}
}
