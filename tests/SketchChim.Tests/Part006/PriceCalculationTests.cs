/*
 * Runs the price calculation module against the database. A flat-rate object is calculated and its
 * order is written inside a transaction that is rolled back, and a price is looked up by tariff
 * and price class. Both tests get the module by name from a DbController on the Beldadex adapter.
 */
using System.Collections.Generic;
using System.Linq;
using AppChim.Engine.Preisberechnung;
using MeldaVex.DBLoader;
using MHPlattformAdapter;
using QuaneNo.Records;
using Xunit;

namespace SketchChim.Tests.Part006
{
   public class PriceCalculationTests
   {
      /// <summary>
      /// The object as the calculation's caller hands it in: a flat rate of 120 a year.
      /// </summary>
      private class PauschalObjekt : IRecObjektPreis
      {
         /// <summary>
         /// Year 2026, object and customer 100001, and price class and company 1. The flat amount
         /// is 120, with no rebate, object fee or balance.
         /// </summary>
         public short? Jahr => 2026;
         public short Modus => 1;
         public short AbrMonat => 0;
         public short ObjGebMonat => 0;
         public string Objekt => "100001";
         public string Kunde => "100001";
         public short Preisklasse => 1;
         public short Firma => 1;
         public float ObjGeb => 0;
         public float? Pauschalbetrag => 120;
         public float Rabatt => 0;
         public float? Saldo => null;
      }

      [Fact]
      public void FlatRateIsBilledQuarterlyAndTheOrderIsWritten()
      {
         var controller = new DbController(new PlattformAdapterBeldadex(), new Part006Host.HostViewGenerator());
         var preise = (DataPreisberechnung)controller.DataProvider.GetDataModul("DataPreisberechnung");

         // The empty service list leaves only the flat rate to bill.
         preise.Calculate(new PauschalObjekt(), new List<RecordLeistung>(), 3, false);

         // The Netto row's first four amounts must be 30, 0, 0, 30, and 30 is a quarter of the
         // yearly 120.
         Assert.Equal(new[] { 30.0, 0, 0, 30.0 }, preise.Summen.Single(s => s.Bezeichnung == "Netto").Betrag.Take(4));
         var arbeit = Assert.Single(preise.Arbeiten);
         // Brutto 36 is Netto 30 times 1.2.
         Assert.Equal((30.0, 36.0), (preise.Netto, preise.Brutto));
         Assert.Equal("100001", preise.Auftrag[0].Objekt);
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
         {
            // Writing the order gives it an id, and the single work item then carries that id as
            // Auftragid. The count query confirms that exactly one ARBEIT row refers to it.
            Assert.True(preise.SchreibeAuftrag(trans, null, null, "B-1", null, 0));
            Assert.Equal(arbeit.Auftragid, preise.Auftrag[0].Id);
            var count = new MeldaVex.DBConnection.TableDescription("ARBEIT") { SqlSelect = "SELECT COUNT(*) FROM ARBEIT WHERE AUFTRAGID = @Id" };
            count.Parameters.Add(new MeldaVex.DBConnection.SqlParameterData("@Id", System.Data.DbType.Int32, arbeit.Auftragid));
            Assert.Equal(1, System.Convert.ToInt32(trans.ExecuteScalar(count)));
            // Rolled back, so the order and work rows written by this test are not kept.
            trans.Rollback();
         }
      }

      [Fact]
      public void APriceIsTheTariffsNewestInItsPriceClassWithTariffAndAccount()
      {
         var controller = new DbController(new PlattformAdapterBeldadex(), new Part006Host.HostViewGenerator());
         var preise = (DataPreisberechnung)controller.DataProvider.GetDataModul("DataPreisberechnung");
         using (var conn = controller.DbConnection.OpenDataConnection())
         using (var trans = conn.GetDataTransaction())
         {
            // Tariff K01 in price class 1 must give price row 92 with 12.5, the tariff Kehrung
            // Fang and an account with 20 percent tax. Price class 2 has no price, so the lookup
            // gives null.
            var preis = preise.GetPreis(trans, "K01", 1);
            Assert.Equal((92, 12.5), (preis.Id.Value, preis.Hauptbetrag.Value));
            Assert.Equal(("Kehrung Fang", 20f), (preis.Tarif.Name, preis.Kontoname.Ust_proz.Value));
            Assert.Null(preise.GetPreis(trans, "K01", 2));
         }
      }
   }
}
