/*
 * Shows a toast window that hides and closes itself after a given number of milliseconds. The
 * constructor starts a background task that raises ShowToast true, waits, raises it false and then
 * closes the window on the UI dispatcher. Relocate places the window centred along the bottom edge
 * of a given area.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

using System.ComponentModel;
using Xamarin.Forms;

using SketchChim.Annotations;
using System.Runtime.CompilerServices;
using BraneRa;

namespace SketchChim.Wpf
{
    /// <summary>
    /// Interaction logic for ToastWindow.xaml
    /// </summary>
    public partial class ToastWindow : Window , INotifyPropertyChanged , IRelocatable
    {
        private bool showtoast;

        #region Fields
        private string toastText;
        #endregion

        
        #region Constructors

        public string ToastText
        {
            get => toastText;
            // Only a changed value is stored and announced, so an equal assignment raises no
            // PropertyChanged.
            set { if (toastText != value) { toastText = (string)value; OnPropertyChanged("ToastText"); } }
        }

        public ToastWindow(int milliseconds)
        {
            toastText = "";
            InitializeComponent();
            
            // The wait runs on a thread-pool task, so neither the constructor nor the UI thread is
            // blocked for the toast's lifetime.
            Task.Run(async () => 
                 {
                     ShowToast = true;
                     await Task.Delay(TimeSpan.FromMilliseconds(milliseconds));
                     ShowToast = false;
                     // Close must run on the thread that owns the window, hence the dispatcher
                     // call. Any failure there is logged rather than thrown out of the background
                     // task.
                     System.Windows.Application.Current.Dispatcher.Invoke(() =>
                       {
                           try
                           {
                               Close();
                           }
                           catch (Exception e)
                           {
                               MhErrorLogger.Instance.Add(e);
                           }
                       });
                 });
        }
        #endregion
        #region Relocate
        public void Relocate(double left, double top, double width, double height)
        {
            Left = left + (width / 2) - Width / 2;
            // Bottom-aligns the window. With top 0, height 600 and Height 50, Top is 550.
            Top = top + height - Height;
        }
        public bool ShowToast
        {
            get => showtoast;
            set
            {
                showtoast = value;
                OnPropertyChanged("ShowToast");
            }
        }

        #region Property Changed
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #endregion
    }

}
