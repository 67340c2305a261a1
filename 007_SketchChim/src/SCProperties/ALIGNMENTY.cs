/*
 * Vertical alignment in two groups of three: TOP, BOTTOM and MIDDLE, then their PROP_ forms in the
 * same order.
 */
namespace SketchChim.SCProperties
{
	public enum ALIGNMENTY
	{
		TOP,
		BOTTOM,
		MIDDLE,
		PROP_TOP,
		PROP_MIDDLE,
		PROP_BOTTOM
	}
}
