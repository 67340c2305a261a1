namespace SketchChim.SCViewModel
{
	public interface ISCViewPaintedPropBase
	{
	}
}
