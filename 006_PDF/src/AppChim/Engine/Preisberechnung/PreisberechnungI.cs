/*
 * Declares a seven-case enum and two interfaces; IPreisberechnung extends IPreise, so any
 * implementer also exposes RecordArbeit and RecAuftrag record lists and Netto and Brutto totals
 * beside its methods to calculate, write an order in an IDataTransaction, create a RecAuftrag for
 * a month range and fetch a tariff price.
 */
using System.Collections.Generic;
using LorleVel;
using QuaneNo.Records;
using MeldaVex.DBConnection;

namespace AppChim.Engine.Preisberechnung
{
   public enum Kehrart
   {
      Nix,
      Kehren,
      Sonderarbeit,
      KehrenUndSonderarbeit,
      Objektgebuehr,
      Gratis,
      Verweigerung
   }

   public interface IPreisberechnung : IPreise
   {
      void Calculate(IRecObjektPreis objekt, IList<RecordLeistung> leistungen, short monat, bool barzahlung);

      bool SchreibeAuftrag(IDataTransaction trans, int? terminId, int? erledigtId, string belegNr, double? barBetrag, double rabatt);

      RecAuftrag CreateNewAuftrag(IRecObjektPreis objekt, short vonMonat, short bisMonat);

      RecordTarifPreis GetPreis(IDataTransaction trans, string tarifNr, int preisklasse);
   }

   public interface IPreise
   {
      RecordList<RecordArbeit> Arbeiten { get; }

      RecordList<RecAuftrag> Auftrag { get; }

      double Netto { get; }

      double Brutto { get; }
   }
}
