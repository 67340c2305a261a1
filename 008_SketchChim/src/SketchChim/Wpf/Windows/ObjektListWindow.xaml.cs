using CloudLibrary;
using MDPlattformAdapter;
using BraneRa;
using SketchChim;
using SketchChim.Pages;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using SketchChim.SCViewModel;
using SketchChim.Wpf.PlattformAdapter;
using SketchChim.Wpf.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using LorleVel;
using DropboxLibrary;

namespace SketchChim.Wpf.Windows
{
  /// <summary>
  /// Interaction logic for ObjektListWindow.xaml
  /// </summary>
  public partial class ObjektListWindow : Window, ISCViewBase, IViewBase, IDisposable, ISCMainWindow, IDropboxContext, ICloudContext
  {
    /// <summary>
    /// Cast in the constructor, so passing any other ControllerBase subtype throws
    /// InvalidCastException.
    /// </summary>
    private ControllerSketchChim ctrl;
    /// <summary>
    /// Static, so every instance of this window shares one instance.
    /// </summary>
    private static WindowsViewDependency wvd = new WindowsViewDependency();
    private Process openendWebProcess;
    /// <summary>
    /// Base address for the listener; its port has to match the two redirect URIs below or the
    /// redirect never reaches the listener.
    /// </summary>
    private const string LoopbackHost = "http://127.0.0.1:52475/";
    /// <summary>
    /// Set only while Control and Shift are held together, and read by EnterExportMode.
    /// </summary>
    private bool CtrlShiftPressed = false;

    readonly Uri JSRedirectUri = new Uri("http://127.0.0.1:52475/token");
    readonly Uri RedirectUri = new Uri("http://127.0.0.1:52475/authorize");

    /// <summary>
    /// The cloud type is ignored, so every cloud gets the same authorize redirect.
    /// </summary>
    public string GetRedirectUrl(CloudType ct)
    {
      return RedirectUri.ToString();
    }

    string localHtmlPath
    {
      get
      {
        return "SketchChim.Wpf.index.html";
      }
    }

    #region SCRootView

    public SCSize Size { get => new SCSize(800, 600); }

    #endregion

    /// <summary>
    /// Read fresh from the DataContext on each access, so the DataContext has to hold a
    /// SketchDataObjekt whenever any handler runs.
    /// </summary>
    private VMObjektList vm
    {
      get { return ((SketchDataObjekt)DataContext).VMol; }
    }

    public ObjektListWindow(ControllerBase controller)
    {
      ctrl = (ControllerSketchChim)controller;

      // vm is first used after this call, so the DataContext must already be set when
      // InitializeComponent returns.
      InitializeComponent();

      // Registered on the window, so key events routed from child controls reach these handlers
      // too.
      AddHandler(Keyboard.KeyDownEvent, (KeyEventHandler)HandleKeyDownEvent);
      AddHandler(Keyboard.KeyUpEvent, (KeyEventHandler)HandleKeyUpEvent);

      vm.SetDropboxContext(this);
    }

    private void HandleKeyDownEvent(object sender, KeyEventArgs e)
    {
      // The flag is set only when LeftShift goes down while Control is already held, so pressing
      // Shift first and then Control does not set it.
      if (e.Key == Key.LeftShift &&
        (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
      {
        CtrlShiftPressed = true;
      }
    }

    private void HandleKeyUpEvent(object sender, KeyEventArgs e)
    {
      // Releasing any key clears the flag, so releasing either one ends the combination.
      CtrlShiftPressed = false;
    }

    /// <summary>
    /// Loads the predefined object, refreshes the list and then tries an automatic login, in that
    /// order, and logs any exception.
    /// </summary>
    private async void OnLoad(object sender, RoutedEventArgs e)
    {
      try
      {        
        vm.StartPredefinedObjekt();

        await vm.RefreshObjekte(false);

        await vm.AutoLogin();
      }
      catch (System.Exception ex)
      {
        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
      }
    }

    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);
      // Closing this window ends the whole application.
      System.Windows.Application.Current.Shutdown();
    }

    /// <summary>
    /// Dispose only closes the window, which runs OnClosed and shuts the application down.
    /// </summary>
    public void Dispose()
    {
      this.Close();
    }

    private async void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        // Return filters by number, name and street, the same as the search button.
        if (e.Key == Key.Return)
        {
          await vm.FilterObjekte(this.ObjektNr.Text, this.ObjektName.Text, this.ObjektStrasse.Text);
        }
      }
      catch (System.Exception ex)
      {
        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
      }
    }

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);
      try
      {
        // Refreshes with true on every activation, unlike the refresh with false at load.
        vm?.RefreshObjekte(true);
      }
      catch (System.Exception ex)
      {
        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
      }
    }

    public bool ShowDlg()
    {
      return false;
    }

    void IViewBase.Show()
    {
      Show();
    }

    void IViewBase.Close()
    {
      Close();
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

    private void objektList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      try
      {

        if (e.AddedItems == null)
          { return; }

        List<SCEObjekt> addedItems = new List<SCEObjekt>();

        foreach (var item in e.AddedItems)
        {
          addedItems.Add((SCEObjekt)item);
        }

        // Only the first newly selected item is used.
        var ao = addedItems.FirstOrDefault();

        if (ao != null)
        {
          vm.SelectionChanged(ao);
          // Clearing the selection lets a click on the same item raise SelectionChanged again.
          this.objektList.SelectedItem = null;
        }
      }
      catch (System.Exception ex)
      {
        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
      }
    }

    private void btnSettings_Click(object sender, RoutedEventArgs e)
    {
      vm.OpenSettings();
    }

    private void btnOverview_Click(object sender, RoutedEventArgs e)
    {
      // The warning alert is raised before the overview is opened.
      wvd.Alert("Warnung", "Dieses Feature ist für Fortgeschrittene gedacht und es wird derzeit kein Support bei Problemen angeboten. Beim Erstmaligen Starten werden die Koordinaten für alle Objekte aus den Adressen umgewandelt und dies kann einige Stunden dauern.", false, ALERTID.Warning, new ErrorReceiver(), null);

      vm.OpenOverview();
    }


    private async void btnDisconnectDropbox_Click(object sender, RoutedEventArgs e)
    {
      await vm.DisconnectDropbox();
    }

    private void btnDisconnectGoogleDrive_Click(object sender, RoutedEventArgs e)
    {
      vm.DisconnectGoogleDrive();
    }
    private async void btnConnectGoogleDrive_Click(object sender, EventArgs e)
    {
      await vm.ConnectGoogleDrive(false);
    }

    private async void btnConnectDropbox_Click(object sender, EventArgs e)
    {
      await vm.ConnectDropbox(false);
    }

    private async void btnSearch_Click(object sender, RoutedEventArgs e)
    {
      await vm.FilterObjekte(this.ObjektNr.Text, this.ObjektName.Text, this.ObjektStrasse.Text);
    }

    private void EnterExportMode(object sender, MouseButtonEventArgs e)
    {
      // Takes effect only while Ctrl+Shift is held at the moment of the mouse event.
      if (CtrlShiftPressed)
      {
        vm.ExpertMode = true;
      }
    }

    #region IDropBoxContext

    /// <summary>
    /// The key has to name an existing setting; any failure is logged and not rethrown, so callers
    /// cannot tell whether the value was saved.
    /// </summary>
    public async Task SetSettingAsync(string key, string settingValue)
    {
      try
      {
        // Save the key to application settings
        Settings.Default[key] = settingValue;

        Settings.Default.Save();

        await Task.CompletedTask;
      }
      catch (System.Exception ex)
      {
        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
      }
    }

    public async Task<string> GetSettingAsync(string key)
    {
      var result = "";
      try
      {
        // If the cast or the lookup fails, the empty string set above is returned instead.
        result = (string)Settings.Default[key];
      }
      catch (System.Exception ex)
      {
        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
      }
      return await Task.FromResult(result);
    }

    public async Task StartHttpListener()
    {
      // Uses the loopback base so that both the authorize and the token paths fall under it.
      CloudListener.RestartListener(LoopbackHost);

      await Task.CompletedTask;
    }

    /// <summary>
    /// This method can be entered after the user logs in with an external request (login url opened in the browser)
    /// </summary>
    /// <param name="OAuthFlow"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    public async Task HandleHandshake(Dropbox.Api.PKCEOAuthFlow OAuthFlow, string state)
    {
      // Waits for the listener to hand back the redirect URI that holds the code and the state.
      var redirectUri = await CloudListener.GetResponseAndRedirectUri();

      string appKey = "";

      // The client id is read through vm on the dispatcher thread, because vm reads the window's
      // DataContext; if the read fails, appKey stays empty and the exchange goes ahead with it.
      await System.Windows.Application.Current.Dispatcher.InvokeAsync(async () =>
      {
        try
        {
          var cs = vm.GetClientSecret(CloudType.DropBox);
          appKey = cs.ClientId;
        }
        catch (System.Exception ex)
        {
          SingletonProvider<MhErrorLogger>.Instance.Add(ex);
        }
        await Task.CompletedTask;
      });

      // Exchange the auth code grant with tokens

      var tokenResult = await OAuthFlow.ProcessCodeFlowAsync(redirectUri, appKey, RedirectUri.ToString(), state, httpClient: null);
      // Saves the refresh token, access token, user id and expiry, in that order; the expiry is
      // stored as its string form.
      await SetSettingAsync(AuthorizationBase.RefreshTokenKey, tokenResult.RefreshToken);
      await SetSettingAsync(AuthorizationBase.AccessTokenKey, tokenResult.AccessToken);
      await SetSettingAsync(AuthorizationBase.UserIdKey, tokenResult.Uid);
      await SetSettingAsync(AuthorizationBase.ExpiresAtKey, tokenResult.ExpiresAt.ToString());

      // Set only after all four settings are written, so a failed exchange leaves it untouched.
      AuthorizationBase.IsAuthorizationComplete = true;
    }

    public bool IsBrowserInstalled()
    {
      return true;
    }

    /// <summary>
    /// Open the browser with the login url
    /// </summary>
    /// <param name="pkce"></param>
    /// <returns></returns>
    public void OpenBrowser(Dropbox.Api.PKCEOAuthFlow pkce, string StatePKCE)
    {
      var cs = vm.GetClientSecret(CloudType.DropBox);
      // Passes RedirectUri, the same URI that HandleHandshake gives for the code exchange, so the
      // two requests match.
      OpenBrowser(pkce, StatePKCE, cs.ClientId, RedirectUri.AbsoluteUri);
    }
    public void OpenBrowser(Dropbox.Api.PKCEOAuthFlow pkce, string StatePKCE, string clientId, string redirectUrl)
    {
      // Asks for a code response with online access, without forcing a new approval.
      var authorizeUri = pkce.GetAuthorizeUri(Dropbox.Api.OAuthResponseType.Code, clientId, redirectUrl, StatePKCE, forceReapprove: false, disableSignup: false, requireRole: null, forceReauthentication: false, Dropbox.Api.TokenAccessType.Online, scopeList: null, includeGrantedScopes: Dropbox.Api.IncludeGrantedScopes.None);
      // The process is kept so that CloseBrowser can release it later.
      this.openendWebProcess = Process.Start(authorizeUri.ToString());
    }

    public void CloseBrowser()
    {
      // Process.Start can return null, and OpenBrowser may never have been called.
      if (this.openendWebProcess != null)
      {
        this.openendWebProcess.Close();
      }
    }
    #region WebView2
    public async Task<Boolean> GetAndroidResponse(string code, Dropbox.Api.PKCEOAuthFlow pkce, string clientId)
    {
      return await Task.FromResult(true);
    }

    #endregion

    public async Task ResetSettingAsync()
    {
      // Overwrites all four token settings with empty strings rather than removing them.
      await SetSettingAsync(AuthorizationBase.RefreshTokenKey, String.Empty);
      await SetSettingAsync(AuthorizationBase.AccessTokenKey, String.Empty);
      await SetSettingAsync(AuthorizationBase.UserIdKey, String.Empty);
      await SetSettingAsync(AuthorizationBase.ExpiresAtKey, String.Empty);
    }

    #endregion

    #region Plattform Adapters auf Mainthread

    public async Task<string> SetSettingsOnMainThread()
    {
      string refreshToken = "";
      // Reads the stored tokens on the dispatcher thread and returns only the refresh token.
      await System.Windows.Application.Current.Dispatcher.InvokeAsync(async () =>
      {
        refreshToken = await GetSettingAsync(AuthorizationBase.RefreshTokenKey);
        var accessToken = await GetSettingAsync(AuthorizationBase.AccessTokenKey);
        var expire = await GetSettingAsync(AuthorizationBase.ExpiresAtKey);
      });
      return refreshToken;
    }

    #endregion

    private void btnOpenCloudView_Click(object sender, RoutedEventArgs e)
    {
      this.vm.OpenCloudView();
    }

    private async void btnDisconnectCloud_Click(object sender, RoutedEventArgs e)
    {
      // Disconnects whichever services are logged in, Dropbox first and then Google Drive.
      if (this.vm.DropboxLoggedIn)
      {
        await vm.DisconnectDropbox();
      }
      if (this.vm.GoogleDriveLoggedIn)
      {
        vm.DisconnectGoogleDrive();
      }

    }
  }
}
