namespace MDPlattformAdapter
{
	/// <summary>
	/// Receives the answer to an alert shown through IViewDependency.Alert, tagged with the
	/// alert's id and parameters.
	/// </summary>
	public interface IAlertReceiver
	{
		void AlertYes(ALERTID id, object alertparams);
		void AlertNo(ALERTID id, object alertparams);
		void AlertOk(ALERTID id, object alertparams);
		void ImageWall(ALERTID id, object alertparams);
		void ImageDialog(ALERTID id, object alertparams);
	}
}
