using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BraneRa;
using CloudLibrary;
using DropboxLibrary;
using LorleVel;
using SketchChim.SCDrawables;
using SketchChim.SCViewModel;
using SketchChim.Wpf.PlattformAdapter;

namespace SketchChim.Start
{
    /// <summary>
    /// The first screen on the console, where the WPF host shows its object list window: when
    /// shown it opens a preselected object, loads the list and signs in to the cloud as that window
    /// does when loaded, and prints the objects the list holds. As that window, it is the Dropbox
    /// sign-in's context: it keeps the tokens in a settings file and answers the sign-in on this
    /// machine's loopback (CloudListener).
    /// </summary>
    public class ObjektListConsoleView : IViewBase, ISCMainWindow, IDropboxContext, ICloudContext
    {
        private const string LoopbackHost = "http://127.0.0.1:52475/";
        private static readonly Uri RedirectUri = new Uri("http://127.0.0.1:52475/authorize");
        private static readonly Uri JSRedirectUri = new Uri("http://127.0.0.1:52475/token");

        private readonly SketchDataObjekt data;
        private readonly string settingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", "Settings.Dropbox.txt");
        private Task browser;

        public ObjektListConsoleView(SketchDataObjekt data)
        {
            this.data = data;
            data.VMol.SetDropboxContext(this);
        }

        /// <summary>
        /// Completes when the list is loaded and printed.
        /// </summary>
        public Task Shown { get; private set; } = Task.CompletedTask;

        public void Show()
        {
            Shown = Load();
        }

        private async Task Load()
        {
            try
            {
                var vm = data.VMol;
                vm.StartPredefinedObjekt();
                await vm.RefreshObjekte(false);
                await vm.AutoLogin();
                Print();
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// One line per object: number, name, address and whether a sketch of it is stored locally
        /// or in the cloud.
        /// </summary>
        public void Print()
        {
            Console.WriteLine("Objekte:");
            foreach (var objekt in data.VMol.Jahresobjekte)
                Console.WriteLine($"  {objekt.Nummer,-10} {objekt.Titelname,-30} {objekt.Adresse}, {objekt.Plz} {objekt.Ort}{(objekt.SCFileAvailable ? "  [Skizze]" : "")}");
        }

        #region IDropboxContext

        public string GetRedirectUrl(CloudType ct)
        {
            return RedirectUri.ToString();
        }

        public bool IsBrowserInstalled()
        {
            return true;
        }

        public Task SetSettingAsync(string key, string settingValue)
        {
            lock (settingsFile)
            {
                var settings = ReadSettings();
                settings[key] = settingValue;
                Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
                File.WriteAllLines(settingsFile, settings.Select(p => p.Key + "=" + p.Value));
            }
            return Task.CompletedTask;
        }

        public Task<string> GetSettingAsync(string key)
        {
            lock (settingsFile)
                return Task.FromResult(ReadSettings().TryGetValue(key, out var value) ? value : "");
        }

        private Dictionary<string, string> ReadSettings()
        {
            var settings = new Dictionary<string, string>();
            if (File.Exists(settingsFile))
                foreach (var line in File.ReadAllLines(settingsFile).Where(p => p.Contains("=")))
                    settings[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
            return settings;
        }

        public async Task ResetSettingAsync()
        {
            await SetSettingAsync(AuthorizationBase.RefreshTokenKey, string.Empty);
            await SetSettingAsync(AuthorizationBase.AccessTokenKey, string.Empty);
            await SetSettingAsync(AuthorizationBase.UserIdKey, string.Empty);
            await SetSettingAsync(AuthorizationBase.ExpiresAtKey, string.Empty);
        }

        public Task<string> SetSettingsOnMainThread()
        {
            return GetSettingAsync(AuthorizationBase.RefreshTokenKey);
        }

        public Task StartHttpListener()
        {
            CloudListener.RestartListener(LoopbackHost);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The console has no browser: it requests the sign-in page and, as the page's script
        /// does, hands the page's address to the token address of the listener.
        /// </summary>
        public void OpenBrowser(Dropbox.Api.PKCEOAuthFlow pkce, string StatePKCE, string clientId, string redirectUrl)
        {
            OpenBrowser(pkce, StatePKCE, clientId, redirectUrl, Dropbox.Api.TokenAccessType.Online);
        }

        /// <summary>
        /// The sign-in for the access the window asks for: this list online, the cloud screen
        /// offline (with a refresh token).
        /// </summary>
        public void OpenBrowser(Dropbox.Api.PKCEOAuthFlow pkce, string StatePKCE, string clientId, string redirectUrl, Dropbox.Api.TokenAccessType accessType)
        {
            var authorizeUri = pkce.GetAuthorizeUri(Dropbox.Api.OAuthResponseType.Code, clientId, redirectUrl, StatePKCE, accessType);
            Console.WriteLine($"Anmeldung: {authorizeUri}");
            browser = Task.Run(() =>
            {
                using (var client = new WebClient())
                {
                    client.DownloadString(authorizeUri);
                    client.DownloadString(JSRedirectUri + "?url_with_fragment=" + Uri.EscapeDataString(authorizeUri.ToString()));
                }
            });
        }

        public async Task HandleHandshake(Dropbox.Api.PKCEOAuthFlow OAuthFlow, string state)
        {
            var redirectUri = await CloudListener.GetResponseAndRedirectUri();
            var appKey = data.VMol.GetClientSecret(CloudType.Dropbox)?.ClientId;
            var tokenResult = await OAuthFlow.ProcessCodeFlowAsync(redirectUri, appKey, RedirectUri.ToString(), state, httpClient: null);
            await SetSettingAsync(AuthorizationBase.RefreshTokenKey, tokenResult.RefreshToken);
            await SetSettingAsync(AuthorizationBase.AccessTokenKey, tokenResult.AccessToken);
            await SetSettingAsync(AuthorizationBase.UserIdKey, tokenResult.Uid);
            await SetSettingAsync(AuthorizationBase.ExpiresAtKey, tokenResult.ExpiresAt.ToString());
            AuthorizationBase.IsAuthorizationComplete = true;
        }

        public void CloseBrowser()
        {
            browser = null;
        }

        public Task<bool> GetAndroidResponse(string code, Dropbox.Api.PKCEOAuthFlow pkce, string clientId)
        {
            return Task.FromResult(true);
        }

        #endregion

        public void ChangeSize(SCSize size)
        {
        }

        public void ChangeTitle(string title)
        {
            Console.WriteLine(title);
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
        }

        public void Dispose()
        {
        }
    }
}
