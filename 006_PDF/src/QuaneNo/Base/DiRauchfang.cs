using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
  /// <summary>
  /// DataItem (DTO) für die Verwendung von ASE.RAUCHFANG
  /// </summary>
  public class DiRauchfang : DiId
  {
    /// <summary>
    /// Each property marked DbProperty stands for one column of ASE.RAUCHFANG. The text and
    /// nullable numeric properties give no explicit database type.
    /// </summary>
    [DbProperty]
    public string Objekt { get; set; }

    /// <summary>
    /// Bezeichnung des Rauchfanges
    /// </summary>
    [DbProperty]
    public string Bezeichnung { get; set; }

    /// <summary>
    /// Typ + Grösse
    /// </summary>
    [DbProperty]
    public string Typbezeichnung { get; set; }

    /// <summary>
    /// Innendurchmesser oder Seitenlänge in cm
    /// </summary>
    [DbProperty]
    public float? Durchmesser1 { get; set; }

    /// <summary>
    /// falls rechteckig0 2. Seitenlänge in cm
    /// </summary>
    [DbProperty]
    public float? Durchmesser2 { get; set; }

    /// <summary>
    /// Länge des Schornstein- oder Lüftungsschachtes in Meter oder Etagenhöhe bei einer Mehrfachbelegung.
    /// </summary>
    [DbProperty]
    public float? Fanghoehe { get; set; }

    /// <summary>
    /// Lüftungsschacht, Schornstein, Ofenkachel,
    /// </summary>
    [DbProperty]
    public string Fangart { get; set; }

    /// <summary>
    /// Jährliche Abnahmegebühr bzw. Wärmeschutzgebühr
    /// </summary>
    [DbProperty]
    public short? Waermeschutz { get; set; }

    /// <summary>
    /// The flags are plain bool, not bool?, and name dbtBoolean explicitly. A new item starts with
    /// false, and unlike the nullable numbers there is no separate unset state.
    /// </summary>
    [DbProperty(DataBaseTypes.dbtBoolean)]
    public bool Befeuerung { get; set; }

    [DbProperty(DataBaseTypes.dbtBoolean)]
    public bool Kehrtuer { get; set; }

    [DbProperty(DataBaseTypes.dbtBoolean)]
    public bool Putztuer { get; set; }

    [DbProperty(DataBaseTypes.dbtBoolean)]
    public bool Zugang { get; set; }

    [DbProperty]
    public string Notiz { get; set; }

    /// <summary>
    /// Rotwand gegen Straße/Hof
    /// </summary>
    [DbProperty]
    public string Lage { get; set; }

    /// <summary>
    /// Lüfter, Fensterlüfter, Nichtdurchgriffsicher,
    /// </summary>
    [DbProperty]
    public string Fangart_druck { get; set; }

    /// <summary>
    /// Kaltluftkanal, Sonnenfrischluftanlage, Wärmeaustauscher,
    /// </summary>
    [DbProperty]
    public string Nebenluft { get; set; }

    /// <summary>
    /// Lösemittel-, Lacker-, Gasbetrieb,
    /// </summary>
    [DbProperty]
    public string Explosion { get; set; }

    /// <summary>
    /// Schamottestein, Lochstein, Ton
    /// </summary>
    [DbProperty]
    public string Baustoff { get; set; }

    /// <summary>
    /// Siphon, a.Partei, Dachrinne,
    /// </summary>
    [DbProperty]
    public string Kondensatablauf { get; set; }

    /// <summary>
    /// Keramikkopf, Formstein, frei mauern
    /// </summary>
    [DbProperty]
    public string Kopfausbildung { get; set; }

    /// <summary>
    /// Zugklappe, Drehflügel, Drehklappe,
    /// </summary>
    [DbProperty]
    public string Klappeimfang { get; set; }

    /// <summary>
    /// im Fang, über Dach, a.Partei, an Brandmauer,
    /// </summary>
    [DbProperty]
    public string Lageputztuer { get; set; }

    /// <summary>
    /// im Fang, Dachkehltür, a.Partei, in Etage, an Brandmauer, Kehrungsgang,
    /// </summary>
    [DbProperty]
    public string Lagekehrtuer { get; set; }

    /// <summary>
    /// Nebenraum, Abstellkammer,Kelleraussentuer, Garagenaussentuer,
    /// </summary>
    [DbProperty]
    public string Kehrungvon { get; set; }

    /// <summary>
    /// Offen im Schrank od. Zimmer, durch Mauer, Durch Bodenplatte, ....
    /// </summary>
    [DbProperty]
    public string Anschluss { get; set; }

    /// <summary>
    /// Anzahl der Heizanlagen
    /// </summary>
    [DbProperty]
    public short? Anzahl { get; set; }

    /// <summary>
    /// Länge des Schornsteines vom Sockel bis zum Kopf. - bei gemeinsam Gelegung
    /// </summary>
    [DbProperty]
    public float? Wirkfanghoehe { get; set; }

    /// <summary>
    /// Freifeld für beliebige weitere Angaben
    /// </summary>
    [DbProperty]
    public string Frei1 { get; set; }

    [DbProperty]
    public string Frei2 { get; set; }

    [DbProperty]
    public string Frei3 { get; set; }

    [DbProperty]
    public string Frei4 { get; set; }

    [DbProperty]
    public string Frei5 { get; set; }

    [DbProperty]
    public string Frei6 { get; set; }

    [DbProperty]
    public string Frei7 { get; set; }

    [DbProperty]
    public string Frei8 { get; set; }

    [DbProperty]
    public string Frei9 { get; set; }

    /// <summary>
    /// =0 oder Null nicht berücksichtigen bei den Berichten
    /// </summary>
    [DbProperty]
    public short? Gruppe { get; set; }

    /// <summary>
    ///  Bsp Martin, Zwin, RM
    /// </summary>
    [DbProperty]
    public string Fangsystem { get; set; }
    /// <summary>
    ///  Wird aktuell mit diverse Einträgen gefüllt
    /// </summary>
    [DbProperty(ReadOnly = true)]
    public string Sortfang { get; set; }
    /// <summary>
    /// Flag and text are separate columns, and nothing here ties Cezeichenvorh to Cezeichen, so
    /// setting one leaves the other unchanged.
    /// </summary>
    [DbProperty(DataBaseTypes.dbtBoolean)]
    public bool Cezeichenvorh { get; set; }
    [DbProperty]
    public string Cezeichen { get; set; }
    [DbProperty]
    public string Anrgeschosse { get; set; }
    /// <summary>
    /// Nullable, so a value that was never recorded stays null and is not the same as 0.
    /// </summary>
    [DbProperty]
    public float? Leckratesoll { get; set; }
    [DbProperty]
    public float? Leckrateist { get; set; }
    /// <summary>
    /// As with Cezeichenvorh, the flag and Uazeichen are independent columns that do not update
    /// each other.
    /// </summary>
    [DbProperty(DataBaseTypes.dbtBoolean)]
    public bool Uazeichenvorh { get; set; }
    [DbProperty]
    public string Uazeichen { get; set; }
  [DbProperty]
    public int? Lastchangeid { get; set; }
    [DbProperty]
    public string Stringfeld { get; set; }
    [DbProperty]
    public short? Ftyp { get; set; }
    /// <summary>
    /// vom Schornstein in Meter
    /// </summary>
    [DbProperty]
    public float? Laenge { get; set; }
    [DbProperty]
    public float? Hoehekalt { get; set; }
    [DbProperty]
    public float? Hoehedach { get; set; }
    [DbProperty]
    public float? Ringspalt { get; set; }
    /// <summary>
    /// freie Eingabe von rote Wand gegen Hof
    /// </summary>
    [DbProperty]
    public string B01 { get; set; }
    /// <summary>
    /// B01 to B15 are fifteen separate text columns with no list behind them, so each one is read
    /// and written by its own name.
    /// </summary>
    [DbProperty]
    public string B02 { get; set; }
    [DbProperty]
    public string B03 { get; set; }
    [DbProperty]
    public string B04 { get; set; }
    [DbProperty]
    public string B05 { get; set; }
    [DbProperty]
    public string B06 { get; set; }
    [DbProperty]
    public string B07 { get; set; }
    [DbProperty]
    public string B08 { get; set; }
    [DbProperty]
    public string B09 { get; set; }
    [DbProperty]
    public string B10 { get; set; }
    [DbProperty]
    public string B11 { get; set; }
    [DbProperty]
    public string B12 { get; set; }
    [DbProperty]
    public string B13 { get; set; }
    [DbProperty]
    public string B14 { get; set; }
    [DbProperty]
    public string B15 { get; set; }
    /// <summary>
    /// Z01 to Z15 are fifteen separate nullable float columns; null stays distinct from 0 in each
    /// of them.
    /// </summary>
    [DbProperty]
    public float? Z01 { get; set; }
    [DbProperty]
    public float? Z02 { get; set; }
    [DbProperty]
    public float? Z03 { get; set; }
    [DbProperty]
    public float? Z04 { get; set; }
    [DbProperty]
    public float? Z05 { get; set; }
    [DbProperty]
    public float? Z06 { get; set; }
    [DbProperty]
    public float? Z07 { get; set; }
    [DbProperty]
    public float? Z08 { get; set; }
    [DbProperty]
    public float? Z09 { get; set; }
    [DbProperty]
    public float? Z10 { get; set; }
    [DbProperty]
    public float? Z11 { get; set; }
    [DbProperty]
    public float? Z12 { get; set; }
    [DbProperty]
    public float? Z13 { get; set; }
    [DbProperty]
    public float? Z14 { get; set; }
    [DbProperty]
    public float? Z15 { get; set; }
    /// <summary>
    /// Frei10 to Frei15 continue Frei1 to Frei9 declared further up, so the numbered free fields
    /// are split across two places in this class.
    /// </summary>
    [DbProperty]
    public string Frei10 { get; set; }
    [DbProperty]
    public string Frei11 { get; set; }
    [DbProperty]
    public string Frei12 { get; set; }
    [DbProperty]
    public string Frei13 { get; set; }
    [DbProperty]
    public string Frei14 { get; set; }
    [DbProperty]
    public string Frei15 { get; set; }
    [DbProperty]
    public string Bez1 { get; set; }
    [DbProperty]
    public string Bez2 { get; set; }
    [DbProperty]
    public string Bez3 { get; set; }
    /// <summary>
    /// A short holds -32768 to 32767, so any four-digit year such as 1998 fits.
    /// </summary>
    [DbProperty]
    public short? Baujahr { get; set; }
    [DbProperty]
    public string Fabrikat { get; set; }
    [DbProperty]
    public string Fangtype { get; set; }
    [DbProperty]
    public string Temperaturklasse { get; set; }
    [DbProperty]
    public string Russbrandklasse { get; set; }
    [DbProperty]
    public string Kondensatklasse { get; set; }
    /// <summary>
    /// Übernahmewert aus dem Anlagenpass 412
    /// </summary>
    [DbProperty]
    public string Chkrussbrand { get; set; }
    [DbProperty]
    public string Chkfeuchte { get; set; }
    [DbProperty]
    public string Chkluft { get; set; }
    [DbProperty]
    public string Chkrueckstrom { get; set; }
    [DbProperty]
    public string Chkpruefoeffnung { get; set; }
    /// <summary>
    /// The id fields are nullable, so an item can exist with none of them set, and 0 is a value
    /// distinct from null here.
    /// </summary>
    [DbProperty]
    public int? Kesaherstellerid { get; set; }
    [DbProperty]
    public int? Kesatypid { get; set; }
    [DbProperty]
    public int? Herstellerid { get; set; }
    [DbProperty]
    public int? Parteiid { get; set; }
    [DbProperty]
    public int? Stockwerkid { get; set; }
    [DbProperty]
    public int? Rauchfanggruppeid { get; set; }
    /// <summary>
    /// Plain bool like the other flags, so a new item starts with false.
    /// </summary>
    [DbProperty(DataBaseTypes.dbtBoolean)]
    public bool Aussen { get; set; }
  }
}
