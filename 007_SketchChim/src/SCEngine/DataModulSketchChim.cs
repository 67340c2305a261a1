namespace SketchChim.SCEngine
{
	public class DataModulSketchChim
	{
	}
}
