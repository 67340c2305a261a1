/*
 * Builds, in code, a view cell for a picker property: a stack layout holding a title label above a
 * picker, all bound to the cell's binding context. Styles and the colour converter are looked up
 * by key through LookupStaticResource, and the picker's focus events go to the class's focus
 * handlers.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SketchChim.Pages.XAMLResources
{
    public partial class PropertyDataTemplates : ResourceDictionary
    {
        /// <summary>
        /// Resolves a key the way a StaticResource would: this dictionary first, then the
        /// application's resources if an application exists, and otherwise it throws
        /// KeyNotFoundException.
        /// </summary>
        private object LookupStaticResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        private object LoadPickerPropertyCell()
        {
            var cell = new ViewCell();
            var sl = new StackLayout();
            var titleLabel = new Label();
            var focusable = new Picker();

            // Registers "sl" and "Focusable" in a name scope on the cell so both can be found by
            // name, and sets each StyleId only if it is still null.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("sl", sl);
            if (sl.StyleId == null)
                sl.StyleId = "sl";
            ((INameScope)nameScope).RegisterName("Focusable", focusable);
            if (focusable.StyleId == null)
                focusable.StyleId = "Focusable";

            sl.Style = (Style)LookupStaticResource("LayoutPropStyle");
            // The one-way binding only reads Background through the ColorConverter resource and
            // never writes back to it.
            sl.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Background", BindingMode.OneWay,
                (IValueConverter)LookupStaticResource("ColorConverter"))
            {
                UpdateSourceEventName = "PropertyChanged"
            });

            titleLabel.SetBinding(Label.TextProperty, new Binding("PropTitle"));
            titleLabel.Style = (Style)LookupStaticResource("LabelPropStyle");
            sl.Children.Add(titleLabel);

            focusable.SetBinding(Picker.ItemsSourceProperty, new Binding("ChosenFrom"));
            // The picker shows each ChosenFrom item by its Text property, and the selected item
            // follows Chosen.
            focusable.ItemDisplayBinding = new Binding("Text");
            focusable.SetBinding(Picker.SelectedItemProperty, new Binding("Chosen"));
            focusable.BackgroundColor = Color.Gainsboro;
            focusable.Focused += VisualElement_OnFocused;
            focusable.Unfocused += VisualElement_OnUnfocused;
            // BackgroundColor is set directly on the picker, and a directly set value takes
            // precedence over a style setter, so a background colour in this style will not
            // replace Gainsboro.
            focusable.Style = (Style)LookupStaticResource("PickerPropStyle");
            sl.Children.Add(focusable);

            cell.View = sl;
            return cell;
        }
    }
}
