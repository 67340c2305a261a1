/*
 * Checks that a chimney group loaded from the database can be shown in the property panel and gets
 * a row from the templates for every property, and that a separator added to such a record stays a
 * separator. Both tests load group 818 of object 100001 through SketchApp. The first shows it in a
 * general properties panel, then builds a list cell and a layout view for each property and binds
 * them to it. The second adds a separator descriptor and reads it back by name.
 */
using System.Linq;
using MhEntityFramework;
using SketchChim.Pages.XAMLResources;
using SketchChim.Records;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part007
{
    /// <summary>
    /// Job: the property panel's rows come from PropertyDataTemplates: a cell for the list and a
    /// view for the bindable layout, for every property a record shows.
    /// </summary>
    [Collection("SketchApp")]
    public class PropertyTemplatesTests
    {
        [Fact]
        public void EveryPropertyOfARecordGetsARowFromTheTemplates()
        {
            var group = SketchApp.Instance.LoadGroup(818);
            var dbrh = SketchDataObjekt.Dbrh;
            group.ViewChanged(ViewType.Grundriss, new Zoom());
            var panel = new SCPropertiesViewData(PropViewId.PROPERTIES_GENERAL);
            panel.RefreshConfiguration(dbrh.scpc);
            panel.ShowSelected(group);
            Assert.NotEmpty(panel.Properties);

            var templates = new PropertyDataTemplates();
            var cells = (DataTemplateSelector)templates["typeDataTemplateSelector"];
            var views = (DataTemplateSelector)templates["blDataTemplateSelector"];
            // ToList takes a snapshot, so the loop walks a fixed list even if binding a row
            // changes Properties.
            foreach (var property in panel.Properties.ToList())
            {
                // The null container leaves the choice of template to the property alone; the cell
                // must be a ViewCell with its view built.
                var cell = Assert.IsAssignableFrom<ViewCell>(cells.SelectTemplate(property, null).CreateContent());
                cell.BindingContext = property;
                Assert.NotNull(cell.View);
                var view = Assert.IsAssignableFrom<View>(views.SelectTemplate(property, null).CreateContent());
                view.BindingContext = property;
            }
        }

        [Fact]
        public void ASeparatorOfARecordFromTheDatabaseIsASeparator()
        {
            var group = SketchApp.Instance.LoadGroup(818);
            var dbrh = SketchDataObjekt.Dbrh;
            // The precondition is a record loaded from the database, not a new one.
            Assert.False(group.IsNew);
            var appearances = new System.Collections.ObjectModel.ObservableCollection<Appearance> { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) };
            // The descriptor appears only on the property view, and its dummy carries the title
            // "Maße" that the stored separator must keep.
            Assert.True(group.AddProperty(new SCPropertyDescriptor(dbrh.scpc, group.GetPropInfoType(), "Trenner", appearances, typeof(SCSeperator), new SCSeperatorDummy("Maße")), true, 0));
            Assert.Equal("Maße", Assert.IsType<SCSeperator>(group.GetProperty("Trenner")).Title);
        }
    }
}
