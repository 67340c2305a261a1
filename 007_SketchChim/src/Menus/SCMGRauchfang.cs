/*
 * Chimney menu with two submenus: one orients the chimney to a building edge and one deletes the
 * record. The submenu list is created on the first read of InnerMenus, cached, and excluded from
 * JSON.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MDPlattformAdapter;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;

namespace SketchChim.Menus
{
	public class SCMGRauchfang : SCMAction
	{
		protected List<ISCVisibleMenu> templates;

		[JsonIgnore]
		public override List<ISCVisibleMenu> InnerMenus
		{
			get
			{
				if (templates == null)
				{
					SCMGRauchfangOrientate so = new SCMGRauchfangOrientate(this, "An Gebäudekante orientieren", new SCFileInfo(FILETYPE.FROMRESOURCES, "Rotate.png"));
					SCMDeleteRecord sde = new SCMDeleteRecord(this);

					templates = new List<ISCVisibleMenu> { so, sde };

				}

				return templates;
			}
		}

		public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			// Unless another handler has already decided, selecting this menu jumps to the topmost
			// menu level (UPMOST) before the base selection runs.
			if (!menuParams.Handled)
			{
				menuParams.goTo = MENUSWITCHER.UPMOST;
				menuParams.Handled = true;
			}

			return await base.DoOnSelect(iar, menuParams);
		}

		public SCMGRauchfang(ISCActionMenu parent, string Name, SCFileInfo File)
			: base(MENUACTIONID.ENTER, parent, Name, File) { }
	}
}
