// Stand-in for a platform's system resources: the device styles that Xamarin.Forms' Device.Styles
// looks up, as plain label styles.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    public class HeadlessSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey,
                Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
            {
                dictionary[key] = new Style(typeof(Label));
            }
            return dictionary;
        }
    }
}
