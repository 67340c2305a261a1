/*
 * Bills one object on an invoice. It keeps the VWOBJEKT sub-record handed over during
 * registration. On first access it loads the matching service lines for this invoice and object,
 * and links each line back to this record. The address members from IRecAnschrift return null.
 */
using System;
using LorleVel;
using QuaneNo.Base;
using MeldaVex.DBConnection;

namespace QuaneNo.Records.Rechnung.EntityEnhanced {
  [Records.TableDescr("OBJEKTABRECHNUNG")]
  public class RecordObjektabrechnung : EObjektabrechnung, IRecAnschrift {
    private RecordList<RecordLeistungsabrechnung> leistungsabrechnung;
    private EVwObjekt vwObjekt;

    public EVwObjekt VwObjekt => vwObjekt;
    /// <summary>
    /// Loaded once and cached. Later reads return the same list without querying again.
    /// </summary>
    public RecordList<RecordLeistungsabrechnung> Leistungsabrechnung => leistungsabrechnung ?? (leistungsabrechnung = LoadLeistungsabrechnung());

    protected override void RegisterSubRecord(string name, IRecBase subRec)
    {
      base.RegisterSubRecord(name, subRec);
      if(subRec is EVwObjekt && name.Equals("VWOBJEKT")) {
        vwObjekt = (EVwObjekt) subRec;
      }
    }

    #region Transaktion

    private RecordList<RecordLeistungsabrechnung> LoadLeistungsabrechnung() {
      // A deleted record gets an empty list and no database query.
      if (UpdateState == UpdateStates.Deleted) {
        return new RecordList<RecordLeistungsabrechnung>();
      }

      TableDescription tableDescription = Table.GetDetailTable("LEISTUNGSABRECHNUNG");
      RecordList<RecordLeistungsabrechnung> list = new RecordList<RecordLeistungsabrechnung>(RecordList.DbConn, tableDescription);
      // Passes the before-load event on to the owning record list, if there is one.
      list.OnBeforeLoad += (sender, args) => RecordList?.DoBeforeLoad(args.RecList, args.Transaction);
      // Without a detail table the list stays empty and unloaded.
      if (tableDescription == null) return list;

      tableDescription.GetParameterByName("@Rechnung").Value = Rechnung;
      tableDescription.GetParameterByName("@Objekt").Value = Objekt;
      list.Load();
      // Sets this record as owner on every loaded line.
      foreach (RecordLeistungsabrechnung rec in list)
        rec.OwnerRecord = this;
      return list;
    }
    #endregion Transaktion

    #region IRecAnschrift
    public string Bezirk => null;
    public string Tel1 => null;
    public string Email => null;
    #endregion IRecAnschrift
  }
}
