/*
 * Builds, in code, a list cell showing one centered 30x30 icon on a background bound to the item's
 * BackgroundColor, with the icon's picture bound two-way to the item's Image through a SkiaSharp
 * image source. The converters for both bindings are looked up by key, first in the parent values
 * and then in the application's resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SkiaSharp.Views.Forms;

namespace SketchVellefen.Pages.XAMLResources{
	public partial class PropertyDataTemplates : ResourceDictionary {
		private sealed partial class hh {
			internal object LoadDataTemplate() {
				var MenuIcon = new Image ();
				var grid = new Grid ();
				var PropertyViewCell = new ViewCell ();

				var nameScope = new NameScope ();
				// The name scope sits on the cell, so "MenuIcon" resolves within each cell built
				// from this template.
				NameScope.SetNameScope (PropertyViewCell, nameScope);
				((INameScope)nameScope).RegisterName ("MenuIcon", MenuIcon);
				// An existing StyleId is kept; otherwise it defaults to the registered name.
				if (MenuIcon.StyleId == null)
					MenuIcon.StyleId = "MenuIcon";

				grid.VerticalOptions = LayoutOptions.Fill;
				grid.HorizontalOptions = LayoutOptions.Fill;
				grid.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("BackgroundColor", BindingMode.OneWay, (IValueConverter)FindResource ("ColorConverter")));
				// One auto-height row, so the cell is as tall as the icon plus margins: 30 + 5 + 5
				// = 40.
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

				MenuIcon.SetValue (Grid.RowProperty, 0);
				MenuIcon.SetValue (Grid.ColumnProperty, 0);
				MenuIcon.HorizontalOptions = LayoutOptions.Center;
				MenuIcon.Aspect = Aspect.AspectFit;
				MenuIcon.WidthRequest = 30.0;
				MenuIcon.HeightRequest = 30.0;
				MenuIcon.VerticalOptions = LayoutOptions.Center;
				MenuIcon.Margin = new Thickness (5.0, 5.0, 5.0, 5.0);

				var imageSource = new SKImageImageSource ();
				// Being TwoWay, changes flow back through ImageConverter to the item's Image,
				// written back when the named PropertyChanged event fires.
				imageSource.SetBinding (SKImageImageSource.ImageProperty, new Binding ("Image", BindingMode.TwoWay, (IValueConverter)FindResource ("ImageConverter")) {
					UpdateSourceEventName = "PropertyChanged"
				});
				MenuIcon.Source = imageSource;

				grid.Children.Add (MenuIcon);
				PropertyViewCell.View = grid;
				return PropertyViewCell;
			}

			private object FindResource (string key) {
				object value;
				if (parentValues != null) {
					// The first parent holding the key wins; provider resources are read only if
					// already created, so a lookup never creates them.
					foreach (var parent in parentValues) {
						if (parent is ResourceDictionary dictionary && dictionary.TryGetValue (key, out value))
							return value;
						if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue (key, out value))
							return value;
					}
				}
				var application = Application.Current;
				if (application != null && ((IResourcesProvider)application).IsResourcesCreated && application.Resources.TryGetValue (key, out value))
					return value;
				// Reached when no parent or application resource has the key, including when
				// Application.Current is null.
				throw new KeyNotFoundException ("StaticResource not found for key " + key);
			}
		}

		private sealed partial class hi {
			internal object[] parentValues;
			internal PropertyDataTemplates root;
		}
	}
}
