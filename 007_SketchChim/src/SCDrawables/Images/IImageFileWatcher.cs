using SketchChim.SCDrawables;
using SketchChim.SCViewModel;

namespace SketchChim.SCDrawables.Images
{
	/// <summary>
	/// An image that an ImageFileReceiver fills: it is told when its file has arrived, and the
	/// receiver sets its size from the loaded file.
	/// </summary>
	public interface IImageFileWatcher : IFileWatcher
	{
		SCSize Size { get; set; }
	}
}
