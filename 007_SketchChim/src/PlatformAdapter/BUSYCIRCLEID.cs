namespace MDPlattformAdapter
{
	/// <summary>
	/// Names the work a busy indicator is shown for; NONE stands for any.
	/// </summary>
	public enum BUSYCIRCLEID
	{
		NONE,
		UNDEFINED,
		LOAD_OBJEKT,
		SAVE_DB,
		SAVE_SCC,
		CREATE_PDF,
		LOAD_BACKGROUND,
		LOAD_CORNERS,
		IMPORT_DROPBOX
	}
}
