/*
 * Declares DATALOADTYPE as an enum with no named members.
 */
namespace SketchChim.SCDrawables.Containers
{
	public enum DATALOADTYPE
	{
	}
}
