namespace SketchChim.Interfaces.ISCDrawables
{
	public interface ISCSkiaImage
	{
	}
}
