/*
 * Holds a loaded font program along with flags, a double array, bounding boxes and an int array,
 * all exposed through internal get/set properties. Load builds an instance from a stream through
 * FontProgram.Load and records one flag. ResolveDisk returns a matrix-transformed copy of the
 * stored double array.
 */
using System.IO;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Render.NetStandard
{
	class FontFile
	{
		FontProgram program;
		bool variableMap;
		bool idInitialized;
		bool propStoreSet;
		double[] windowDisposed;
		bool sessionHeader;
		BoundingBox[] nameCollection;
		int[] propStoreHeader;

		internal FontProgram Program { get => program; set => program = value; }

		internal bool ConnectCondition { get => variableMap; set => variableMap = value; }

		internal bool ReplaceServer { get => idInitialized; set => idInitialized = value; }

		internal bool TestBitmap { get => propStoreSet; set => propStoreSet = value; }

		internal double[] RemoveSolution { get => windowDisposed; set => windowDisposed = value; }

		internal bool ReplaceEditor { get => sessionHeader; set => sessionHeader = value; }

		internal BoundingBox[] CloneDevice { get => nameCollection; set => nameCollection = value; }

		internal int[] UpdateBuilder { get => propStoreHeader; set => propStoreHeader = value; }

		internal double[] ResolveDisk(int firstWindow, PdfMatrix variableMap, double[] idInitialized)
		{
			// Cloning first means the transform below works on a copy, so the stored array stays
			// unchanged across calls; a null stored array throws here.
			idInitialized = (double[])windowDisposed.Clone();
			variableMap.TransformPoints(idInitialized);
			return idInitialized;
		}

		internal static FontFile Load(Stream stream, string subtype, string name, int faceIndex, bool windowDisposed, bool isCidFont)
		{
			var fontFile = new FontFile();
			// A load failure is swallowed, leaving Program null; callers must check it, as
			// GlyphIndex does.
			try
			{
				fontFile.Program = FontProgram.Load(stream, subtype, name, faceIndex, isCidFont);
			}
			catch
			{
			}
			// Set whether or not the program loaded, so this flag is kept even when Program is
			// null.
			fontFile.ReplaceEditor = windowDisposed;
			return fontFile;
		}
	}
}
