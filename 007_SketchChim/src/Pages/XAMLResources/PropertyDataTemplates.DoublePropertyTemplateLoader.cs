/*
 * Builds one property row as a StackLayout holding a Label bound to PropTitle and an Entry bound
 * two-way to Value through a converter. Styles and the converter come from FindResource, which
 * looks in the owning PropertyDataTemplates dictionary first. root must be set before
 * LoadDataTemplate runs, because the Entry's Unfocused handler is taken from it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SketchChim.Pages.XAMLResources
	{
	public partial class PropertyDataTemplates : ResourceDictionary
		{
		private sealed partial class DoublePropertyTemplateLoader
			{
			internal object LoadDataTemplate()
				{
				StackLayout stackLayout = new StackLayout();
				Label label = new Label();
				Entry entry = new Entry();
				NameScope nameScope = new NameScope();
				// The scope is attached to the layout so that "sl" and "Focusable" resolve per
				// template instance.
				NameScope.SetNameScope(stackLayout, nameScope);
				((INameScope)nameScope).RegisterName("sl", stackLayout);
				if (stackLayout.StyleId == null)
					{
					stackLayout.StyleId = "sl";
					}
				((INameScope)nameScope).RegisterName("Focusable", entry);
				if (entry.StyleId == null)
					{
					entry.StyleId = "Focusable";
					}
				stackLayout.Style = FindResource<Style>("LayoutPropStyle");

				label.SetBinding(Label.TextProperty, new Binding("PropTitle"));
				label.Style = FindResource<Style>("LabelPropStyle");
				stackLayout.Children.Add(label);

				IValueConverter converter = FindResource<IValueConverter>("DoubleboxConverter");
				// TwoWay makes typed text flow back to Value through the converter.
				entry.SetBinding(Entry.TextProperty, new Binding("Value", BindingMode.TwoWay, converter));
				entry.Unfocused += root.VisualElement_OnUnfocused;
				entry.Style = FindResource<Style>("EntryPropStyle");
				stackLayout.Children.Add(entry);
				return stackLayout;
				}

			/// <summary>
			/// Returns default, which is null here, when neither dictionary has the key, so the
			/// caller gets no style or converter.
			/// </summary>
			private T FindResource<T>(string key)
				{
				object value;
				if (root != null && root.TryGetValue(key, out value))
					{
					return (T)value;
					}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
					{
					return (T)value;
					}
				return default(T);
				}
			}

		private sealed partial class DoublePropertyTemplateLoader
			{
			internal object[] parentValues;

			internal PropertyDataTemplates root;
			}
		}
	}
