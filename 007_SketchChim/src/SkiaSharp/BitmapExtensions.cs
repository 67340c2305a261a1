/*
 * Bitmap stretch modes, with AspectFit and AspectFill as aliases, and alignment modes.
 */
namespace SkiaSharp
{
	public enum BitmapStretch
	{
		None,
		Fill,
		Uniform,
		UniformToFill,
        AspectFit = Uniform,
	    AspectFill = UniformToFill
	}

	public enum BitmapAlignment
	{
		Start,
		Center,
		End
	}
}
