using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// The pages merge "/Pages/XAMLResources/PropertyDataTemplates.xaml" by its path: this names the
// class that holds it, as the XAML build does for the generated pages.
[assembly: XamlResourceId("SketchChim.Pages.XAMLResources.PropertyDataTemplates.xaml", "Pages/XAMLResources/PropertyDataTemplates.xaml", typeof(SketchChim.Pages.XAMLResources.PropertyDataTemplates))]

namespace SketchChim.Pages.XAMLResources
{
    /// <summary>
    /// The Load*Template methods that InitializeComponent hands to its DataTemplates. Each one
    /// builds its row with the builder of another piece: the cell templates for the ListViews
    /// return a ViewCell, the "bl" templates for BindableLayout return the cell's View.
    /// </summary>
    public partial class PropertyDataTemplates : ResourceDictionary
    {
        private object LoadEmptyTemplate() => new EmptyCellTemplateLoader { root = this }.LoadDataTemplate();
        private object LoadBoolTemplate() => new SwitchPropertyTemplateLoader { root = this }.LoadDataTemplate();
        private object LoadTextTemplate() => LoadPropertyEntryTemplate();
        private object LoadLabelTemplate() => LoadPropertyValueCell();
        private object LoadIntTemplate() => LoadPropertyEntryTemplate();
        private object LoadBtnTemplate() => CreateButtonPropertyTemplate().CreateContent();
        private object LoadColorTemplate() => CreateColorPropertyTemplate().CreateContent();
        private object LoadComboTemplate() => LoadPickerPropertyCell();
        private object LoadFloatTemplate() => LoadFloatPropertyCell();
        private object LoadDoubleTemplate() => LoadDoublePropertyTemplate();
        private object LoadSliderTemplate() => CreateSliderPropertyCell();
        private object LoadNumericUpDownTemplate() => CreateStepperPropertyTemplate().CreateContent();
        private object LoadDrawTemplate() => CreateDrawPropertyTemplate().CreateContent();

        private object LoadBlEmptyTemplate() => AsView(LoadEmptyTemplate());
        private object LoadBlBoolTemplate() => AsView(LoadBoolTemplate());
        private object LoadBlTextTemplate() => AsView(LoadTextTemplate());
        private object LoadBlLabelTemplate() => new TitleValueTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate();
        private object LoadBlIntTemplate() => AsView(LoadIntTemplate());
        private object LoadBlBtnTemplate() => CreateButtonPropertyView();
        private object LoadBlColorTemplate() => new ColorPropertyTemplateLoader { root = this, parentValues = new object[] { this } }.LoadDataTemplate();
        private object LoadBlComboTemplate() => CreatePickerPropertyTemplate().CreateContent();
        private object LoadBlFloatTemplate() => CreateFloatboxPropertyView();
        private object LoadBlDoubleTemplate() => new DoublePropertyTemplateLoader { root = this, parentValues = new object[] { this } }.LoadDataTemplate();
        private object LoadBlSliderTemplate() => AsView(LoadSliderTemplate());
        private object LoadBlNumericUpDownTemplate() => CreateStepperPropertyView();
        private object LoadBlDrawTemplate() => new CanvasPropertyTemplateLoader { root = this, parentValues = new object[] { this } }.LoadDataTemplate();

        private object LoadStandardTemplate() => new StandardTemplateLoader { root = this, parentValues = new object[] { this } }.LoadDataTemplate();
        private object LoadOnlyIconTemplate() => new OnlyIconTemplateLoader { root = this, parentValues = new object[] { this } }.LoadDataTemplate();
        private object LoadStandardTemplateUnavailable() => CreateImageItemCell();
        private object LoadInfoText() => LoadStandardTemplate();

        /// <summary>
        /// A BindableLayout wants a View: a cell's View is taken out of its cell.
        /// </summary>
        private static object AsView(object content)
        {
            if (content is ViewCell cell)
            {
                var view = cell.View;
                cell.View = null;
                return view;
            }
            return content;
        }
    }
}
