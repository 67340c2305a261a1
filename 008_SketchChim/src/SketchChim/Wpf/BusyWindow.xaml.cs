/*
 * Shows a busy indicator window that closes itself through the platform adapter after a timeout
 * unless it is renewed. The constructor turns on the circle animation, restarts a stopwatch and
 * starts a one-shot timer. Each time the timer fires, a set Renewed flag buys one more period;
 * otherwise StopBusyCircle is called with IdleId.
 */
using System.Runtime.CompilerServices;
using SketchChim.Annotations;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using Xamarin.Forms;

namespace SketchChim.Wpf
{
    /// <summary>
    /// Interaction logic for BusyWindow.xaml
    /// </summary>
    public partial class BusyWindow : Window, INotifyPropertyChanged , IRelocatable
    {
        public string BusyText
        {
            get => busyText;
            set
            {
                // Stores and announces BusyText only on a real change, so an equal assignment
                // raises no PropertyChanged.
                if (busyText != value)
                {
                    busyText = value;
                    OnPropertyChanged("BusyText");
                }
            }
        }

        public Stopwatch Stopwatch { get; set; }

        public MDPlattformAdapter.BUSYCIRCLEID IdleId { get; set; }

        /// <summary>
        /// Setting this before the timer fires postpones closing by one full timeout period; the
        /// timer callback clears it again.
        /// </summary>
        public bool Renewed { get; set; } = false;

        #region Fields
        private string busyText = "";
        bool _ifAnimateProgressCircle;
        /// <summary>
        /// Timeout in seconds, 40 by default and replaced by the constructor's argument before the
        /// timer starts.
        /// </summary>
        private int timeout = 40;
        #endregion
        #region Constructor
        public BusyWindow(MDPlattformAdapter.BUSYCIRCLEID idleId, int timout = 40) 
        {
            InitializeComponent();
            // The animation flag is set from a thread-pool task, not from the UI thread.
            System.Threading.Tasks.Task.Run(async () =>
            {
                IfAnimateProgressCircle = true;
                await System.Threading.Tasks.Task.CompletedTask;
            });
            if (Stopwatch == null)
            {
                Stopwatch = new Stopwatch() { };
            }
            Stopwatch.Restart();
            timeout = timout;
            // StartTimer runs before IdleId is assigned, but the callback reads IdleId only after
            // the timeout has passed, when it is set.
            StartTimer();
            IdleId = idleId;

        }

        protected void StartTimer()
        {
            // Returning false makes each timer one-shot, so a renewal schedules a fresh timer.
            // Example: with timeout 40 and Renewed set once, the circle stops after about 80
            // seconds.
            Device.StartTimer(TimeSpan.FromSeconds(timeout), () =>
            {
                if (this.Renewed == true)
                {
                    this.Renewed = false;
                    this.StartTimer();
                }
                else
                {

                    DependencyService.Get<SketchChim.PlatformAdapter.IViewDependency>().StopBusyCircle(IdleId, true);
                }
                return false;
            });
        }

        public void Relocate(double left, double top, double width, double height)
        {
            // Centres the window in the given rectangle. With left 100, width 400 and Width 200,
            // Left is 100 + 200 - 100 = 200.
            Left = (left + width / 2) - Width / 2;
            Top = (top + height / 2) - Height / 2;
        }

        public bool IfAnimateProgressCircle
        {
            get => _ifAnimateProgressCircle;
            set
            {
                _ifAnimateProgressCircle = value;
                OnPropertyChanged("IfAnimateProgressCircle");
            }
        }



        #endregion
        #region INotFiyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
