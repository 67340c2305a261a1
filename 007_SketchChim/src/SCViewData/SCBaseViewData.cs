namespace SketchChim.SCViewData
{
	public class SCBaseViewData
	{
	}
}
