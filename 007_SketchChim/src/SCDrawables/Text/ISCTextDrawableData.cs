/*
 * Adds a single horizontalize flag to drawable data as a setter and getter pair.
 */
using System;

namespace SketchChim.SCDrawables.Text
{
	public partial interface ISCTextDrawableData : ISCBaseDrawableData
	{
		void SetHorizontalize(Boolean val);
		Boolean GetHorizontalize();
	}
}
