namespace SketchChim.SCDrawables
{
	public interface ISCPaintableDrawableData
	{
	}
}
