namespace SketchChim.Pages
{
	public interface ISCViewBase
	{
	}
}
