/*
 * A drawn record that returns its path points together with the traced drawable. The view is
 * optional and defaults to null.
 */
using System.Collections.Generic;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
	public interface ISCPathRecord : ISCDrawRecord
	{
		List<SCPoint> GetPath(out SCDrawables.Paths.ISCPathTraceable drawable, ViewType? vt = null);
	}
}
