/*
 * Builds in code a cell template that stacks an item's title and value as two styled labels bound
 * to that item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SketchChim.Pages.XAMLResources {
    public partial class PropertyDataTemplates : ResourceDictionary {
        /// <summary>
        /// Each read returns a new DataTemplate, which calls LoadPropertyValueCell once for every
        /// cell it creates.
        /// </summary>
        internal DataTemplate PropertyValueTemplate => new DataTemplate(LoadPropertyValueCell);

        private object LoadPropertyValueCell() {
            StackLayout sl = new StackLayout {
                StyleId = "sl",
                Style = FindStyle("LayoutPropStyle")
            };

            Label titleLabel = new Label();
            // Binding paths resolve against the cell's binding context, so each item needs
            // PropTitle and Value properties.
            titleLabel.SetBinding(Label.TextProperty, "PropTitle");
            titleLabel.Style = FindStyle("LabelPropStyle");
            sl.Children.Add(titleLabel);

            Label valueLabel = new Label();
            valueLabel.SetBinding(Label.TextProperty, "Value");
            valueLabel.Style = FindStyle("LabelPropStyle");
            sl.Children.Add(valueLabel);

            return new ViewCell { View = sl };
        }
    }
}
