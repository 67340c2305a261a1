using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// Picks the template of a property in the property panel by its kind and value type: a
    /// button, a colour, a picker, a slider, a number stepper, a drawing, a separator, a yes/no, a
    /// whole, short or long number, a fixed label for an unchangeable property, or a text.
    /// </summary>
    public class TypeDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BoolTemplate { get; set; }
        public DataTemplate TextTemplate { get; set; }
        public DataTemplate LabelTemplate { get; set; }
        public DataTemplate IntTemplate { get; set; }
        public DataTemplate ComboTemplate { get; set; }
        public DataTemplate BtnTemplate { get; set; }
        public DataTemplate DoubleTemplate { get; set; }
        public DataTemplate FloatTemplate { get; set; }
        public DataTemplate ColorPickerTemplate { get; set; }
        public DataTemplate SliderTemplate { get; set; }
        public DataTemplate NumericUpDownTemplate { get; set; }
        public DataTemplate EmptyTemplate { get; set; }
        public DataTemplate DrawTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (!(item is SCProperty property) || property.Name == null || property is SCSeperator)
                return EmptyTemplate;
            if (property is SCButton)
                return BtnTemplate;
            if (property is SCColorProperty)
                return ColorPickerTemplate;
            if (property is SCPicker)
                return ComboTemplate;
            if (property is SCSlideable)
                return SliderTemplate;
            if (property is SCNumericUpDown)
                return NumericUpDownTemplate;
            var type = property.Typ;
            if (type == typeof(SCBaseDrawable))
                return DrawTemplate;
            if (property.Unchangeable)
                return LabelTemplate;
            if (type == typeof(bool) || type == typeof(bool?))
                return BoolTemplate;
            if (type == typeof(int?))
                return IntTemplate;
            if (type == typeof(float))
                return FloatTemplate;
            if (type == typeof(double))
                return DoubleTemplate;
            return TextTemplate;
        }
    }
}
