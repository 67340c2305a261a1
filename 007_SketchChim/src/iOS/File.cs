using System;
using Xamarin.Forms;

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
			// Opened through the platform's Xamarin.Forms services (on iOS UIApplication.OpenUrl);
			// false when the URL is not a valid absolute URL.
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
			{
				return false;
			}
#pragma warning disable CS0618 // Device.OpenUri: the platform services this app sets up handle it
			Device.OpenUri(uri);
#pragma warning restore CS0618
			return true;
		}

		#endregion


	}
}
#pragma warning restore 1591
