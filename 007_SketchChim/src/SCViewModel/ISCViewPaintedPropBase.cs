using SketchChim.SCProperties;

namespace SketchChim.SCViewModel
{
	/// <summary>
	/// The page that shows the sketch and its property canvases.
	/// </summary>
	public interface ISCViewPaintedPropBase
	{
		void SetCanvas(SCProperty scp);
		void Close();
	}
}
