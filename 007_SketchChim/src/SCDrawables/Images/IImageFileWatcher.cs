using SketchChim.SCDrawables;

namespace SketchChim.SCDrawables.Images
{
	/// <summary>
	/// An image that an ImageFileReceiver fills: the receiver sets its size from the loaded file.
	/// </summary>
	public interface IImageFileWatcher
	{
		SCSize Size { get; set; }
	}
}
