using Foundation;
using SharedChim;
using UIKit;
using SharedChim.Model;

#pragma warning disable 1591
namespace SketchChim.iOS
{
	/// <summary>
	/// Some file methods that were not re-written as PCL
	/// </summary>
	public static partial class File
	{
		#region Open URL

		/// <summary>
		/// Open the defined URL in the regular browser or another App
		/// </summary>
		/// <param name="url">a valid URL</param>
		/// <returns>true if successfull</returns>
		public static bool OpenURL(string url)
		{
			// The result is what UIKit reports back, so false means the URL was not opened in the
			// browser or any other app.
			return UIApplication.SharedApplication.OpenUrl(new NSUrl(url));
		}

		#endregion


	}
}
#pragma warning restore 1591
