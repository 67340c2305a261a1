namespace SketchChim.Settings
{
	public class PrintSettings
	{
	}
}
