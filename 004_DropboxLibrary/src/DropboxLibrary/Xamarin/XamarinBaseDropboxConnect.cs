namespace DropboxLibrary.Xamarin
{
	/// <summary>
	/// Base of the platform Dropbox connections of the Xamarin app: the platform supplies the
	/// authorization, the disconnect and the error logging.
	/// </summary>
	public abstract class XamarinBaseDropboxConnect : DropboxCloudConnect
	{
	}
}
