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
         Assert.Same(optionen, provider.GetDataModul("Optionen"));
         Assert.Null(provider.GetDataModul("GibtEsNicht"));
         // Without a database the loader still names this device's (placeholder) user.
         Assert.Equal("TESTPC", host.Controller.DevInfo.DbLoader.DieserAnwender.Name);
      }
   }
}
