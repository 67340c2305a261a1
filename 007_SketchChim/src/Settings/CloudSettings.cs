namespace SketchChim.Settings
{
	public class CloudSettings
	{
	}
}
