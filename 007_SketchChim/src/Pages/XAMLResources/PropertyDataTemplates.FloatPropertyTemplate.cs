/*
 * Builds a list cell for editing a float value in code. A stack layout's background follows the
 * item's Background through a color converter, and it holds a title label and an entry two-way
 * bound to Value through a float converter.
 */
using System;

using SharedChim;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SketchChim.Pages.XAMLResources
{
    /// <summary>
    /// Подробнее об XAML: https://aka.ms/xamarinforms-resource-dictionaries
    /// </summary>
    public partial class PropertyDataTemplates : ResourceDictionary
    {
		/// <summary>
		/// Each read of this property creates a new template, and each cell it realizes gets its
		/// own layout, entry and name scope.
		/// </summary>
		internal DataTemplate FloatPropertyTemplate => new DataTemplate(LoadFloatPropertyCell);

		private object LoadFloatPropertyCell()
		{
			var cell = new ViewCell();
			// A per-cell name scope keeps the registered names "sl" and "Focusable" from clashing
			// between cells.
			var nameScope = new NameScope();
			NameScope.SetNameScope(cell, nameScope);

			var sl = new StackLayout { StyleId = "sl" };
			((INameScope)nameScope).RegisterName("sl", sl);
			sl.Style = (Style)FindResource("LayoutPropStyle");
			sl.SetBinding(VisualElement.BackgroundColorProperty, new Binding
			{
				Path = "Background",
				Mode = BindingMode.OneWay,
				UpdateSourceEventName = "PropertyChanged",
				Converter = (IValueConverter)FindResource("ColorConverter")
			});

			var titleLabel = new Label();
			titleLabel.SetBinding(Label.TextProperty, new Binding("PropTitle"));
			titleLabel.Style = (Style)FindResource("LabelPropStyle");
			sl.Children.Add(titleLabel);

			var valueEntry = new Entry { StyleId = "Focusable" };
			((INameScope)nameScope).RegisterName("Focusable", valueEntry);
			// With TwoWay mode, edited text is converted back and written to Value.
			valueEntry.SetBinding(Entry.TextProperty, new Binding
			{
				Path = "Value",
				Mode = BindingMode.TwoWay,
				Converter = (IValueConverter)FindResource("FloatboxConverter")
			});
			valueEntry.Unfocused += VisualElement_OnUnfocused;
			valueEntry.Style = (Style)FindResource("EntryPropStyle");
			sl.Children.Add(valueEntry);

			cell.View = sl;
			return cell;
		}
	}
}
