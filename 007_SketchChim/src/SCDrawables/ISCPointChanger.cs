/*
 * SetCenter takes the point by ref, so an implementer can replace the caller's variable.
 */
namespace SketchChim.SCDrawables
{
	public interface ISCPointChanger
	{
		void SetCenter(ref SCPoint center);
	}
}
