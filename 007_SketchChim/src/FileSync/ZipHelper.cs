/*
 * Thin wrappers over SharpZipLib's FastZip.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace SketchChim.FileSync
{
	public class ZipHelper
	{
		/// <summary>
		/// Extracts beside the archive into a folder named after it, so /data/plan.zip unpacks into
		/// /data/plan.
		/// </summary>
		public static void FastUnzipFile(string path)
		{
			FastZip fz = new FastZip();
			fz.ExtractZip(path, Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path)), "");
		}

		public static void ZipFile(string path, string outputpathfile)
		{
			FastZip fz = new FastZip();
			fz.CreateZip(outputpathfile, path, true, "");
		}
	}
}
