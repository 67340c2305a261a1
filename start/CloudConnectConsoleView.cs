using System;
using System.Threading.Tasks;
using CloudLibrary;
using DropboxLibrary;
using SketchChim.Pages;
using SketchChim.SCDrawables;
using SketchChim.SCViewModel;

namespace SketchChim.Start
{
    /// <summary>
    /// The cloud screen on the console, where the WPF host shows its cloud connect window: the
    /// cloud view model's (VMCloudConnect) view and the context of its Dropbox sign-in. As that
    /// window, it keeps the tokens where the object list keeps them and answers the sign-in on the
    /// same loopback, and it asks for offline access.
    /// </summary>
    public class CloudConnectConsoleView : ISCViewBase, IDropboxContext, ICloudContext
    {
        private readonly ObjektListConsoleView objektList;

        public CloudConnectConsoleView(SketchDataObjekt data, ObjektListConsoleView objektList)
        {
            this.objektList = objektList;
            data.VMcc.SetDropboxContext(this);
            data.VMcc.SetView(this);
        }

        public string Title => "Cloud";

        public SCSize Size => new SCSize(800, 600);

        /// <summary>
        /// True once the view model has closed the screen.
        /// </summary>
        public bool Closed { get; private set; }

        #region IDropboxContext

        public string GetRedirectUrl(CloudType ct) => objektList.GetRedirectUrl(ct);

        public bool IsBrowserInstalled() => true;

        public Task SetSettingAsync(string key, string settingValue) => objektList.SetSettingAsync(key, settingValue);

        public Task<string> GetSettingAsync(string key) => objektList.GetSettingAsync(key);

        public Task ResetSettingAsync() => objektList.ResetSettingAsync();

        public Task<string> SetSettingsOnMainThread() => objektList.SetSettingsOnMainThread();

        public Task StartHttpListener() => objektList.StartHttpListener();

        public void OpenBrowser(Dropbox.Api.PKCEOAuthFlow pkce, string StatePKCE, string clientId, string redirectUrl)
        {
            objektList.OpenBrowser(pkce, StatePKCE, clientId, redirectUrl, Dropbox.Api.TokenAccessType.Offline);
        }

        public Task HandleHandshake(Dropbox.Api.PKCEOAuthFlow OAuthFlow, string state) => objektList.HandleHandshake(OAuthFlow, state);

        public void CloseBrowser() => objektList.CloseBrowser();

        public Task<bool> GetAndroidResponse(string code, Dropbox.Api.PKCEOAuthFlow pkce, string clientId) => Task.FromResult(true);

        #endregion

        public void Show()
        {
            Console.WriteLine(Title);
        }

        public bool ShowDlg()
        {
            return false;
        }

        public void ShowForResult(object context, int request)
        {
        }

        public void Close()
        {
            Closed = true;
        }

        public void Dispose()
        {
        }
    }
}
