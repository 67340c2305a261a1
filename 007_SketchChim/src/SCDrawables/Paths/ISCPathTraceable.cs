/*
 * A drawable whose path points can be read, with the traced drawable returned typed as T.
 */
using System.Collections.Generic;
using SketchChim.SCViewData;

namespace SketchChim.SCDrawables.Paths
{
	public interface ISCPathTraceable : ISCDrawable
	{
		List<SCPoint> GetPath<T>(out T ipath) where T : ISCPathTraceable;
	}
}
