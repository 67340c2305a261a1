/*
 * An image drawable that can be saved, reloaded and resized. Either dimension passed to Resize may
 * be null, and keepAspectRation defaults to true.
 */
using System;
using SketchChim.FileSync;
using SketchChim.SCViewData;

namespace SketchChim.SCDrawables.Images
{
	public interface ISCImage : ISCDrawable
	{
		void SaveFile (SCFileInfo fi = null);

		void Reload ();
		void Resize (Int32? width, Int32? height, bool keepAspectRation = true);
	}
}
