/*
 * Builds a StackLayout holding two labels, bound to the data context's PropTitle and Value, each
 * time LoadDataTemplate is called. Styles are resolved by key through FindStyle, which searches
 * the ResourceDictionary entries in parentValues and then the application's resources, throwing if
 * neither has the key.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;


namespace SketchChim.Pages.XAMLResources
{
    public partial class PropertyDataTemplates : ResourceDictionary
    {
        private sealed partial class TitleValueTemplate
        {
            internal object LoadDataTemplate()
            {
                var layout = new StackLayout();
                var nameScope = new NameScope();
                // The layout gets its own name scope with itself registered as "sl"; StyleId takes
                // that name only when no StyleId is already set.
                NameScope.SetNameScope(layout, nameScope);
                ((INameScope)nameScope).RegisterName("sl", layout);
                if (layout.StyleId == null)
                {
                    layout.StyleId = "sl";
                }
                layout.Style = FindStyle("LayoutPropStyle");

                var titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty, "PropTitle");
                titleLabel.Style = FindStyle("LabelPropStyle");
                layout.Children.Add(titleLabel);

                var valueLabel = new Label();
                valueLabel.SetBinding(Label.TextProperty, "Value");
                valueLabel.Style = FindStyle("LabelPropStyle");
                layout.Children.Add(valueLabel);

                return layout;
            }

            private Style FindStyle(string key)
            {
                // Entries are checked in array order and the first dictionary containing the key
                // wins; non-dictionary entries are skipped.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var value))
                        {
                            // The cast throws if the found resource is not a Style.
                            return (Style)value;
                        }
                    }
                }

                // Reached when parentValues is null or no dictionary in it has the key.
                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return (Style)appValue;
                }

                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }

        private sealed partial class TitleValueTemplate
        {
            /// <summary>
            /// FindStyle reads this array; null skips straight to application resources.
            /// </summary>
            internal object[] parentValues;
            internal PropertyDataTemplates root;
        }
    }
}
