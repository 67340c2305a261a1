using Xamarin.CommunityToolkit.Helpers;

namespace Xamarin.CommunityToolkit.Initializer
{
    /// <summary>
    /// Class to call XCT's Init in a Forms's library.
    /// </summary>
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            // Initializes the shared toolkit so its helpers work in this Forms library.
            XCT.Init();
        }
    }
}
