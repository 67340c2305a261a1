/*
 * Three background kinds numbered 0 to 2: STANDARD, STANDARDUNAVAILABLE and INFO.
 */
namespace SketchChim.SCViewData
{
	public enum BACKGROUNDTYPE
	{
		STANDARD,
		STANDARDUNAVAILABLE,
		INFO
	}
}
