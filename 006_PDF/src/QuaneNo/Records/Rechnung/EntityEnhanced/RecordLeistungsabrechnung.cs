/*
 * Extends a billing line with extra database columns and derives its money figures from them on
 * every read. LoadProperty fills the added fields by column name and passes any other column to
 * the base class. Netto rounds Summe, Brutto adds Ust_proz, and the unit price splits Netto over
 * the quantity. The Ohne-Zuschlag variants take the Zuschlag percentage back out, and the Betrag
 * members are the differences between these values.
 */
using System;
using LorleVel;
using QuaneNo.Base;
using MeldaVex.DBConnection;
using System.Data;

namespace QuaneNo.Records.Rechnung.EntityEnhanced {
  public class RecordLeistungsabrechnung : ELeistungsabrechnung {

    private double? summe;
    private float? ust_proz;
    private float? zusatz_proz;
    private string taxcode;
    private string rctyp;
    private string stgrundlage;
    private short? verrechnungsart;

    public double? Summe => summe;
    public float? Ust_proz => ust_proz;
    public float? Zusatz_proz => zusatz_proz;
    public string Taxcode => taxcode;
    public string Rctyp => rctyp;
    public string Stgrundlage => stgrundlage;
    public short? Verrechnungsart => verrechnungsart;

    #region Abfrageprozeduren

    /// <summary>
    /// Convert.ToDecimal on a null Summe yields 0, so a line without a sum shows 0.00 rather than
    /// failing.
    /// </summary>
    public decimal Netto => Math.Round(Convert.ToDecimal(Summe), 2);

    /// <summary>
    /// A null Ust_proz counts as 0 percent, so Brutto equals Netto. For example, Summe 100
    /// with Ust_proz 20 gives 120.00.
    /// </summary>
    public decimal Brutto => Math.Round(Convert.ToDecimal(Summe * (1 + (Ust_proz ?? 0f) / 100d)), 2);

    public decimal Ust => Brutto - Netto;
    /// <summary>
    /// When Anzahl is 0 only Stk counts. For example, Anzahl 2 and Stk 3 give 6.
    /// </summary>
    public decimal Stueck => Convert.ToDecimal(Anzahl != 0f ? Anzahl * Stk : Stk);

    /// <summary>
    /// A zero quantity returns Netto as the unit price instead of dividing by zero. For example,
    /// Netto 120 and Stueck 6 give 20.0000.
    /// </summary>
    public decimal Einzelpreis => Math.Round(Stueck != 0.0M ? Netto / Stueck : Netto, 4);

    /// <summary>
    /// Divides by (1 + Zuschlag/100) to remove the surcharge. Zuschlag -100 is skipped because the
    /// divisor would be 0. For example, Einzelpreis 22 with Zuschlag 10 gives 20.0000.
    /// </summary>
    public decimal EinzelpreisOhneZuschlag => Math.Round(Zuschlag != null && Zuschlag != -100 ? Einzelpreis / (decimal) (1d + Zuschlag.Value / 100d) : Einzelpreis, 4);

    public decimal EinzelpreisZuschlagBetrag => Math.Round(Einzelpreis - EinzelpreisOhneZuschlag, 4);

    /// <summary>
    /// The same reversal applied to the total, rounded to cents. ZuschlagBetrag is the gap between
    /// the two.
    /// </summary>
    public decimal NettoOhneZuschlag => Math.Round(Zuschlag != null && Zuschlag != -100 ? Netto / (decimal) (1d + Zuschlag.Value / 100d) : Netto, 2);

    public decimal ZuschlagBetrag => Netto - NettoOhneZuschlag;

    #endregion Abfrageprozeduren

    #region Laden

    /// <summary>
    /// Each recognised column sets its field, with DBNull turned into null, and returns true.
    /// </summary>
    public override bool LoadProperty(IDataReader reader, string propName, int index) {
      switch(propName) {
        case "SUMME":
          summe = Convert.IsDBNull(reader.GetValue(index)) ? (double?) null : reader.GetDouble(index);
          return true;
        case "TAXCODE":
          taxcode = Convert.IsDBNull(reader.GetValue(index)) ? null : reader.GetString(index);
          return true;
        case "RCTYP":
          rctyp = Convert.IsDBNull(reader.GetValue(index)) ? null : reader.GetString(index);
          return true;
        case "STGRUNDLAGE":
          stgrundlage = Convert.IsDBNull(reader.GetValue(index)) ? null : reader.GetString(index);
          return true;
        case "UST_PROZ":
          ust_proz = Convert.IsDBNull(reader.GetValue(index)) ? (float?) null : reader.GetFloat(index);
          return true;
        case "ZUSATZPROZ":
          zusatz_proz = Convert.IsDBNull(reader.GetValue(index)) ? (float?) null : reader.GetFloat(index);
          return true;
        case "VERRECHNUNGSART":
          verrechnungsart = Convert.IsDBNull(reader.GetValue(index)) ? (short?) null : reader.GetInt16(index);
          return true;
        default:
          return base.LoadProperty(reader, propName, index);
      }
    }
    #endregion Laden
  }
}
