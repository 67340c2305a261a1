using SketchChim.Pages;
using SketchChim.SCProperties;

namespace SketchChim.SCViewModel
{
	/// <summary>
	/// The page that shows the sketch and its property canvases.
	/// </summary>
	public interface ISCViewPaintedPropBase : ISCViewBase
	{
		void SetCanvas(SCProperty scp);
	}
}
