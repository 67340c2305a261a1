/*
 * Builds a boiler record for a 30 kW, manually fed, solid-fuel unit and checks which limit handler
 * and which limit values its GrenzValue gives for the state code in DbInfo.
 */
using MeldaVex.DBConnection;
using QuaneNo.Records.Anlage.CalcHandler;
using QuaneNo.Records.Anlage.EntityEnhanced;
using Xunit;

namespace SketchChim.Tests.Part006
{
   public class EmissionLimitTests
   {
      /// <summary>
      /// A 30 kW solid-fuel boiler with manual feed, in each state the database names.
      /// </summary>
      [Theory]
      [InlineData(3, typeof(EmissionGrenzHandlerSbg), 4500f, null)]
      [InlineData(10, typeof(EmissionGrenzHandlerSbg), 4500f, null)]
      [InlineData(9, typeof(EmissionGrenzHandler), 3500f, 500f)]
      public void EachStateGetsItsLimits(int land, System.Type handler, float co, float? nox)
      {
         // The third DbInfo argument is the state code under test. Fuel F, feed H and 30 kW stay
         // fixed, so only the state varies between cases.
         var kessel = new RecordKessel
         {
            Table = new TableDescription("FEUERSTAETTE") { DbInfo = new DbInfo(22305, false, land) },
            Brennstoffart = "F",
            Nennleistung_max = 30,
            Beschickungsart = "H"
         };

         Assert.IsType(handler, kessel.GrenzValue);
         // In all three cases the loss limit is 20 and soot stays null. States 3 and 10 give CO
         // 4500 with no NOx, and state 9 gives CO 3500 with NOx 500.
         Assert.Equal(20f, kessel.GrenzValue.Verlust);
         Assert.Equal(co, kessel.GrenzValue.CoMg);
         Assert.Equal(nox, kessel.GrenzValue.NoxMg);
         Assert.Null(kessel.GrenzValue.Russ);
      }
   }
}
