using MDPlattformAdapter;
using SketchChim.FileSync;
using SketchChim.PlatformAdapter;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;


//Action for menu points that open a submenu
namespace SketchChim.Menus
{
	public class SCMFanOut : SCMAction
	{
		public async override Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			if (!menuParams.Handled)
			{
				// Opens the submenus unless already handled. The base then sets the flag and
				// Redraw.
				menuParams.goTo = MENUSWITCHER.SHOW_SUBMENUS; //by default an element that descends into a submenu for more options
				menuParams.Handled = true;
			}
			return await base.DoOnSelect(iar, menuParams);
		}
		public SCMFanOut() : base()
		{
		}
		public SCMFanOut(MENUACTIONID actionId, ISCActionMenu parent, string Name, SCFileInfo File) : base(actionId, parent, Name, File)
		{
		}
	}
}
