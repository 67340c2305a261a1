/*
 * A menu entry that only shows text. It draws with the info background, and ChangeText replaces
 * its Name and repaints the given view. Selecting it shows the text as a long toast and returns
 * true.
 */
using MDPlattformAdapter;
using SketchChim.FileSync;
using SketchChim.PlatformAdapter;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using System.Threading.Tasks;
using Xamarin.Forms;

//Menu entry that shows an info text.
namespace SketchChim.Menus
{
	public class SCMInfoText : SCMAction, ISCMInfoText
	{
		public SCMInfoText(ISCActionMenu parent, string Name, SCFileInfo File) : base(MENUACTIONID.INFO, parent, Name, File)
		{
		}

		#region Base Menu Entry
		public override BACKGROUNDTYPE BackgroundType => BACKGROUNDTYPE.INFO;
		public void ChangeText(string text, SCMenuViewData tv)
		{
			Name = text;
			tv?.ReloadAndRepaint();
		}
        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
		{
			DependencyService.Get<IViewDependency>().ToastMessage(null, "Infotext: " + Name, ToastDuration.Long);
			return await Task.FromResult(true);
		}
		#endregion
	}
}
