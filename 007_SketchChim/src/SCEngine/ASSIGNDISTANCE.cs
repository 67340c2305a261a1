/*
 * Two values, NEAREST = 0 and DIRECT = 1, by implicit numbering.
 */
using SketchChim.Records;

namespace SketchChim.SCEngine
{
	public enum ASSIGNDISTANCE
	{
		NEAREST,
		DIRECT
	}
}
