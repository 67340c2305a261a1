/*
 * Adds line width and a closed flag to drawable data, each as a setter and getter pair.
 */
using System;

namespace SketchChim.SCDrawables.Paths
{
	public partial interface ISCPathDrawableData : ISCBaseDrawableData
	{
		void SetLineWidth (Single size);
		void SetClosed(Boolean closed);
		Boolean GetClosed();
		Single GetLineWidth();
	}
}
