// Stand-in for Amporis.Xamarin.Forms.ColorPicker's ColorPickerEntry (the package is not served
// here): a view that holds a colour in its bindable Color property and shows it as hex text.
using Xamarin.Forms;

namespace Amporis.Xamarin.Forms.ColorPicker
{
    public class ColorPickerEntry : ContentView
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ColorPickerEntry), Color.Default, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ColorPickerEntry)b).entry.Text = ((Color)n).ToHex());

        private readonly Entry entry = new Entry();

        public ColorPickerEntry()
        {
            Content = entry;
            entry.Completed += (s, e) => Color = Color.FromHex(entry.Text);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }
}
