/*
 * Connects to Google Drive on Windows by reusing a token saved as token.json in SCPath, falling
 * back to interactive browser authorization. Connect runs DoConnect off the caller's thread and
 * creates the owner's cloud folder once connected. The refresh path renews an expired saved token
 * and probes the Drive API before reporting success. Disconnect deletes the stored token files.
 */
using DriveLibrary;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Drive.v3;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using BraneRa;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace CloudLibrary.Windows
{
    public class WindowsDriveConnect : GoogleDriveConnect
    {
        /// <summary>
        /// Single scope used by the refresh-token flow; interactive authorization uses Scopes
        /// instead.
        /// </summary>
        private string scope = DriveService.Scope.DriveFile;
        /// <summary>
        /// Hides the base class's Scopes member; these scopes are requested by the interactive
        /// authorization in DoConnect.
        /// </summary>
        public new static string[] Scopes = new string[] { DriveService.Scope.Drive };
        public override async Task<ConnectResult> Connect(bool onlyReconnect = false)
        {
            try
            {
                // DoConnect blocks on .Result calls, so it runs on a thread-pool thread rather
                // than the caller's.
                var cr = await Task.Run(() => DoConnect(onlyReconnect));
                if ((cr == ConnectResult.Success) || (cr == ConnectResult.Refreshed))
                {
                    // A folder named after the owner's cloud is created only after a successful or
                    // refreshed connection.
                    await CreateFolder(Owner.CloudName);
                }
                return cr;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Application, null);
                return ConnectResult.Failed;
            }
        }
        #region Auth

        protected override async Task<ConnectResult> DoConnect(bool onlyReconnect = false)
        {
            try
            {
                // A saved token is tried first; if the refresh path fails, control falls through
                // to the onlyReconnect check and then to interactive authorization.
                if (System.IO.File.Exists(Path.Combine(SCPath, "token.json")))
                    if (DoConnectWithRefreshToken().Result == true)
                    {
                        return await Task.FromResult(ConnectResult.Refreshed);
                    }

                // Callers that must not show a browser stop here with Failed.
                if (onlyReconnect == true)
                {
                    return ConnectResult.Failed;
                }

                // FileDataStore with true treats SCPath as a full path, so the library keeps its
                // own token file there, the one Disconnect deletes.
                var credential = GoogleWebAuthorizationBroker.AuthorizeAsync(Owner.GetClientSecret(GetCloudType()),
                        Scopes,
                        this.user,
                        CancellationToken.None,
                        new FileDataStore(SCPath, true)).Result;
                // Saving the token as token.json lets the next DoConnect take the refresh path
                // instead of prompting.
                string tokenSerialized = JsonConvert.SerializeObject(credential.Token);
                System.IO.File.WriteAllText(Path.Combine(SCPath, "token.json"), tokenSerialized);

                ds = new DriveService(new Google.Apis.Services.BaseClientService.Initializer
                {
                    HttpClientInitializer = credential
                });
                SetConnected(true);
                return await Task.FromResult(ConnectResult.Success);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Application, null);
            }
            return await Task.FromResult(ConnectResult.Failed);
        }

        protected override async Task<bool> DoConnectWithRefreshToken()
        {
            var flowInitializer = new GoogleAuthorizationCodeFlow.Initializer
            {
                ClientSecrets = Owner.GetClientSecret(GetCloudType()),
                Scopes = new[] { scope },
                DataStore = new FileDataStore(this.SCPath, true)
            };

            var OfGoFlow = new OfflineAccessGoogleAuthorizationCodeFlow(flowInitializer);
            UserCredential credential;
            string tokenSerialized = System.IO.File.ReadAllText(Path.Combine(SCPath, "token.json"));
            TokenResponse token = JsonConvert.DeserializeObject<TokenResponse>(tokenSerialized);
            // A JSON null deserializes to null and is treated as no usable token.
            if (token == null)
            {
                return await Task.FromResult(false);
            }

            // Tokens issued more than seven days ago are rejected outright: one issued eight days
            // ago returns false even if its refresh token works, sending DoConnect to interactive
            // authorization.
            if (token.IssuedUtc < DateTime.UtcNow - TimeSpan.FromDays(7))
            {
                return await Task.FromResult(false);
            }
            // Only an expired access token is renewed; the new token overwrites token.json so
            // later runs start from it.
            if (token.IsExpired(new MyClock()))
            {
                try
                {
                    token = OfGoFlow.RefreshTokenAsync(user, token.RefreshToken, CancellationToken.None).Result;
                    tokenSerialized = JsonConvert.SerializeObject(token);
                    System.IO.File.WriteAllText(Path.Combine(SCPath, "token.json"), tokenSerialized);
                }
                catch (Exception ex)
                {
                    LogError(ex);
                    return await Task.FromResult(false);
                }
            }

            credential = new UserCredential(OfGoFlow, user, token);

            ds = new DriveService(new Google.Apis.Services.BaseClientService.Initializer
            {
                HttpClientInitializer = credential,
                ApplicationName = Owner.GetApplicationName()
            });
            SetConnected(true);
            try
            {
                // Listing drives makes one authenticated call to prove the credential works; any
                // exception reports false.
                var request = ds.Drives.List().Execute();
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return await Task.FromResult(false);
            }

        }

        #endregion
        public override void LogError(Exception ex)
        {
            SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Application, null);
        }
        public override void Disconnect()
        {
            try
            {
                // Name of the token file FileDataStore writes for this user, built from the stored
                // type name plus the user key.
                string credPath = System.IO.Path.Combine(this.SCPath, "Google.Apis.Auth.OAuth2.Responses.TokenResponse-" + user);
                if (System.IO.File.Exists(credPath))//login xml file removed
                    System.IO.File.Delete(credPath);
                credPath = System.IO.Path.Combine(this.SCPath, "token.json");
                if (System.IO.File.Exists(credPath))//login xml file removed
                    System.IO.File.Delete(credPath);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Application, null);
            }
            finally
            {
                // Runs in finally so the connection flag is cleared even if a file cannot be
                // deleted.
                SetConnected(false);
            }

        }

        /// <summary>
        /// The address the reachability test opens: www.google.com, or the address the setting
        /// SKETCHCHIM_CONNECTION_CHECK_URL names in its place.
        /// </summary>
        public static string CheckConnectionUrl => Environment.GetEnvironmentVariable("SKETCHCHIM_CONNECTION_CHECK_URL") ?? "http://www.google.com";

        /// <summary>
        /// Returns true if the address's stream opens; only WebException is caught and logged,
        /// other exceptions propagate.
        /// </summary>
        public static bool CheckConnection()
        {
            var wc = new WebClient();
            try
            {
                using (wc.OpenRead(CheckConnectionUrl))
                {
                    return true;
                }
            }
            catch (WebException ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Application, null);
                return false;
            }
        }
    }
}
