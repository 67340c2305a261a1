// Stand-in for Microsoft.AppCenter.Analytics: the service type handed to AppCenter.Start.
namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}
