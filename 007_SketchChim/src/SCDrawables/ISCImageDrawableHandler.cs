/*
 * Extends drawable data for images with a main FILETYPE and an optional alternative one, separate
 * file infos for the main file, an alternative and an error case, and flags for async loading,
 * image change and progress.
 */
using System;
using SketchChim.FileSync;
using SketchChim.SCProperties;

namespace SketchChim.SCDrawables
{
	public interface ISCImageDrawableHandler : ISCBaseDrawableData
	{
		bool AsyncLoad { get; set; }
		bool ImageChanged { get; set; }

		// id, zu dem das Bild gehört
		Int32? OwnerId { get; }
		bool InProgress { get; set; }

		void SetMainType(FILETYPE type);
		void SetAlternativeType(FILETYPE type);

		void SetFilePath(SCFileInfo path);
		void SetAlternative(SCFileInfo alternative);
		void SetError(SCFileInfo error);

		void ChangeImage(ISCImageDrawableHandler newimage);
		bool GetFillsSpace();

		FILETYPE GetMainType();
		FILETYPE? GetAlternativeType();
		SCFileInfo GetFilePath();
		SCFileInfo GetAlternative();
		SCFileInfo GetError();
	}
}
