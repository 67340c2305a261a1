using SketchChim.PlatformAdapter;
using Xamarin.Forms;

namespace MDPlattformAdapter
{
	/// <summary>
	/// Receives the answer to an alert that reports an error. When the app cannot start (no
	/// browser, no internet connection), acknowledging it closes the app; other alerts only
	/// inform.
	/// </summary>
	public class ErrorReceiver : IAlertReceiver
	{
		public void AlertOk(ALERTID id, object alertparams)
		{
			if (id == ALERTID.BROWSER || id == ALERTID.INETCONNECTION)
				DependencyService.Get<IViewDependency>()?.CloseApp();
		}

		public void AlertYes(ALERTID id, object alertparams)
		{
			AlertOk(id, alertparams);
		}

		public void AlertNo(ALERTID id, object alertparams)
		{
		}

		public void ImageWall(ALERTID id, object alertparams)
		{
		}

		public void ImageDialog(ALERTID id, object alertparams)
		{
		}
	}
}
