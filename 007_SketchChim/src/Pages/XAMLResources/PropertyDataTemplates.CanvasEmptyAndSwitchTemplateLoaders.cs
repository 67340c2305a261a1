/*
 * Builds in code the visual trees for three property templates: a titled 100×100 Skia canvas, a
 * zero-height placeholder cell, and a labelled switch cell bound two-way to Value. Each loader
 * keeps a root back-reference to this dictionary. It uses root to resolve styles through
 * FindStaticResource and to attach the dictionary's event handlers. Named elements are registered
 * in a fresh NameScope attached to the returned element.
 */
namespace SketchChim.Pages.XAMLResources
{
	using SkiaSharp.Views.Forms;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;

	public partial class PropertyDataTemplates : global::Xamarin.Forms.ResourceDictionary
	{
		internal object FindStaticResource(string key)
		{
			object value;
			if (TryGetValue(key, out value))
				return value;
			// Falls back to the application-wide dictionary when this dictionary lacks the key;
			// null when neither has it, so a missing style or converter is left unset.
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}

		private sealed partial class CanvasPropertyTemplateLoader
		{
			/// <summary>
			/// Unlike the switch loader, this returns the bare StackLayout instead of a ViewCell,
			/// so the name scope goes on the layout itself. Each call builds a new tree with its
			/// own canvas.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var title = new Label();
				var drawskia = new SKCanvasView();
				var sl = new StackLayout();

				INameScope nameScope = new NameScope();
				NameScope.SetNameScope(sl, nameScope);
				nameScope.RegisterName("sl", sl);
				// The registered name becomes the StyleId only when none was set.
				if (sl.StyleId == null)
					sl.StyleId = "sl";
				nameScope.RegisterName("drawskia", drawskia);
				if (drawskia.StyleId == null)
					drawskia.StyleId = "drawskia";

				sl.Orientation = StackOrientation.Vertical;
				sl.HorizontalOptions = LayoutOptions.StartAndExpand;
				sl.VerticalOptions = LayoutOptions.StartAndExpand;

				title.SetBinding(Label.TextProperty, "PropTitle");
				// A missing key yields null, which casts to a null Style. A non-Style value under
				// that key would throw InvalidCastException.
				title.Style = (Style)root.FindStaticResource("LabelPropStyle");
				sl.Children.Add(title);

				drawskia.HorizontalOptions = LayoutOptions.Center;
				drawskia.VerticalOptions = LayoutOptions.Start;
				drawskia.HeightRequest = 100;
				drawskia.WidthRequest = 100;
				drawskia.Margin = new Thickness(0, 0, 20, 0);
				// Every canvas built here raises the same dictionary handler, arriving as the
				// sender.
				drawskia.PaintSurface += root.OnPaintPropView;
				sl.Children.Add(drawskia);
				return sl;
			}
		}

		private sealed class EmptyCellTemplateLoader
		{
			internal object[] parentValues;
			internal PropertyDataTemplates root;

			internal object LoadDataTemplate()
			{
				var grid = new Grid();
				var cell = new ViewCell();
				NameScope.SetNameScope(cell, new NameScope());
				// A zero-height grid lets the placeholder cell take up no visible space.
				grid.HeightRequest = 0;
				cell.View = grid;
				return cell;
			}
		}

		private sealed class SwitchPropertyTemplateLoader
		{
			internal object[] parentValues;
			internal PropertyDataTemplates root;

			internal object LoadDataTemplate()
			{
				var label = new Label();
				var toggle = new Switch();
				var sl = new StackLayout();
				var cell = new ViewCell();

				INameScope nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);
				nameScope.RegisterName("sl", sl);
				if (sl.StyleId == null)
					sl.StyleId = "sl";

				sl.Style = (Style)root.FindStaticResource("LayoutPropStyle");

				label.SetBinding(Label.TextProperty, "PropTitle");
				label.Style = (Style)root.FindStaticResource("LabelPropStyle");
				sl.Children.Add(label);

				// TwoWay mode writes user toggles back to the bound Value.
				toggle.SetBinding(Switch.IsToggledProperty, "Value", BindingMode.TwoWay);
				toggle.HorizontalOptions = LayoutOptions.FillAndExpand;
				toggle.VerticalOptions = LayoutOptions.CenterAndExpand;
				toggle.Unfocused += root.VisualElement_OnUnfocused;
				sl.Children.Add(toggle);

				cell.View = sl;
				return cell;
			}
		}

		private sealed partial class CanvasPropertyTemplateLoader
		{
			internal object[] parentValues;
			/// <summary>
			/// root is dereferenced without a null check, so it must be assigned before
			/// LoadDataTemplate runs.
			/// </summary>
			internal PropertyDataTemplates root;
		}
	}
}
