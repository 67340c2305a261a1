/*
 * Describes an image among properties: its source file, an alternative source, its size, its
 * standard position, a settable Positioning, and whether it fills space.
 */
using System;
using SketchChim.FileSync;
using SketchChim.SCDrawables;

namespace SketchChim.SCProperties.Appearances
{
	public interface ISCAImageInProperties
	{
		SCFileInfo GetFrom();
		SCFileInfo GetAlternativeFrom ();

		SCSize GetSize();
		Positioning Positioning { get; set; }

		SCPoint GetStandardPos();

		Boolean FillsSpace();
	}
}
