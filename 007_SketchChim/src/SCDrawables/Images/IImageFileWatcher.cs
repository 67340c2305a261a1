namespace SketchChim.SCDrawables.Images
{
	public interface IImageFileWatcher
	{
	}
}
