using System.Linq;
using MhEntityFramework;
using SketchChim.Pages;
using SketchChim.Pages.XAMLResources;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part007
{
    /// <summary>
    /// Job: the main page comes up from MainPage.xaml with the resources App.xaml merges: the
    /// drawing canvas, the templates list with the menus, the property list.
    /// </summary>
    [Collection("SketchApp")]
    public class MainPageTests
    {
        [Fact]
        public void TheMainPageLoadsItsXamlAndListsTheMenus()
        {
            var app = SketchApp.Instance;
            var resources = Application.Current.Resources;
            if (!resources.MergedDictionaries.OfType<PropertyDataTemplates>().Any())
            {
                resources.MergedDictionaries.Add(new PropertyDataTemplates());
            }
            var dbrh = SketchDataObjekt.Dbrh;
            dbrh.SetPreparedObjekt(new SimpleSCObjekt { Nummer = "100001" });
            dbrh.SetMainHolder();
            var page = new MainPage(SketchDataObjekt.Controller);
            try
            {
                // The ground plan's menus, as the app shows them when the plan is opened.
                var plan = dbrh.Views.OfType<SCGrundrissViewData>().First();
                VMMain.TemplView.SwitchToMenu(MENUSWITCHER.FIRST_FROM_VIEW, cView: plan);
                Assert.Same(app.Data, page.BindingContext);
                Assert.Equal(5, page.FindByName<Grid>("GView").ColumnDefinitions.Count);
                Assert.IsType<SKCanvasView>(page.FindByName<SKCanvasView>("skia"));
                var templates = page.FindByName<TemplatesListView>("templates");
                Assert.NotEmpty(templates.ItemsSource.Cast<object>());
                Assert.NotNull(page.FindByName<ListView>("data").ItemsSource);
            }
            finally
            {
                page.Close();
                // The tests draw on their own canvas again.
                DependencyService.Get<ISCPlatformAdapter>().InitSkia(app.Canvas);
            }
        }
    }
}
