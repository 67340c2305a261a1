/*
 * Extends a record template with a created path that can be read back as a list of points or
 * reset.
 */
using System.Collections.Generic;
using SketchChim.Menus;
using SketchChim.SCDrawables;
namespace SketchChim.Records
{
	public interface ISCMAddRecordPath : ISCRecordTemplate
	{
		void ResetPaths();
		List<SCPoint> GetCreatedPath();
	}
}
