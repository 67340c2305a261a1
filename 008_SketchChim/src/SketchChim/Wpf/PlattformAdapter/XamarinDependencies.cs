// The Windows implementations that the shared code gets through the Xamarin.Forms DependencyService.
using Xamarin.Forms;

[assembly: Dependency(typeof(SketchChim.Wpf.PlattformAdapter.XamarinWindowsUnitSdkHelper))]
[assembly: Dependency(typeof(SketchChim.Wpf.FileSync.WPFContentResolver))]
[assembly: Dependency(typeof(CloudLibrary.Windows.WindowsAssetLoader))]
