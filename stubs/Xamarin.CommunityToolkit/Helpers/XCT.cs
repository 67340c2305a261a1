// Stand-in for Xamarin.CommunityToolkit's XCT (not served here): the toolkit's Init, which the
// libraries call so that the toolkit is loaded with them. The stand-in has nothing to set up.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
