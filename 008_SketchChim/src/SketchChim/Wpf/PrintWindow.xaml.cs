/*
 * Hosts a WPF print dialog behind the ISCClosableView interface, so callers can show it modally,
 * close it and read its result without WPF types. Init sets the view model as DataContext, so it
 * should come before ShowDialog for the bindings to have data.
 */
using System.Windows;
using LorleVel;
using ViDiFr.Models;
using SketchChim.Interfaces.IPlatformAdapters;
using System.ComponentModel;
using System.Printing;
using System.Runtime.CompilerServices;
using SketchChim.Annotations;


namespace SketchChim.Wpf
{
    /// <summary>
    /// Interaction logic for PrintWindow.xaml
    /// </summary>
    public partial class PrintWindow : Window , ISCClosableView , INotifyPropertyChanged
    {

        #region Members
        #region constructors
        
        public PrintWindow()
        {
            InitializeComponent();
        }

        public void Init(ISCViewModel vm)
        {
            this.DataContext = vm;
        }

        #endregion
        #region ISCClosableView
        #region Properties
        /// <summary>
        /// Reads the nullable WPF result through Value; CloseWithResult is the shown way to set it.
        /// </summary>
        bool ISCClosableView.DialogResult => DialogResult.Value;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region Methods
        public void CloseWithResult(bool result)
        {
            // In WPF, setting DialogResult on a window opened with ShowDialog also closes it, so
            // this both records the result and ends the dialog.
            DialogResult = result;
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The explicit implementation keeps the interface's void ShowDialog apart from
        /// Window.ShowDialog, whose bool? result is discarded here.
        /// </summary>
        void ISCClosableView.ShowDialog()
        {
            ShowDialog();
        }
        #endregion
        #endregion

        #endregion
        #region Events
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
        }

       
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }
        void ISCClosableView.Close()
        {
            Close();
        }
        #endregion
    }
}
