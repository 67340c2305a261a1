namespace SketchChim.SCViewModel
{
	public class VMOverview
	{
	}
}
