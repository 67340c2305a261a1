/*
 * Lets the user draw a new building's ground plan corner by corner. Selecting the menu creates a
 * building record with start floors and a roof, registers it as the record being created and shows
 * the info, cancel, step-back and finish submenus. Each click is mapped from the screen into
 * ground-plan coordinates, may be corrected toward a right or straight angle, and is added as a
 * marker corner. Finishing recentres the path on its vertex average and ends painting.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MDPlattformAdapter;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using Xamarin.Forms;

namespace SketchChim.Menus
{
	public class SCMGGebauedeAdd : SCMAddRecordWithPaths
	{
		
		public SCMGGebauedeAdd(ISCActionMenu parent, string Name, SCFileInfo File, ISCDummyRecord rec)
			: base(MENUACTIONID.ADD_GEBAEUDE, parent, Name, File, rec)
		{
			InnerMenus = new List<ISCVisibleMenu>()
			{
				new SCMInfoText(this, "Klicken/Tippen Sie auf einen Punkt, um dort eine neue Ecke des Gebäudes zu erstellen. Bei Klicken auf Fertigstellen wird der Pfad geschlossen.", new SCFileInfo(FILETYPE.FROMRESOURCES, "Info.png")),
				new SCMCancel(this),
				new SCMDrawablesBack(this),
				new SCMenuFinish(this)
			};
		}

		public override bool DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
		{
			return CreateGroundplan(point, menuParams);
		}

		public override void DoOnFinish(SCMenuEventParams menuParams)
		{
			// There is nothing to finish when no building record has been created yet.
			SCGebaeudeRecord created = (SCGebaeudeRecord)GetLastCreatedRecord();
			if (created == null) return;
			var path = created.GetPath(ViewType.Current, out _);
			if (path != null && path.Count > 0)
			{
				// Moves the origin to the vertex average. For corners (0,0),(4,0),(4,2),(0,2) the
				// centre is (2,1), so the record's local translation gains (2,1) and the corners
				// become (-2,-1),(2,-1),(2,1),(-2,1).
				float cX = path.Sum(x => x.X) / path.Count();
				float cY = path.Sum(x => x.Y) / path.Count();
				created.AddToLokalTranslation(new SCPoint(cX, cY));
				foreach (SCPoint p in path)
				{
					p.X = p.X - cX;
					p.Y = p.Y - cY;
				}
			}

			created.StopPaintGroundplan();
			created.GrundrissVP.ReconstructRequested = true;
			DependencyService.Get<ISCPlatformAdapter>()?.Repaint();
			created.OnDeselect();
			base.DoOnFinish(menuParams);
		}

		public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			PaintActive = true;
			var record = SketchDataObjekt.GetRecordsAsList().OfType<SCObjektRecord>().FirstOrDefault();
			// The FROMDB load type is pushed only around the constructor and popped right after
			// it, so later record creation uses the previous load type again.
			SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
			SCGebaeudeRecord gbr = new SCGebaeudeRecord(null);
			SketchDataObjekt.Dbrh.PopLoadType();
			gbr.InitRecord();
			// Links the building to the number of the first object record; if no object record
			// exists, the value is set to null.
			gbr.GetProperty("ObjektNr").Value = record?.GetProperty("Nummer").Value;
			gbr.AddStartStockwerke(2);
			gbr.AddDach(2);

			AddRecordToTemplate(gbr);
			if (!menuParams.Handled)
			{
				menuParams.goTo = MENUSWITCHER.SHOW_SUBMENUS;
				menuParams.Handled = true;
			}

			return await base.DoOnSelect(iar, menuParams);
		}

		public bool CreateGroundplan(SCPoint point, SCMenuEventParams menuParams)
		{
			// Clicks return false until DoOnSelect has set PaintActive.
			if (PaintActive)
			{
				if (GetCreatedPath() == null) ResetPaths();
				SCGebaeudeRecord r = (SCGebaeudeRecord)GetLastCreatedRecord();
				// When unset, Reference falls back to the first SCGrundrissHintergrund record. The
				// click is then mapped into ground-plan coordinates through the inverse of the
				// ground-plan view's initial matrix.
				if (Reference == null) Reference = SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => x is SCGrundrissHintergrund);

				//1. Matrix holen und invertieren
				SketchDataObjekt.Dbrh.GrundrissView.InitialMatrix.TryInvert(out var mTransp);

				//2. Den übergebenen Punkt mit der Matrix transponieren
				SCPoint trP = new SCPoint(mTransp.MapPoint(point.GetSKP()));
				//3. Gegebenenfalls an einen rechten oder gestreckten Winkel anpassen.

				if (trP != null)
				{
					List<SCPoint> created = GetCreatedPath();
					if (created?.Count >= 2)
					{
						SCPoint p1 = created[created.Count - 1];
						SCPoint p2 = created[created.Count - 2];
						// Once at least two corners exist, the right-angle check against the last
						// two corners is tried first; the straight-angle check runs only when that
						// one returns false.
						bool v = GeometryHelper.ShouldBeRightAngle(created[created.Count - 2], p1, trP, 15);
						if (!v) GeometryHelper.ShouldBeStraightAngle(p2, p1, trP, 5);
					}
					// Each accepted click becomes a marker circle on the building record in the
					// ground-plan view type. The ground-plan view property is then flagged for
					// reconstruction.
					CreateMarkerCircle(trP, r, SketchDataObjekt.Dbrh.GrundrissView.ViewType);
					r.GrundrissVP.ReconstructRequested = true;

					menuParams.Handled = true;
					return true;
				}
			}
			return false;
		}
	}
}
