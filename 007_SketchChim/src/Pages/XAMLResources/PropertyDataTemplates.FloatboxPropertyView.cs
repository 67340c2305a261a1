/*
 * Builds in code a property-editor row, a styled stack holding a title label and an entry, both
 * bound to the row's binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using Amporis.Xamarin.Forms.ColorPicker;


namespace SketchChim.Pages.XAMLResources
  {
  public partial class PropertyDataTemplates : ResourceDictionary
    {
    /// <summary>
    /// Builds a property row: the property title above an entry field whose
    /// text is bound two-way to the value through the floatbox converter.
    /// </summary>
    internal View CreateFloatboxPropertyView()
      {
      StackLayout sl = new StackLayout();
      Entry focusable = new Entry();

      // Gives the stack its own name scope so that names registered inside it resolve within this
      // row, with StyleId matching each name.
      INameScope nameScope = new NameScope();
      NameScope.SetNameScope(sl, nameScope);
      nameScope.RegisterName("sl", sl);
      sl.StyleId = "sl";
      nameScope.RegisterName("Focusable", focusable);
      focusable.StyleId = "Focusable";

      sl.Style = (Style)FindStaticResource("LayoutPropStyle");

      Label title = new Label();
      title.SetBinding(Label.TextProperty, "PropTitle");
      title.Style = (Style)FindStaticResource("LabelPropStyle");
      sl.Children.Add(title);

      // Two-way, so text typed in the entry is passed back through the FloatboxConverter and
      // written to the context's Value.
      focusable.SetBinding(Entry.TextProperty, new Binding("Value", BindingMode.TwoWay, (IValueConverter)FindStaticResource("FloatboxConverter")));
      // VisualElement_OnUnfocused runs whenever the entry loses focus.
      focusable.Unfocused += VisualElement_OnUnfocused;
      focusable.Style = (Style)FindStaticResource("EntryPropStyle");
      sl.Children.Add(focusable);

      return sl;
      }
    }
  }
