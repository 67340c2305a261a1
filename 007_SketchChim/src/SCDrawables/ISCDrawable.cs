/*
 * A single drawable that adds matrix handling, per-view visibility, overlap tests and path tracing
 * to the base draw contract. It is bound to its owning ISCDrawRecord through Initialize.
 */
using System;
using System.Collections.Generic;
using SketchChim.Records;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewData;
using SkiaSharp;


namespace SketchChim.SCDrawables
{
	public interface ISCDrawable : ISCBaseDrawRec
	{
		bool Selectable { get; set; }
		bool HideSelection { get; set; }
		SKMatrix FinalMatrix { get; }

		void RefreshPosition ();
		void ResetMatrix ();
		void Transform (SKMatrix matrix);
		void Initialize (ISCDrawRecord owner);
		void LoadAfterFile();

		void SetInvisible(Boolean invisible, ViewType vt = ViewType.Current,
						INVISIBILITY_TYPE invType = INVISIBILITY_TYPE.DEFAULT);
		Boolean Overlap (ISCDrawable otherDrawable);

		Boolean GetInvisible(ViewType vt = ViewType.Current);
		Single GetBorderWidth();
		/// <summary>
		/// success tells whether the inversion worked. A matrix with a zero scale has no inverse.
		/// </summary>
		SKMatrix GetInverseMatrix(out Boolean success, MATRIXTYPE type = MATRIXTYPE.FINAL);
		SCPoint GetInversePoint(SCPoint skp, MATRIXTYPE type = MATRIXTYPE.FINAL);
		List<SCPoint> GetPath(out ISCPathTraceable drawable);
	}
}
