/*
 * Has one member, FINAL, which GetInverseMatrix and GetInversePoint use as their default.
 */
namespace SketchChim.SCDrawables
{
	public enum MATRIXTYPE
	{
		FINAL
	}
}
