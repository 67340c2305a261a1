/*
 * Declares the DbProperty-marked fields of DiPartei, a plain data item built on DiId with no logic
 * of its own.
 */
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
  public class DiPartei : DiId
  {
    [DbProperty]
    public string Objekt { get; set; }

    [DbProperty]
    public string Wgsnr { get; set; }

    [DbProperty]
    public int? Person { get; set; }

    [DbProperty]
    public string Kunde { get; set; }

    [DbProperty]
    public string Stiege { get; set; }

    [DbProperty]
    public string Geschoss { get; set; }

    /// <summary>
    /// The only field whose attribute sets ReadOnly.
    /// </summary>
    [DbProperty(ReadOnly = true)]
    public string Sortwgsnr { get; set; }

    [DbProperty]
    public string Outlookid { get; set; }

    [DbProperty]
    public short? Lfdnr { get; set; }

    /// <summary>
    /// Non-nullable bool with an explicit dbtBoolean type, as is Parteinameaufrechnung below. The
    /// other fields use the attribute without a type argument.
    /// </summary>
    [DbProperty(DataBaseTypes.dbtBoolean)]
    public bool Kehrkarte { get; set; }

    [DbProperty]
    public int? Lastchangeid { get; set; }

    [DbProperty]
    public string Objekttyp { get; set; }

    [DbProperty]
    public string Freitext { get; set; }

    [DbProperty]
    public int? Gwz1 { get; set; }

    [DbProperty]
    public int? Gwz2 { get; set; }

    [DbProperty]
    public int? Gwz3 { get; set; }

    [DbProperty(DataBaseTypes.dbtBoolean)]
    public bool Parteinameaufrechnung { get; set; }

  } //  DiPartei
}
