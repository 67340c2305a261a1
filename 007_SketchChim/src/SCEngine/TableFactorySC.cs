namespace SketchChim.SCEngine
{
	public class TableFactorySC
	{
	}
}
