using SkiaSharp;

namespace SketchChim.Interfaces.ISCDrawables
{
	/// <summary>
	/// An image drawable whose bitmap loads in the background.
	/// </summary>
	public interface ISCSkiaImage
	{
		bool IsLoaded();
		bool IsInProgress();
		SKBitmap GetBitmap();
	}
}
