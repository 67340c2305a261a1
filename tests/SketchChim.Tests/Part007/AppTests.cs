using SketchChim.SCViewModel;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part007
{
    /// <summary>
    /// Job: App.xaml gives the app its "vm" and merges PropertyDataTemplates by its path.
    /// </summary>
    [Collection("SketchApp")]
    public class AppTests
    {
        [Fact]
        public void TheAppHasItsViewModelAndThePropertyTemplates()
        {
            var app = SketchApp.Instance;
            var sketch = new App(SketchDataObjekt.Controller, app.Data, null);
            Assert.Same(sketch, Application.Current);
            Assert.Same(app.Data, Application.Current.Resources["vm"]);
            // Looked up as {StaticResource} does, through the dictionary merged by its path.
            Assert.True(Application.Current.Resources.TryGetValue("typeDataTemplateSelector", out object selector));
            Assert.IsType<TypeDataTemplateSelector>(selector);
            Assert.True(Application.Current.Resources.TryGetValue("InverseBooleanConverter", out object converter));
            Assert.IsType<InverseBooleanConverter>(converter);
        }
    }
}
