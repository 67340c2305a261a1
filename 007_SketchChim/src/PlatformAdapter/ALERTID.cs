namespace MDPlattformAdapter
{
	/// <summary>
	/// Names the alert whose answer an IAlertReceiver gets.
	/// </summary>
	public enum ALERTID
	{
		ERROR,
		Warning,
		BROWSER,
		INETCONNECTION,
		CONTINUE_WITHOUT_INTERNET,
		AppConnectToDerDatenbank,
		NstNichtVolstaendig,
		TABLE_NOT_LOADED,
		DELETE_OBJEKT,
		DELETING_GEBAUEDE_IMPOSSIBLE,
		CHANGE_LOADTYPE,
		SAVE_LOCAL,
		SAVE_CHANGES,
		IGNORE_DB_DELETE,
		FULLSCREEN_IMAGE,
		IMAGE_WALL
	}
}
