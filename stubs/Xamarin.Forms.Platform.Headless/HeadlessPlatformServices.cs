// Stand-in for a Xamarin.Forms platform (the WPF platform is not served here): the platform
// services of the WPF host without a screen (RuntimePlatform is WPF). The main thread is the
// thread that set the platform up: work for it is posted to that thread's synchronization context
// (the host's dispatcher), or runs on the caller's thread where it has none. Timers run on the
// thread pool, named sizes and colours take fixed desktop values, and streams come from local files.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    public class HeadlessPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.WPF;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        private readonly SynchronizationContext mainThread = SynchronizationContext.Current;

        public void BeginInvokeOnMainThread(Action action)
        {
            if (mainThread != null)
                mainThread.Post(_ => action(), null);
            else
                action();
        }

        public Ticker CreateTicker()
        {
            return new HeadlessTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        public string GetMD5Hash(string input)
        {
            return GetHash(input);
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 18;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // Only local files: the headless platform calls no server.
            if (!uri.IsFile)
                throw new NotSupportedException("The headless platform loads local files only: " + uri);
            return Task.FromResult<Stream>(File.OpenRead(uri.LocalPath));
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            throw new NotSupportedException("The headless platform has no isolated storage.");
        }

        public void OpenUriAction(Uri uri)
        {
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(new Size(view.WidthRequest > 0 ? view.WidthRequest : 0, view.HeightRequest > 0 ? view.HeightRequest : 0));
        }
    }
}
