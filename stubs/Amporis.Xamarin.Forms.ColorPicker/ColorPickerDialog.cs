// Stand-in for Amporis.Xamarin.Forms.ColorPicker's ColorPickerDialog: a modal colour dialog cannot
// be shown on the headless platform, so Show answers as a dialog closed without a change, with
// the colour it was given.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Amporis.Xamarin.Forms.ColorPicker
{
    public static class ColorPickerDialog
    {
        public static Task<Color> Show(Layout<View> parent, string title, Color defaultColor)
        {
            return Task.FromResult(defaultColor);
        }
    }
}
