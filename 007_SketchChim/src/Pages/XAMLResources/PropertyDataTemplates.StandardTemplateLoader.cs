/*
 * Builds the cell that a property template shows, in code: a one-row grid where a background image
 * fills the whole row, a name label covers the left two columns and a 30 by 30 icon sits in the
 * right column. The two images and the label bind to BackgroundImage, Image and Name on the cell's
 * binding context. Style and converter lookups go through FindResource. It searches the
 * parentValues entries in order and then the application's resources, so resources outside the
 * application are only found if parentValues holds their owner before LoadDataTemplate runs.
 */
using System.Collections.Generic;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SketchChim.Pages.XAMLResources
{
	public partial class PropertyDataTemplates : ResourceDictionary
	{
		private sealed partial class StandardTemplateLoader
		{
			#region Data Template method
			internal object LoadDataTemplate()
			{
				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.Fill,
					HorizontalOptions = LayoutOptions.Fill,
					BackgroundColor = Color.Transparent
				};
				// The columns are Auto, Star and Auto. The icon column shrinks to its 30-wide icon
				// plus 17 of margin, and the label spans the first two columns, so its text takes
				// whatever width is left.
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var backgroundSource = new SKImageImageSource();
				backgroundSource.SetBinding(SKImageImageSource.ImageProperty,
					new Binding("BackgroundImage", BindingMode.OneWay, (IValueConverter)FindResource("ImageConverter"))
					{
						UpdateSourceEventName = "PropertyChanged"
					});
				var backgroundImage = new Image
				{
					Aspect = Aspect.Fill,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Fill,
					HeightRequest = 50.0,
					Source = backgroundSource
				};
				Grid.SetRow(backgroundImage, 0);
				Grid.SetColumn(backgroundImage, 0);
				Grid.SetColumnSpan(backgroundImage, 3);
				// The background is added first, so the label and icon, added later, are drawn on
				// top of it.
				grid.Children.Add(backgroundImage);

				var nameLabel = new Label
				{
					Padding = new Thickness(8.0),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Style = (Style)FindResource("LabelTemplateStyle"),
					LineBreakMode = LineBreakMode.WordWrap,
					FontSize = 13.0,
					Margin = new Thickness(12.0, 5.0, 0.0, 5.0)
				};
				nameLabel.SetBinding(Label.TextProperty, "Name");
				Grid.SetRow(nameLabel, 0);
				Grid.SetColumn(nameLabel, 0);
				Grid.SetColumnSpan(nameLabel, 2);
				grid.Children.Add(nameLabel);

				var iconSource = new SKImageImageSource();
				iconSource.SetBinding(SKImageImageSource.ImageProperty,
					new Binding("Image", BindingMode.OneWay, (IValueConverter)FindResource("ImageConverter"))
					{
						UpdateSourceEventName = "PropertyChanged"
					});
				var menuIcon = new Image
				{
					StyleId = "MenuIcon",
					Aspect = Aspect.Fill,
					WidthRequest = 30.0,
					HeightRequest = 30.0,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(5.0, 5.0, 12.0, 5.0),
					Source = iconSource
				};
				Grid.SetRow(menuIcon, 0);
				Grid.SetColumn(menuIcon, 2);
				grid.Children.Add(menuIcon);

				var viewCell = new ViewCell();
				var nameScope = new NameScope();
				// Giving the cell its own name scope with MenuIcon registered lets that icon be
				// found by name inside each cell.
				NameScope.SetNameScope(viewCell, nameScope);
				((INameScope)nameScope).RegisterName("MenuIcon", menuIcon);
				viewCell.View = grid;
				return viewCell;
			}
			#endregion

			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						// The first parent holding the key wins. A ResourceDictionary is searched
						// directly and a VisualElement through its Resources.
						if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
							return dictionaryValue;
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
							return elementValue;
					}
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
					return applicationValue;
				// Reached when neither a parent nor the application has the key, so a missing
				// ImageConverter or LabelTemplateStyle makes LoadDataTemplate throw.
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}

		private sealed partial class StandardTemplateLoader
		{
			internal object[] parentValues;
			internal PropertyDataTemplates root;

			public StandardTemplateLoader()
			{
			}
		}
	}
}
