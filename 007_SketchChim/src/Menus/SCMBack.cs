/*
 * Base for back entries. Each one gets the BACK action id, the "Zurück" label and the return icon,
 * and it deselects after being chosen. It is always executable here. On selection it keeps the
 * menu where it is unless a handler already set the target, and it raises the serious-action flag.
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


//Action for stepping back within the menu flow.
namespace SketchChim.Menus
{
	public abstract class SCMBack : SCMAction
	{
		public SCMBack(ISCActionMenu parent) : base(MENUACTIONID.BACK, parent, "Zurück", new SCFileInfo(FILETYPE.FROMRESOURCES, "Return.png"))
		{
			DeselectAfterSelect = true;
		}

        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			// A subclass that sets goTo and Handled before calling this keeps its own choice.
			if (!menuParams.Handled)
			{
				menuParams.goTo = SCViewData.MENUSWITCHER.STAY;
				menuParams.Handled = true;
			}
			return await base.DoOnSelect(iar, menuParams);
		}

		#region Base Menu Methods -> Overwritten
        public override bool IsExecutable()
		{
			IsEnabled = true;
			return IsEnabled.Value;
		}
        /// <summary>
        /// Overrides the base, which clears the flag, so going back counts as a serious action.
        /// </summary>
        protected override void DetermineSeriousAction()
        {
            VMMain.SeriousAction.SetValue(true);
		}

		#endregion

	}
}
