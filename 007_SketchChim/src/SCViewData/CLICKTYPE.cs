/*
 * Bit flags that combine: Border 1, Area 2 and Text 4 add up to All = 7, and None is 0.
 */
using System;
namespace SketchChim.SCViewData
{
	[Flags]
	public enum CLICKTYPE
	{
		None = 0x00,
		Border = 0x01,
		Area = 0x02,
		Text = 0x04,
		All = 0x07
	}
}
