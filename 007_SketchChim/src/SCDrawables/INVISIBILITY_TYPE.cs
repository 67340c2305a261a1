/*
 * Three ways to mark a drawable invisible. DEFAULT is the one SetInvisible uses when no type is
 * given.
 */
namespace SketchChim.SCDrawables
{
	public enum INVISIBILITY_TYPE
	{
		DEFAULT,
		FROMZOOM,
		ALL
	}
}
