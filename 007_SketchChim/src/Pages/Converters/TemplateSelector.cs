using SketchChim.Menus;
using SketchChim.SCViewModel;
using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// Picks the template of a menu entry in the menu list: the info text, an entry that cannot
    /// run now, an entry shown as its icon only, or the standard entry with icon and text.
    /// </summary>
    public class TemplateSelector : DataTemplateSelector
    {
        public DataTemplate StandardTemplate { get; set; }
        public DataTemplate OnlyIcon { get; set; }
        public DataTemplate StandardTemplateUnavailable { get; set; }
        public DataTemplate InfoText { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is ISCMInfoText)
                return InfoText;
            if (item is ISCVisibleMenu menu)
            {
                if (menu.IsEnabled == false)
                    return StandardTemplateUnavailable;
                if (!menu.TextEnabled)
                    return OnlyIcon;
            }
            return StandardTemplate;
        }
    }
}
