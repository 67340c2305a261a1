// The Windows implementations that the shared code gets through the Xamarin.Forms DependencyService.
using Xamarin.Forms;

[assembly: Dependency(typeof(SketchChim.Wpf.PlattformAdapter.XamarinWindowsUnitSdkHelper))]
[assembly: Dependency(typeof(SketchChim.Wpf.FileSync.WPFContentResolver))]
[assembly: Dependency(typeof(CloudLibrary.Windows.WindowsAssetLoader))]
[assembly: Dependency(typeof(SketchChim.Wpf.PlattformAdapter.XamarinWindowsContentReceiver))]
[assembly: Dependency(typeof(SketchChim.Wpf.PlattformAdapter.XamarinWindowsMyOwnNetService))]
[assembly: Dependency(typeof(SketchChim.Wpf.PlattformAdapter.XamarinWindowsDropboxConnect))]
[assembly: Dependency(typeof(SketchChim.Wpf.PlattformAdapter.XamarinWindowsDriveConnect))]
[assembly: Dependency(typeof(SketchChim.SCViewData.XamarinSkiaHelper))]
