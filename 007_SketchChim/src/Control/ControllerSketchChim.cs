namespace SketchChim
{
	public class ControllerSketchChim
	{
	}
}
