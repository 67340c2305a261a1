/*
 * Aligns a chimney's rotation to an edge of a reference ground plan using two clicks. The first
 * click picks a side of the owner chimney and the second picks a line of the reference outline.
 * Each pick is stored in local coordinates and marked by a circle at its segment's midpoint, while
 * the info text prompts the next step. Finish is enabled only when owner and reference each carry
 * exactly one marker circle; it then turns the angle between both segments into the owner's
 * Rotation. Back removes the latest pick.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SkiaSharp;
using SketchChim.FileSync;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;

namespace SketchChim.Menus
{
	public class SCMenuFinishOrientateRauchfang : SCMenuFinish
	{
		public SCMenuFinishOrientateRauchfang(ISCActionMenu parent, string differentName = null)
			: base(parent, differentName) { IsEnabled = false; }

		/// <summary>
		/// Recomputes IsEnabled on every check. It becomes true only if the parent's Reference and
		/// the Owner each hold exactly one SCMarkerCircle; a null anywhere in either chain makes
		/// the count null and the check false.
		/// </summary>
		public override bool IsExecutable()
		{
			bool parentOk = Parent?.Reference?.FindDrawables<SCMarkerCircle>()?.Count == 1;
			bool ownerOk = Owner?.FindDrawables<SCMarkerCircle>()?.Count == 1;
			IsEnabled = (parentOk && ownerOk);

			return IsEnabled.Value;
		}
	}

	public class SCMGRauchfangOrientate : SCMFanOut
	{
		/// <summary>
		/// The click on the owner's outline in the owner's local coordinates, or null until the
		/// first pick.
		/// </summary>
		SCPoint orientateP1;

		/// <summary>
		/// The click on the reference outline in the local coordinates of the ground-plan
		/// container; it is only set after orientateP1.
		/// </summary>
		SCPoint orientateP2;

		/// <summary>
		/// Clears the second pick and the Reference's markers and restores the prompt for choosing
		/// the reference line.
		/// </summary>
		private void ResetP2()
		{
			orientateP2 = null;
			Reference?.CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();
			Reference?.CurrentViewProperty()?.ClearDrawables<SCCClickmarker>();
			ISCMInfoText info = GetInfo();
			if (info != null)
			{
				info.ChangeText("Wählen Sie eine Linie des Grundrisses aus, an der sich die vorherige Linie ausrichten soll.", VMMain.TemplView);
				VMMain.TemplView.ReloadAndRepaint();
			}
		}

		/// <summary>
		/// Clears the first pick and the owner's markers and restores the initial prompt.
		/// </summary>
		private void ResetP1()
		{
			orientateP1 = null;
			Owner?.CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();
			Owner?.CurrentViewProperty()?.ClearDrawables<SCCClickmarker>();
			ISCMInfoText info = GetInfo();
			if (info != null)
			{
				info.ChangeText("Selektieren Sie eine Seite des gewählten Rauchfangs.", VMMain.TemplView);
				VMMain.TemplView.ReloadAndRepaint();
			}
		}

		public SCMGRauchfangOrientate(ISCActionMenu parent, string Name, FileSync.SCFileInfo File) : base(MENUACTIONID.ORIENTATE, parent, Name, File)
		{
			InnerMenus = new List<ISCVisibleMenu>()
			{
				new SCMInfoText(this, "Selektieren Sie eine Seite des gewählten Rauchfangs", new SCFileInfo(FILETYPE.FROMRESOURCES, "Info.png")),
				new SCMCancel(this),
				new SCMGRauchfangOrientateBack(this),
				new SCMenuFinishOrientateRauchfang(this)
				
			};
		}

		/// <summary>
		/// Returns a count from 0 to 2 of the stored picks; the back submenu uses it to decide
		/// whether it is enabled.
		/// </summary>
		public int PointsRegistered()
		{
			int points = 0;
			if (orientateP1 != null) points++;
			if (orientateP2 != null) points++;
			return points;
		}

		/// <summary>
		/// Undoes only the most recent pick, P2 before P1; with no picks it changes nothing but
		/// still returns true.
		/// </summary>
		public override bool DoOnBack()
		{
			if (orientateP2 != null)
			{
				ResetP2();
				return true;
			}
			else if (orientateP1 != null)
			{
				ResetP1();
				return true;
			}

			return true;
		}

		public override Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			// Each orientation starts from a rotation of 0 on the owner.
			if (Owner != null) Owner.GetProperty("Rotation").Value = 0;

			return base.DoOnSelect(iar, menuParams);
		}

		public override void DoOnFinish(SCMenuEventParams menuParams)
		{
			// Without both picks, finishing only runs the base behaviour.
			if (orientateP1 != null && orientateP2 != null)
			{
				var orientatePath = Owner.GetPath(ViewType.Grundriss, out ISCPathTraceable orientateTraceable); //wo der Rauchfang eingebettet ist
				var referencePath = Reference.GetPath(ViewType.Grundriss, out ISCPathTraceable referenceTraceable); //wo man sich orientieren muss

				// GetSegment finds the outline segment for each stored pick. The segment end
				// points are then mapped through the inverted final matrices of owner and
				// reference.
				List<SCPoint> ownerSegment = GeometryHelper.GetSegment(orientateP1, orientatePath);
				List<SCPoint> referenceSegment = GeometryHelper.GetSegment(orientateP2, referencePath);

				orientateTraceable.FinalMatrix.TryInvert(out SKMatrix matOrientate);
				referenceTraceable.FinalMatrix.TryInvert(out SKMatrix matReference);

				List<SCPoint> v1 = new List<SCPoint> { new SCPoint(matOrientate.MapPoint(ownerSegment[0].GetSKP())), new SCPoint(matOrientate.MapPoint(ownerSegment[1].GetSKP())) };
				List<SCPoint> v2 = new List<SCPoint> { new SCPoint(matReference.MapPoint(referenceSegment[0].GetSKP())), new SCPoint(matReference.MapPoint(referenceSegment[1].GetSKP())) };

				// These are the direction vectors of both segments, with the y difference negated
				// so that SkiaSharp's downward y axis points upward.
				SCPoint v1t = new SCPoint(v1[1].X - v1[0].X, -1f * (v1[1].Y - v1[0].Y));
				SCPoint v2t = new SCPoint(v2[1].X - v2[0].X, -1f * (v2[1].Y - v2[0].Y));

				double area = 0;
				// A signed sum over consecutive reference points gives the outline's winding. For
				// (0,0),(1,0),(1,1),(0,1) it is 0 + 0 + (0−1)(1+1) = −2, so offset becomes 180.
				for (int i = 0; i < referencePath.Count - 1; i++)
				{
					SCPoint p0 = referencePath[i];
					SCPoint p1 = referencePath[i + 1];

					area += (p1.X - p0.X) * (p1.Y + p0.Y);
				}

				float offset = area < 0 ? 180f : 0f;

				// A null angle counts as 0, and the ground-plan view's global rotation is
				// subtracted before the value is stored as Rotation.
				double? angle = GeometryHelper.RotateWithReference(v1t, v2t, offset);

				if (Owner != null) Owner.GetProperty("Rotation").Value = (float)angle.GetValueOrDefault() - SketchDataObjekt.Dbrh.GrundrissView.GlobalRotation;
				// Click markers are cleared, and the menu jumps to the top level unless the event
				// is already handled; base finishing runs in every case.
				SketchDataObjekt.Dbrh.ClearClickmarker();
				Markers = null;

				if (!menuParams.Handled)
				{
					menuParams.goTo = MENUSWITCHER.UPMOST;
					menuParams.Handled = true;
				}
			}

			base.DoOnFinish(menuParams);
		}

		public override bool DoOnClick(SCPoint clicked, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
		{
			try
			{
				// Without an owner chimney the click is not handled.
				if (Owner == null) return false;

				// The first click that finds Reference unset takes it from the clicked point, and
				// it is kept after that.
				if (Reference == null) Reference = vb.GetReference(clicked);
				ViewProperty grundrissVP = Reference.GrundrissVP;

				//1. Stelle gepackt -- P1 ist NULL
				if (orientateP1 == null)
				{
					// Den Clickpunkt auf den Ownergrundriss projezieren
					var ownerPath = Owner.GetPath(ViewType.Grundriss, out ISCPathTraceable traceableOwner);
					// An owner without a ground-plan path consumes the click without storing a
					// pick.
					if (ownerPath == null) return true;

					// The inverse of the owner's final matrix maps the screen click into owner
					// coordinates, and the pick is stored only if the inversion worked.
					var tm = traceableOwner.GetInverseMatrix(out bool worked, MATRIXTYPE.FINAL);
					var p1 = new SCPoint(tm.MapPoint(clicked.GetSKP()));
					if (worked) orientateP1 = p1;

					//Markierungskreis im Owner malen

					List<SCPoint> grundrisspunkteRES = Owner?.GetPath(ViewType.Grundriss, out var part);
					List<SCPoint> ownerSegment = GeometryHelper.GetSegment(orientateP1, grundrisspunkteRES);

					// Old markers are cleared first so the owner keeps exactly one circle, which
					// the finish check requires.
					Owner.CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();
					Owner.CurrentViewProperty()?.ClearDrawables<SCCClickmarker>();

					CreateMarkerCircle(GeometryHelper.GetCenterPointOfLine(ownerSegment[0], ownerSegment[1]), Owner, ViewType.Grundriss);

					ISCMInfoText info = GetInfo();
					if (info != null)
					{
						info.ChangeText("Wählen Sie eine Linie des Grundrisses aus, an der sich die vorherige Linie ausrichten soll.", VMMain.TemplView);
						VMMain.TemplView.ReloadAndRepaint();
					}

					// DO_NOTHING keeps the menu at this level for the second click.
					if (!menuParams.Handled)
					{
						menuParams.goTo = MENUSWITCHER.DO_NOTHING;
						menuParams.Handled = true;
					}
				}
				else
				{
					//2. Stelle gepackt -- P2 ist NULL
					if (orientateP2 == null)
					{
						// The second click is mapped through the inverse final matrix of the
						// ground-plan view property's container, not through the reference record
						// itself.
						var tm = grundrissVP.GetContainer().GetInverseMatrix(out bool worked, MATRIXTYPE.FINAL);
						var p2 = new SCPoint(tm.MapPoint(clicked.GetSKP()));
						if (worked)
						{
							orientateP2 = p2;

							var grundriss = Reference?.GetPath(ViewType.Grundriss, out var part);
							List<SCPoint> referenceSegment = GeometryHelper.GetSegment(orientateP2, grundriss);

							Reference.CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();
							Reference.CurrentViewProperty()?.ClearDrawables<SCCClickmarker>();
							CreateMarkerCircle(GeometryHelper.GetCenterPointOfLine(referenceSegment[0], referenceSegment[1]), Reference, ViewType.Grundriss);
						}

						// The prompt switches to the finish hint even when the mapping did not
						// work and no P2 was stored.
						var info = GetInfo();
						if (info != null)
						{
							info.ChangeText("Klicken Sie auf 'Fertigstellen', um die Ausrichtung abzuschließen.", VMMain.TemplView);
							VMMain.TemplView.ReloadAndRepaint();
						}

						if (!menuParams.Handled)
						{
							menuParams.goTo = MENUSWITCHER.DO_NOTHING;
							menuParams.Handled = true;
						}

						return true;
					}
					// 3. Stelle -- P2 ist gepackt. 
					else
					{
						// A third click changes no state and is only marked as handled.
						if (!menuParams.Handled)
						{
							menuParams.goTo = MENUSWITCHER.DO_NOTHING;
							menuParams.Handled = true;
						}
					}

				}
			}
			catch (Exception ex)
			{
				// Any exception is logged as an error, and the click is then reported as
				// unhandled.
				SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
			}
			return false;
		}

		public override void ResetMenu()
		{
			// Both picks, their markers and the prompt are reset before the base reset runs.
			ResetP1();
			ResetP2();

			base.ResetMenu();
		}

	}

	public class SCMGRauchfangOrientateBack : SCMBack
	{
		public SCMGRauchfangOrientateBack(ISCActionMenu parent) : base(parent) { }

		/// <summary>
		/// Enabled only while the parent orientation menu holds at least one pick.
		/// </summary>
		public override bool IsExecutable()
		{
			IsEnabled = false;
			if (Parent is SCMGRauchfangOrientate par && par.PointsRegistered() > 0) IsEnabled = true;
			
			return IsEnabled.Value;
		}

		public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			// Removes the parent's latest pick before the base back behaviour runs.
			Parent.DoOnBack();

			return await base.DoOnSelect(iar, menuParams);
		}
	}
}
