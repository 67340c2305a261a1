/*
 * Provides the desktop network service, plus empty subclasses that expose existing Windows types
 * under Xamarin-prefixed names. GetHttpClientHandler returns a new default handler on each call.
 * OpenWebPage passes the URL to Process.Start, leaving the operating system to open it.
 */
using DropboxLibrary.Windows;
using Microsoft.Win32;
using SharedChim;
using System.Net.Http;
using LorleVel;
using MeldaVex.PlattformExtensions;
using JALVORO.Config;

namespace SketchChim.Wpf.PlattformAdapter
{
    public class WindowsMyOwnNetService : Interfaces.IPlatformAdapters.IMyOwnNetService
    {
        public HttpClientHandler GetHttpClientHandler()
        {
            return new HttpClientHandler();
        }

        public void OpenWebPage(string url)
        {
            System.Diagnostics.Process.Start(url);
        }
    }
    public class XamarinWindowsContentReceiver : MDPlattformAdapter.WindowsContentReceiver
    {
    }
    public class XamarinWindowsMyOwnNetService : WindowsMyOwnNetService
    {
    }
    public class XamarinWindowsDropboxConnect : WindowsDropboxConnect
    {
    }
}
