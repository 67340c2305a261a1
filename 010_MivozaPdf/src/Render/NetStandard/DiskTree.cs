using System.IO;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Render.NetStandard
{
	class DiskTree
	{
		FontProgram firstWindow;
		bool variableMap;
		bool idInitialized;
		bool propStoreSet;
		double[] windowDisposed;
		bool sessionHeader;
		BoundingBox[] nameCollection;
		int[] propStoreHeader;

		internal FontProgram ConnectDatabase { get => firstWindow; set => firstWindow = value; }

		internal bool ConnectCondition { get => variableMap; set => variableMap = value; }

		internal bool ReplaceServer { get => idInitialized; set => idInitialized = value; }

		internal bool TestBitmap { get => propStoreSet; set => propStoreSet = value; }

		internal double[] RemoveSolution { get => windowDisposed; set => windowDisposed = value; }

		internal bool ReplaceEditor { get => sessionHeader; set => sessionHeader = value; }

		internal BoundingBox[] CloneDevice { get => nameCollection; set => nameCollection = value; }

		internal int[] UpdateBuilder { get => propStoreHeader; set => propStoreHeader = value; }

		internal double[] ResolveDisk(int firstWindow, PdfMatrix variableMap, double[] idInitialized)
		{
			// Cloning keeps the stored points untouched by the transform; the incoming array is
			// ignored and a fresh one is always returned.
			idInitialized = (double[])windowDisposed.Clone();
			variableMap.TransformPoints(idInitialized);
			return idInitialized;
		}

		internal static DiskTree RegisterOptions(Stream firstWindow, string variableMap, string idInitialized, int propStoreSet, bool windowDisposed, bool sessionHeader)
		{
			var propStoreHeader = new DiskTree();
			// A load failure is swallowed, leaving ConnectDatabase null; callers must check it, as
			// GlyphIndex does.
			try
			{
				propStoreHeader.ConnectDatabase = FontProgram.Load(firstWindow, variableMap, idInitialized, propStoreSet, sessionHeader);
			}
			catch
			{
			}
			// Set whether or not loading succeeded.
			propStoreHeader.ReplaceEditor = windowDisposed;
			return propStoreHeader;
		}
	}
}
