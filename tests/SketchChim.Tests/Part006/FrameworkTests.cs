/*
 * Checks two framework paths: the data provider creating data modules by name and reusing them,
 * and a controller turning an action id into showing a view. OneViewGenerator builds a view for
 * one view type only and counts how often its views are shown.
 */
using AppChim.Engine.Preisberechnung;
using LorleVel;
using Xunit;

namespace SketchChim.Tests.Part006
{
   public class FrameworkTests
   {
      [Fact]
      public void ControllerCreatesDataModulesByNameThroughItsProvider()
      {
         var host = new Part006Host();
         var provider = host.Controller.DataProvider;

         var optionen = provider.GetDataModul("Optionen");
         Assert.IsType<DataOptionen>(optionen);
         // A second request for the same name returns the same instance, and an unknown name gives
         // null.
         Assert.Same(optionen, provider.GetDataModul("Optionen"));
         Assert.Null(provider.GetDataModul("GibtEsNicht"));
         // Without a database the loader still names this device's (placeholder) user.
         Assert.Equal("TESTPC", host.Controller.DevInfo.DbLoader.DieserAnwender.Name);
      }

      [Fact]
      public void ProgramsControllerHandlesAnActionByShowingItsView()
      {
         var views = new OneViewGenerator(60000);
         var controller = new SketchChim.ControllerSketchChim(new Part006Host().Adapter, views);

         // Action 60000 is handled because the generator builds a view for that type, and showing
         // it raises the count. Action 60001 gets no view and returns false.
         Assert.True(controller.HandleAction(60000, null));
         Assert.Equal(1, views.Shown);
         Assert.False(controller.HandleAction(60001, null));
         // An action sent by the view it would open is not handled.
         Assert.False(controller.HandleAction(60000, 60000, null));
         Assert.Equal(1, views.Shown);
      }

      private class OneViewGenerator : ViewGeneratorBase
      {
         private readonly int viewType;

         public OneViewGenerator(int viewType)
         {
            this.viewType = viewType;
         }

         public int Shown { get; private set; }

         /// <summary>
         /// Gives null for every other view type.
         /// </summary>
         protected override IViewBase InternalCreateView(ControllerBase contr, int viewType) => viewType == this.viewType ? new View(this) : null;

         public override void RunApplication(object dm)
         {
         }

         private class View : IViewBase
         {
            private readonly OneViewGenerator generator;

            public View(OneViewGenerator generator)
            {
               this.generator = generator;
            }

            /// <summary>
            /// Only Show is counted. ShowDlg always returns false, and the other members do
            /// nothing.
            /// </summary>
            public void Show() => generator.Shown++;
            public bool ShowDlg() => false;
            public void ShowForResult(object context, int request) { }
            public void Close() { }
            public void Dispose() { }
         }
      }
   }
}
