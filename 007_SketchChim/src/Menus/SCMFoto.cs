/*
 * Menu action for a photo record whose submenu list is built on first access and then reused. The
 * camera entry and the photo wall entry are requested by name from the platform view dependency
 * and are left out when it returns null, so the list holds three to five entries, with select,
 * expand and delete always present. On selection the view is refreshed and repainted before the
 * base handling runs.
 */
using MDPlattformAdapter;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.SCViewModel;
using SketchChim.SCDrawables;
using Xamarin.Essentials;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCDrawables.Images;
using SketchChim.SCViewData;
using System.IO;
using SketchChim.SCProperties;
using System.IO.Compression;

namespace SketchChim.Menus
{
	public class SCMFoto : SCMAction
	{
		/// <summary>
		/// Cache behind InnerMenus; it is null until the getter first runs, and the same list is
		/// returned from then on.
		/// </summary>
		protected List<ISCVisibleMenu> templates;

		/// <summary>
		/// Excluded from JSON, so the list is never written out and is rebuilt lazily after
		/// loading.
		/// </summary>
		[JsonIgnore]
		public override List<ISCVisibleMenu> InnerMenus
		{
			get
			{
				if (templates == null)
				{
					templates = new List<ISCVisibleMenu>();
					var takeFoto = DependencyService.Get<IViewDependency>()?.GetPlatformDependentMenu(this, "SCTakeFotoMenu");
                    if (takeFoto != null)
                    {
						templates.Add(takeFoto);
                    }
					SCSelectFotoMenu selectFoto = new SCSelectFotoMenu(this);
					SCFotoExpandMenu expandFoto = new SCFotoExpandMenu(this);
					SCMDeleteRecord delRec = new SCMDeleteRecord(this);
					templates.Add(selectFoto);
					// Placed between select and expand, so the order is camera, select, wall,
					// expand, delete.
					var fotoWall = DependencyService.Get<IViewDependency>()?.GetPlatformDependentMenu(this, "SCFotoWallMenu");
					if (fotoWall != null)
					{
						templates.Add(fotoWall);
					}
					templates.Add(expandFoto);
					templates.Add(delRec);
				}
				return templates;
			}
		}

		public SCMFoto(ISCActionMenu parent, string Name, SketchChim.FileSync.SCFileInfo File, MENUACTIONID actionId = MENUACTIONID.ENTER) : base(actionId, parent, Name, File) { }

		/// <summary>
		/// Refreshes the view only when another menu was selected before, and repaints only when
		/// the selected record is not this menu's owner.
		/// </summary>
		public override Task<bool> DoOnSelect(IAlertReceiver iar, SCViewModel.SCMenuEventParams menuParams)
		{
			if(menuParams.PreviousSelected != this)
            {
				SketchDataObjekt.Dbrh.scpc.RefreshView();
            }
			if(VMViewBase.Selection.SelectedRecord != Owner)
            {
				DependencyService.Get<ISCPlatformAdapter>()?.Repaint();
            }
			return base.DoOnSelect(iar, menuParams);
		}
	}
}
