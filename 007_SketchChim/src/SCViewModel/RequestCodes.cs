namespace SketchChim.SCViewModel
{
	public class RequestCodes
	{
	}
}
