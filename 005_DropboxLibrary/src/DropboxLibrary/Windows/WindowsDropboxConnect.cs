/*
 * Supplies the Windows-specific Dropbox connection. InitAuthorization installs a
 * WindowsAuthorization as the shared auth object. Disconnect clears that object's stored tokens
 * and marks the connection closed, and sends any exception to LogError.
 */
using Dropbox.Api;
using DropboxLibrary.Xamarin;
using BraneRa;
using System;

namespace DropboxLibrary.Windows
{
	public class WindowsDropboxConnect : XamarinBaseDropboxConnect

    {
        public override void InitAuthorization()
        {
            auth = new WindowsAuthorization();
        }

        public override void Disconnect()
        {
            try
            {
                auth.ClearTokensInSettingsAsync();
                SetConnected(false);
                // The status is reset only when token clearing and SetConnected both finish
                // without throwing.
                currentConnectingStatus = CloudLibrary.ConnectResult.InProgress;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        public override void LogError(Exception ex)
        {
            // Logged as an error through the shared logger instance.
            SingletonProvider<MhErrorLogger>.Instance.Add(ex, BraneRa.MhLogEntry.MessageStatus.Fehler, null);
        }
    }
}
