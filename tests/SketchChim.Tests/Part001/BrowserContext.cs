/*
 * Plays the sign-in side of the Dropbox connection without a window. OpenBrowser records the
 * client id and builds the PKCE authorize URI; HandleHandshake, which must follow it, passes that
 * same URI to ProcessCodeFlowAsync as the redirect, then writes the four token settings and sets
 * the authorization flag. All settings live in the Settings dictionary, so what the handshake
 * stores is what GetSettingAsync later reads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CloudLibrary;
using Dropbox.Api;
using DropboxLibrary;

namespace SketchChim.Tests.Part001
{
   /// <summary>
   /// The Dropbox context the app's cloud window hands in (CloudConnectWindow's part): settings in
   /// memory, a browser that follows the sign-in page's redirect, and the handshake that stores the
   /// tokens.
   /// </summary>
   public class BrowserContext : IDropboxContext
   {
      public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();
      /// <summary>
      /// Counts OpenBrowser calls, so a test can see whether a sign-in reached the browser step.
      /// </summary>
      public int BrowserOpened;
      /// <summary>
      /// Set only by OpenBrowser and read by HandleHandshake, so a handshake before any OpenBrowser
      /// passes a null URI and client id.
      /// </summary>
      private Uri redirect;
      private string appKey;

      public bool IsBrowserInstalled() => true;
      public string GetRedirectUrl(CloudType ct) => "http://localhost/authorize";
      public Task StartHttpListener() => Task.CompletedTask;
      public void CloseBrowser()
      {
      }
      public Task<bool> GetAndroidResponse(string code, PKCEOAuthFlow pkce, string clientId) => Task.FromResult(true);

      public Task SetSettingAsync(string key, string settingValue)
      {
         Settings[key] = settingValue;
         return Task.CompletedTask;
      }

      public Task<string> GetSettingAsync(string key)
      {
         string value;
         // A missing key reads as an empty string, the same value ResetSettingAsync writes, so a
         // cleared token and a never-set one look alike.
         return Task.FromResult(Settings.TryGetValue(key, out value) ? value : "");
      }

      public async Task ResetSettingAsync()
      {
         // Blanks the four keys that HandleHandshake fills, leaving them present in Settings.
         foreach (string key in new[] { AuthorizationBase.RefreshTokenKey, AuthorizationBase.AccessTokenKey, AuthorizationBase.UserIdKey, AuthorizationBase.ExpiresAtKey })
            await SetSettingAsync(key, string.Empty);
      }

      public Task<string> SetSettingsOnMainThread() => GetSettingAsync(AuthorizationBase.RefreshTokenKey);

      public void OpenBrowser(PKCEOAuthFlow pkce, string StatePKCE, string clientId, string redirectUrl)
      {
         BrowserOpened++;
         appKey = clientId;
         redirect = pkce.GetAuthorizeUri(OAuthResponseType.Code, clientId, redirectUrl, state: StatePKCE, tokenAccessType: TokenAccessType.Offline);
      }

      public async Task HandleHandshake(PKCEOAuthFlow OAuthFlow, string state)
      {
         var tokens = await OAuthFlow.ProcessCodeFlowAsync(redirect, appKey, GetRedirectUrl(CloudType.DROPBOX), state);
         await SetSettingAsync(AuthorizationBase.RefreshTokenKey, tokens.RefreshToken);
         await SetSettingAsync(AuthorizationBase.AccessTokenKey, tokens.AccessToken);
         await SetSettingAsync(AuthorizationBase.UserIdKey, tokens.Uid);
         // The expiry is stored as the text from its ToString, not as a number of seconds.
         await SetSettingAsync(AuthorizationBase.ExpiresAtKey, tokens.ExpiresAt.ToString());
         // This flag is static, so it is shared by every connection in the process; it is set only
         // after all four settings are written.
         AuthorizationBase.IsAuthorizationComplete = true;
      }
   }
}
