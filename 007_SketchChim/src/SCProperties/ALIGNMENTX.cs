/*
 * Horizontal alignment with three values: LEFT = 0, RIGHT = 1 and CENTER = 2, so CENTER comes
 * last.
 */
namespace SketchChim.SCProperties
{
	public enum ALIGNMENTX
	{
		LEFT,
		RIGHT,
		CENTER
	}
}
