/*
 * Connects the app to Dropbox and Google Drive by serving as the platform context for the cloud
 * view model. The buttons forward to VMcc, and the view model calls back into this window to store
 * tokens in application settings, start the loopback listener and open the browser. In the Dropbox
 * flow, OpenBrowser sends the user to the authorize page with the loopback redirect.
 * HandleHandshake then waits for the listener to capture that redirect, exchanges the code, and
 * saves the refresh token, access token, user id and expiry. ResetSettingAsync clears those same
 * four settings.
 */
using CloudLibrary;
using Google.Apis.Auth.OAuth2;
using BraneRa;
using SketchChim.Pages;
using SketchChim.SCDrawables;
using SketchChim.SCViewModel;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using LorleVel;
using static DropboxLibrary.AuthorizationBase;

namespace SketchChim.Wpf.Windows
{
    /// <summary>
    /// Interaction logic for CloudConnectWindow.xaml
    /// </summary>
    public partial class CloudConnectWindow : Window, ISCViewBase, IDropboxContext, ICloudContext
    {
        private ControllerSketchChim ctrl;
        private Process openendWebProcess;
        private static SketchChim.Wpf.PlattformAdapter.WindowsViewDependency wvd = new SketchChim.Wpf.PlattformAdapter.WindowsViewDependency();
        private const string LoopbackHost = "http://127.0.0.1:52475/";
        private readonly Uri JSRedirectUri = new Uri(Path.Combine(LoopbackHost, "token"));
        /// <summary>
        /// The authorize request and the code exchange both read this one field, because OAuth
        /// requires their redirect URIs to match.
        /// </summary>
        private readonly Uri RedirectUri = new Uri(Path.Combine(LoopbackHost, "authorize"));

        /// <summary>
        /// Returns the same redirect for every cloud type.
        /// </summary>
        public string GetRedirectUrl(CloudLibrary.CloudType ct)
        {
            return RedirectUri.ToString();
        }

        private string localHtmlPath
        {
            get { return "SketchChim.Wpf.index.html"; }
        }

        public SCSize Size { get => new SCSize(800, 600); }

        /// <summary>
        /// Looks up the view model from DataContext on every access, so it works only while
        /// DataContext holds a SketchDataObjekt; the constructor first uses it after
        /// InitializeComponent.
        /// </summary>
        private VMCloudConnect vm
        {
            get { return ((SketchDataObjekt)this.DataContext).VMcc; }
        }

        public CloudConnectWindow(ControllerBase controller)
        {
            ctrl = (ControllerSketchChim)controller;
            InitializeComponent();
            // Registers this window as both the Dropbox context and the view before any button can
            // call into the view model.
            vm.SetDropboxContext(this);
            vm.SetView(this);
        }

        public void Dispose()
        {
            this.Close();
        }

        public bool ShowDlg()
        {
            return false;
        }

        public void ShowForResult(object context, int request)
        {
        }

        public void ChangeTitle(string title)
        {
            this.Title = title;
        }

        public void ChangeSize(SCSize size)
        {
            this.Width = size.Width;
            this.Height = size.Height;
        }

        private async void btnDisconnectDropbox_Click(object sender, RoutedEventArgs e)
        {
            await vm.DisconnectDropbox();
        }

        private void btnDisconnectGoogleDrive_Click(object sender, RoutedEventArgs e)
        {
            vm.DisconnectGoogleDrive();
        }

        private async void btnConnectGoogleDrive_Click(object sender, System.EventArgs e)
        {
            await vm.ConnectGoogleDrive(false);
        }

        private async void btnConnectDropbox_Click(object sender, System.EventArgs e)
        {
            await vm.ConnectDropbox(false);
        }

        /// <summary>
        /// Each call saves the settings file at once, so every token written in HandleHandshake is
        /// stored separately; a failure is logged, not thrown.
        /// </summary>
        public async Task SetSettingAsync(string key, string settingValue)
        {
            try
            {
                SketchChim.Wpf.Properties.Settings.Default[key] = settingValue;
                SketchChim.Wpf.Properties.Settings.Default.Save();
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// A missing key or a non-string value is logged, and the empty default is returned.
        /// </summary>
        public async Task<string> GetSettingAsync(string key)
        {
            string returnValue = "";
            try
            {
                returnValue = (string)SketchChim.Wpf.Properties.Settings.Default[key];
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }

            return await Task.FromResult(returnValue);
        }

        /// <summary>
        /// Restarts the listener on the loopback host; an error is logged rather than thrown, so
        /// the caller carries on.
        /// </summary>
        public async Task StartHttpListener()
        {
            try
            {
                SketchChim.Wpf.PlattformAdapter.CloudListener.RestartListener(LoopbackHost);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }

            await Task.CompletedTask;
        }

        public async Task HandleHandshake(Dropbox.Api.PKCEOAuthFlow OAuthFlow, string state)
        {
            // Waits until the listener receives the browser's redirect and returns its full URI,
            // which ProcessCodeFlowAsync parses for the code and state.
            var redirectUri = await SketchChim.Wpf.PlattformAdapter.CloudListener.GetResponseAndRedirectUri();
            string appKey = "";
            // Reads the client id on the UI thread through the dispatcher; if that lookup throws,
            // the error is logged and the exchange goes ahead without a client id.
            await this.Dispatcher.InvokeAsync(
                async () =>
                {
                    try
                    {
                        ClientSecrets jsonConfig = vm.GetClientSecret(CloudType.Dropbox);
                        appKey = jsonConfig.ClientId;
                        await Task.CompletedTask;
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    }
                });
            // The redirect passed here must equal the one sent to the authorize page in
            // OpenBrowser.
            var tokenResult = await OAuthFlow.ProcessCodeFlowAsync(
                redirectUri,
                appKey,
                this.RedirectUri.ToString(),
                state: state);


            await SetSettingAsync(RefreshTokenKey, tokenResult.RefreshToken);
            await SetSettingAsync(AccessTokenKey, tokenResult.AccessToken);
            await SetSettingAsync(UserIdKey, tokenResult.Uid);
            await SetSettingAsync(ExpiresAtKey, tokenResult.ExpiresAt.ToString());
            // Set only after all four values are saved; an exception from the exchange leaves it
            // unset.
            IsAuthorizationComplete = true;
        }

        public bool IsBrowserInstalled()
        {
            return true;
        }

        public void OpenBrowser(Dropbox.Api.PKCEOAuthFlow pkce, string StatePKCE)
        {
            ClientSecrets jsonConfig = vm.GetClientSecret(CloudType.Dropbox);

            // Uses the same client id source and redirect as HandleHandshake, so the later code
            // exchange matches this request.
            OpenBrowser(pkce, StatePKCE, jsonConfig.ClientId, RedirectUri.AbsoluteUri);
        }

        public void OpenBrowser(Dropbox.Api.PKCEOAuthFlow pkce, string StatePKCE, string clientId, string redirectUrl)
        {
            // Offline access asks Dropbox for a refresh token along with the short-lived access
            // token.
            var uri = pkce.GetAuthorizeUri(
                Dropbox.Api.OAuthResponseType.Code,
                clientId,
                redirectUrl,
                state: StatePKCE,
                tokenAccessType: Dropbox.Api.TokenAccessType.Offline);

            // Keeps the process so CloseBrowser can close it; Process.Start can return null, which
            // CloseBrowser checks.
            openendWebProcess = System.Diagnostics.Process.Start(uri.ToString());
        }

        public void CloseBrowser()
        {
            if (openendWebProcess != null)
            {
                openendWebProcess.Close();
            }
        }

        public async Task<bool> GetAndroidResponse(string code, Dropbox.Api.PKCEOAuthFlow pkce, string clientId)
        {
            return await Task.FromResult(true);
        }

        
        /// <summary>
        /// Clears the same four settings that HandleHandshake writes, saving once per key.
        /// </summary>
        public async Task ResetSettingAsync()
        {
            await SetSettingAsync(RefreshTokenKey, string.Empty);
            await SetSettingAsync(AccessTokenKey, string.Empty);
            await SetSettingAsync(UserIdKey, string.Empty);
            await SetSettingAsync(ExpiresAtKey, string.Empty);
        }

        private async void btnImportFromDropbox_Click(object sender, RoutedEventArgs e)
        {
            await vm.ImportFromDropboxDrive();
        }

        public Task<bool> GetAndroidResponse(string code, Dropbox.Api.PKCEOAuthFlow pkce)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the settings on the UI thread through the dispatcher and returns only the refresh
        /// token, or the empty default if it could not be read.
        /// </summary>
        public async Task<string> SetSettingsOnMainThread()
        {
            string refreshToken = "";

            await this.Dispatcher.InvokeAsync(
                async () =>
                {
                    refreshToken = await GetSettingAsync(RefreshTokenKey);
                    var token = await GetSettingAsync(AccessTokenKey);
                    var exp = await GetSettingAsync(ExpiresAtKey);
                });

            return refreshToken;
        }

        /// <summary>
        /// As an async void handler, this catch is where a failure of vm.Close is logged instead of
        /// reaching the dispatcher.
        /// </summary>
        private async void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                await vm.Close();
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
            
        }
    }

}
