/*
 * A window that reports a fixed 800 by 600 size, reads VMmain from its SketchDataObjekt
 * DataContext, and closes itself on Dispose or when the close-fullscreen button is clicked.
 */
using SketchChim.Pages;
using SketchChim.SCDrawables;
using SketchChim.SCViewModel;
using System.Windows;
using System.Windows.Controls;
using LorleVel;

namespace SketchChim.Wpf.Windows
{
	public partial class TestPage : Window, ISCViewBase
	{
		public SCSize Size
		{
			get
			{
				return new SCSize(800f, 600f);
			}
		}

		private VMMain vm
		{
			get
			{
				return ((SketchDataObjekt)DataContext)?.VMmain;
			}
		}

		public TestPage(ControllerBase controller)
		{
			InitializeComponent();
        }

		public void Dispose()
		{
			Close();
		}

        private void btnCloseFullscreen_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
