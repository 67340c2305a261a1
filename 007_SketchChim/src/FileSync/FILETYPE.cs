namespace SketchChim.FileSync
{
	/// <summary>
	/// Where a file comes from: the app's resources, a local file, the documents folder, a URL, a URI, a cloud (Dropbox) or a stream handed in.
	/// </summary>
	public enum FILETYPE
	{
		FROMRESOURCES,
		FROMFILE,
		FROMDOCUMENTS,
		FROMURL,
		WEBURL,
		FROM_URI,
		DROPBOX,
		JUSTSTREAM
	}
}
