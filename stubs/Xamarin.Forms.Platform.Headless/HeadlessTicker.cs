// Stand-in for a platform's animation ticker: ticks every 16 ms on the thread pool.
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    public class HeadlessTicker : Ticker
    {
        private Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => SendSignals(), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
