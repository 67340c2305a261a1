/*
 * Generic entry menu whose only submenu is a delete-record action. The submenu list is built
 * lazily on the first read of InnerMenus, then cached, and kept out of JSON serialization.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Records;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;

namespace SketchChim.Menus
{
	public class SCMABase : SCMAction
	{
		protected List<ISCVisibleMenu> templates;

		[JsonIgnore]
		public override List<ISCVisibleMenu> InnerMenus
		{
			get
			{
				if (templates == null)
				{
					SCMDeleteRecord sde = new SCMDeleteRecord(this);

					templates = new List<ISCVisibleMenu> { sde };
				}

				return templates;
			}
		}

		public SCMABase(ISCActionMenu parent, string Name, SCFileInfo File, MENUACTIONID actionId = MENUACTIONID.ENTER)
			: base(actionId, parent, Name, File) { }
	}
}
