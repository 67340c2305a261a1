/*
 * A traceable path drawable that also exposes its Rectangle through the read-only Rect.
 */
using SketchChim.SCDrawables.Paths;

namespace SketchChim.SCDrawables.Rectangle
{
	public interface ISCRectangle : ISCPathTraceable
	{
		SketchChim.SCDrawables.Rectangle.Rectangle Rect { get; }
	}
}
