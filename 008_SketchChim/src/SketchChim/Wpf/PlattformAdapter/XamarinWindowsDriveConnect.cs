/*
 * Extends the Windows drive connection with a method that returns a fixed client ID string.
 */
namespace SketchChim.Wpf.PlattformAdapter
{
    public class XamarinWindowsDriveConnect: CloudLibrary.Windows.WindowsDriveConnect
    {
        public string GetSha1ClientId()
        {
            return "YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com";
        }

    }
}
