/*
 * Core drawing and hit-test contract: draw onto an SKCanvas, react to zoom, and test a point
 * against the whole item, its inside, its border or its text. Most of the tests also report which
 * drawable was hit.
 */
using System;
using SketchChim.SCViewData;
using SkiaSharp;

namespace SketchChim.SCDrawables
{
	public interface ISCBaseDrawRec
	{
		SCPoint ClickedPoint { get; set; }
		bool Selected { get; set; }

		void Draw (SKCanvas canvas); 
		void LoadBeforeDraw ();
		void OnZoom (Zoom zoom, bool force = false);
			
		bool BelongsTo (SCPoint point);
		bool Inside (SCPoint point, out ISCDrawable clickedDrawable);
		bool OnBorder (SCPoint point, out ISCDrawable clickedDrawable);
		bool OnText(SCPoint point, out ISCDrawable clickedDrawable);
		bool IsInitialized (bool streng = true);

		bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click);
		bool GetsClicked(SCPoint point, out ISCDrawable clickedDrawable, SELECTIONTYPE sel = SELECTIONTYPE.Click);
		Object GotClicked(MDPlattformAdapter.IAlertReceiver iar);
	}
}
