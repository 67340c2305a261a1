/*
 * Holds one service row whose yearly plan is a 12-character scheme string (Kehrung), one character
 * per month, where 'F' marks a month with no scheduled sweep. The base class reads columns through
 * LoadProperty. AfterLoadedProperties then takes month, year, user symbol string, mobile option
 * bits and settings from external objects, builds the two extra texts and calls
 * CalculateFaelligkeit. CalculateFaelligkeit derives kehren, faelligkeit, kehrmonat and the
 * planned and performed codes. When OnRecordChanged receives a Statusid of 100, 101 or 102, it
 * writes or clears the day in Kehrtag and rewrites the scheme, sometimes moving a month's mark to
 * another month.
 */
using System;
using System.Data;
using System.Text;
using LorleVel;
using WNInterfaces;
using MeldaVex.DBConnection;

namespace QuaneNo.Records
{
  /// <summary>
  /// EntityObject für ein zu kehrendes Objekt basierend auf der View EVW_SAMMELLEISTUNG
  /// </summary>
  public class RecordLeistung : Base.EVwLeistung
  {
    /// <summary>
    /// Date/time of the appointment; stored only when Changed accepts the new value.
    /// </summary>
    private DateTime? datum;
    /// <summary>
    /// When true, AnzStk shows Rauchfang and AnzBezeichnung puts the count in front of the display
    /// name; when false, the reverse.
    /// </summary>
    private bool fangSattStk;
    private bool gemacht;
    private char infosymbol;
    private bool kehrbuchtextVerwenden;
    private char kehrsymbol;
    /// <summary>
    /// Option bits read in AfterLoadedProperties; FindeNaechstesKehrMonat tests bits 1, 2 and 4.
    /// </summary>
    private int mobileOptions;
    /// <summary>
    /// Enables the catch-up sweep in CalculateFaelligkeit; set when the list type is 0 or 9.
    /// </summary>
    private bool nachholkehrung;
    private bool schemaInErsterZeile;
    private int statusid;
    private string tarifkategorie;
    private int? terminid;
    /// <summary>
    /// Passed to the KonvertToUser/KonvertFromUser conversions between stored codes and the
    /// characters the user sees.
    /// </summary>
    private string userKehrstring;
    /// <summary>
    /// Set only for list type 9; when set, CalculateFaelligkeit keeps kehren only for rows whose
    /// tarifkategorie equals it.
    /// </summary>
    private string vorgabeKategorie;
    private EnumZusatzLeistung zusatzOption1;
    private EnumZusatzLeistung zusatzOption2;
    private RecordPartei partei;
    /// <summary>
    /// Month actually being worked. It starts as Monat, but CalculateFaelligkeit may move it to the
    /// next outstanding or a missed month.
    /// </summary>
    private short kehrmonat;
    private short monat;
    private int anzahlVorgeseheneKehrungen;
    private string kehrungVon;
    private string lagekehrtuer;
    private string lageputztuer;
    private bool kehren;
    private char bearbeitungsKz;
    private string zusatz1;
    private string zusatz2;
    private string txt1;
    private double? durchmesser1;
    private double? durchmesser2;
    private short? termintyp;
    /// <summary>
    /// Months from Monat to the worked month: 0 means due now, negative means a missed earlier
    /// month, 12 means not mobile, 20 means nothing left, null means undetermined.
    /// </summary>
    private short? faelligkeit;
    private string naechstesKehrmonat;

    public RecordLeistung() { InitValues(); }

    /// <summary>
    /// monat set here is replaced in AfterLoadedProperties by the external "Monat" value once the
    /// record is loaded.
    /// </summary>
    public RecordLeistung(short monat)
    {
      this.monat = monat;
      InitValues();
    }

    /// <summary>
    /// Kann/darf die Leistung zurückgestellt werden?
    /// </summary>
    public bool KehrungEntfaellt { get; set; }

    /// <summary>
    /// Gibt die Daten der zum Tarif gehörenden Partei wieder. Partei muss in den
    /// Zusatzoptionen des Kehrbuches in der Tabelle MOBILESETTINGS anzeigen.
    /// </summary>
    public RecordPartei Partei
    {
      get { return partei; }
    }

    /// <summary>
    /// Kehrmonat
    /// </summary>
    public short Kehrmonat
    {
      get { return kehrmonat; }
    }

    /// <summary>
    /// Kennzeichen für Zurückstellung der Mobilen-Kehrung wegen Fehlstundungen etc.
    /// G=Abteilung wird nicht vor gelochter Kostenbasis mobil gekehrt
    /// J=Abteilung muss nach Fälligkeitsdatum mobil gekehrt werden
    /// N=Abteilung wird nicht mobil gekehrt (aktuell z.B. wg Fehlstundung)
    /// </summary>
    public char MobilePflicht { get; set; }

    /// <summary>
    /// Kehrkennzeichen (Datenbanksymbol)
    /// </summary>
    public char Kehrsymbol
    {
      get { return kehrsymbol; }
      set
      {
        if (MhFunctions.IsEqual(kehrsymbol, value))
        {
          return;
        }

        if (Changed("Kehrsymbol", value))
        {
          kehrsymbol = value;
        }
      }
    }

    /// <summary>
    /// Überprüfungssymbol oder Sohle etc.
    /// </summary>
    public char Infosymbol
    {
      get { return infosymbol; }
      set
      {
        if (MhFunctions.IsEqual(infosymbol, value))
        {
          return;
        }

        if (Changed("Infosymbol", value))
        {
          infosymbol = value;
        }
      }
    }

    /// <summary>
    /// Monat 1..12
    /// </summary>
    public short Monat
    {
      get { return monat; }
    }

    /// <summary>
    /// Anzahl der im Schema vorgesehenen Kehrungen (automatisch aus Kehrung-Tabelle errechnet)
    /// </summary>
    public int AnzahlVorgeseheneKehrungen
    {
      get { return anzahlVorgeseheneKehrungen; }
    }

    /// <summary>
    /// String mit den 12 zur Verfügung stehenden Kehrzeichen
    /// </summary>
    public string KehrSchema
    {
      get
      {
        // Index of the worked month when the sweep is done, otherwise -1; KonvertToUserStr
        // receives it as the position to treat specially.
        short mon = (short)(Gemacht ? Kehrmonat - 1 : -1);
        // Puts the performed code into the worked month's slot before conversion.
        string x = Kehrung.ChangeChar(DurchfuehrungsKz, Kehrmonat - 1);
        if (!string.IsNullOrEmpty(Kehrinfo))
        {
          x = x.KonvertToUserStr(userKehrstring, mon);
          int p = 0;
          // Non-blank Kehrinfo characters overwrite the converted scheme at the same position,
          // except in months marked 'F'. Example: Kehrung "TF..." with Kehrinfo " X" leaves month
          // 2 unchanged.
          foreach (char cx in Kehrinfo)
          {
            if (cx != ' ' && Kehrung[p] != 'F') x = x.ChangeChar(cx, p);
            p++;
          }
          return x;
        }
        else
          return x.KonvertToUserStr(userKehrstring, mon);
      }
    }

    /// <summary>
    /// WICHTIG: wird über die Zusatzoptionen des Kehrbuches befüllt!
    /// (siehe DB-Tabelle MOBILESETTINGS)
    /// Zusatztext 1 (wird am Lager-Beleg gedruckt zusätzlich zur Bezeichnung)
    /// </summary>
    public string Zusatz1 { get { return zusatz1; } }

    /// <summary>
    /// WICHTIG: wird über die Zusatzoptionen des Kehrbuches befüllt!
    /// (siehe DB-Tabelle MOBILESETTINGS)
    /// Zusatztext 2 (wird am Lager-Beleg gedruckt zusätzlich zur Bezeichnung)
    /// </summary>
    public string Zusatz2 { get { return zusatz2; } }

    /// <summary>
    /// Zur Auswertung der durchgeführten Kehrung (muss gesondert angefordert werden)
    /// </summary>
    public string KehrungGemacht
    {
      get
      {
        if (!Gemacht) return Kehrung;
        // A recognized performed code replaces the month's character; any other code (e.g. 'A'
        // from SwitchNextKz) keeps the planned character.
        char kz = "FTSOVG2H".IndexOf(DurchfuehrungsKz) >= 0 ? DurchfuehrungsKz : Kehrung[Kehrmonat - 1];
        return Kehrung.ChangeChar(kz, Kehrmonat - 1);
      }
    }

    /// <summary>
    /// Name des zu kehrenden Objektes aus dem aktuellen Kehrbuch
    /// </summary>
    public string NameKehrbuch { get; set; }

    /// <summary>
    /// Kehrstelle
    /// </summary>
    public string KehrungVon { get { return kehrungVon; } }

    /// <summary>
    /// Lage der Kehrtür
    /// </summary>
    public string Lagekehrtuer { get { return lagekehrtuer; } }

    /// <summary>
    /// Lage der Putztür
    /// </summary>
    public string Lageputztuer { get { return lageputztuer; } }

    /// <summary>
    /// nicht DB bezogen: wird für den Report 'Kehrungsliste' verwendet
    /// </summary>
    public bool Kehrlistendruck { get; set; }

    /// <summary>
    /// Anzahl bzw. Rauchfangbezeichnung für den Druck auf dem Label
    /// </summary>
    public string AnzStk
    {
      get
      {
        // Example: Stk 3 gives "3x", Stk 1 gives "1".
        if (!fangSattStk)
          return (Stk != 1) ? Stk.ToString() + "x" : "1";
        else
          return Rauchfang;
      }
    }

    /// <summary>
    /// Anzahl bzw. Rauchfangbezeichnung für den Druck auf dem Label
    /// </summary>
    public string AnzBezeichnung
    {
      get
      {
        if (!fangSattStk)
          return Anzeige;
        else
          return (Stk != null && Stk > 1) ? Stk.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "x" + Anzeige : Anzeige;
      }
    }

    /// <summary>
    /// Anzahl zu Kehrungen fürs Jahr
    /// </summary>
    public int AnzahlGesamt
    {
      get
      {
        // Example: "TFFTFFTFFTFF" has 8 'F', so 4 sweeps are planned.
        return 12 - Kehrung.CountChar('F');
      }
    }

    /// <summary>
    /// Anzahl bisher gekehrter Kehrungen im Jahr
    /// </summary>
    public int AnzahlGekehrt
    {
      get
      {
        int cnt = 0;
        // A non-'F' month counts as swept when it is marked 'S' or GetKehrTag returns a day for
        // it.
        for (int i = 0; i < 12; i++)
          if (Kehrung[i] != 'F')
            if (Kehrung[i] == 'S') cnt++;
            else if (GetKehrTag(i + 1) != "") cnt++;
        return cnt;
      }
    }

    /// <summary>
    /// Zur Kehrung vorgesehen?
    /// </summary>
    public bool Kehren
    {
      get { return kehren; }
    }

    /// <summary>
    /// wurde Kehrung für diesen Monat bereits gemacht?
    /// </summary>
    public bool Gemacht
    {
      get { return gemacht; }
      set
      {
        // Marking done turns an empty or 'F' performed code into 'T'. Unmarking resets the
        // performed code to 'F' only when the planned code is empty or 'F', so other performed
        // codes survive.
        gemacht = value;
        if (value && (DurchfuehrungsKz == 0 || DurchfuehrungsKz == 'F')) DurchfuehrungsKz = 'T';
        if (!value && (BearbeitungsKz == 0 || BearbeitungsKz == 'F')) DurchfuehrungsKz = 'F';
        TriggerPropertyChanged("Gemacht", value);
      }
    }

    /// <summary>
    /// Kennzeichen den vorgesehenen Kehrung für diesen Monat
    /// </summary>
    public char BearbeitungsKz
    {
      get { return bearbeitungsKz; }
    }

    /// <summary>
    /// Kehrungskennzeichen (wenn nicht geändert = BearbeitungsKz, andernfalls neuer Wert)
    /// </summary>
    public char DurchfuehrungsKz { get; set; }

    /// <summary>
    /// gibt das Buchstabenkennzeichen der jeweiligen Kehrung wieder. Standardmäßig wird
    /// jede Kehrung gleich dem gedruckten Kennzeichen gekennzeichnet.
    /// </summary>
    public char Kz
    {
      get
      {
        // Not done yields a blank, and the setter ignores input while not done, so a code can only
        // be entered for a month marked done.
        if (!gemacht) return ' ';
        return DurchfuehrungsKz.KonvertToUserChar(userKehrstring);
      }
      set
      {
        if (gemacht) DurchfuehrungsKz = value.KonvertFromUserChar(userKehrstring);
      }
    }

    /// <summary>
    /// Symbol/statusid
    /// </summary>
    public int Statusid
    {
      get { return statusid; }
      set
      {
        // Skips identical values; otherwise the new value is stored only if Changed returns true.
        if (MhFunctions.IsEqual(statusid, value)) return;
        if (Changed("Statusid", value)) statusid = value;
      }
    }

    /// <summary>
    /// Zusatztext1
    /// </summary>
    public string Txt1 { get { return txt1; } }

    /// <summary>
    /// Länge oder Durchmesser 1 (aus EQUIPMENT)
    /// </summary>
    public double? Durchmesser1 { get { return durchmesser1; } }

    /// <summary>
    /// Breite oder Durchmesser 2 (aus EQUIPMENT)
    /// </summary>
    public double? Durchmesser2 { get { return durchmesser2; } }

    /// <summary>
    /// Termin Typ
    /// </summary>
    public short? Termintyp { get { return termintyp; } }

    /// <summary>
    /// Termin-Id
    /// </summary>
    public int? Terminid
    {
      get { return terminid; }
      set
      {
        if (MhFunctions.IsEqual(terminid, value)) return;
        if (Changed("Terminid", value)) terminid = value;
      }
    }

    /// <summary>
    /// Datum/Zeit Anfang
    /// </summary>
    public DateTime? Datum
    {
      get { return datum; }
      set
      {
        if (MhFunctions.IsEqual(datum, value)) return;
        if (Changed("Datum", value)) datum = value;
      }
    }

    /// <summary>
    /// Text Kehrschema (AnzahlGekehrt/AnzahlGesamt)
    /// </summary>
    public string TxtKehrungen
    {
      // Shows "swept/planned", e.g. "2/4", unless settings put the full scheme in the first line.
      get { return (!schemaInErsterZeile) ? AnzahlGekehrt + "/" + AnzahlGesamt : KehrSchema; }
    }

    /// <summary>
    /// Monate bis zur Fälligkeit
    ///   0 = diesen Monat zu kehren
    ///  20 = erledigt
    /// </summary>
    public short? Faelligkeit { get { return faelligkeit; } }

    /// <summary>
    /// Formulardefinitiondatei
    /// </summary>
    public string Formular { get; set; }

    /// <summary>
    /// Druck am Druckgerät gewünscht
    /// </summary>
    public bool FormularBearbeitet { get; set; }

    /// <summary>
    /// Monatsname der nächsten Kehrung
    /// </summary>
    public string NaechstesKehrmonat { get { return naechstesKehrmonat; } }

    public override bool DoBeforePost(IWorkingDataTransaction trans)
    {
      // Empty texts become null before posting, and an empty Kehrungplan is filled from the
      // current scheme.
      if (string.IsNullOrEmpty(Brennstoff)) Brennstoff = null;
      if (string.IsNullOrEmpty(Erschwernis)) Erschwernis = null;
      if (string.IsNullOrEmpty(Kehrungplan)) Kehrungplan = Kehrung;

      return true;
    }

    /// <summary>
    /// Bezeichnung/Kehrbuchname wie benötigt
    /// </summary>
    public string Anzeige
    {
      get { return (kehrbuchtextVerwenden) ? NameKehrbuch : Bezeichnung; }
    }

    public override bool LoadProperty(IDataReader reader, string propName, int index)
    {
      switch (propName)
      {
        case "KBID":
          // The KBID column supplies the record Id.
          Id = reader.GetInt32(index);
          break;
        case "NAMEKEHRBUCH":
          NameKehrbuch = (reader.IsDBNull(index)) ? "" : reader.GetString(index);
          break;
        case "KEHRUNG":
          // The base loads Kehrung first, because the planned count below is computed from it.
          base.LoadProperty(reader, propName, index);
          anzahlVorgeseheneKehrungen = 12 - Kehrung.CountChar('F');
          break;
        case "TERMINTYP":
          termintyp = (reader.IsDBNull(index)) ? (short?)null : reader.GetInt16(index);
          break;
        case "KEHRUNGVON":
          kehrungVon = (reader.IsDBNull(index)) ? "" : reader.GetString(index);
          break;
        case "LAGEKEHRTUER":
          lagekehrtuer = (reader.IsDBNull(index)) ? "" : reader.GetString(index);
          break;
        case "LAGEPUTZTUER":
          lageputztuer = (reader.IsDBNull(index)) ? "" : reader.GetString(index);
          break;
        case "KEHRLISTENDRUCK":
          // Only the exact value "J" counts as true; null or anything else is false.
          Kehrlistendruck = (!reader.IsDBNull(index)) && reader.GetString(index) == "J";
          break;
        case "KATEGORIE":
          tarifkategorie = (reader.IsDBNull(index)) ? null : reader.GetString(index);
          break;
        case "FORMULAR":
          Formular = (reader.IsDBNull(index)) ? null : reader.GetString(index);
          break;
        case "DURCHMESSER1":
          durchmesser1 = (reader.IsDBNull(index)) ? (double?)null : reader.GetDouble(index);
          break;
        case "DURCHMESSER2":
          durchmesser2 = (reader.IsDBNull(index)) ? (double?)null : reader.GetDouble(index);
          break;
        case "MOBILEPFLICHT":
          // Null or an empty string falls back to 'J'; otherwise only the first character is kept.
          if (reader.IsDBNull(index)) MobilePflicht = 'J';
          else
          {
            var s1 = reader.GetString(index);
            MobilePflicht = (s1.Length > 0) ? s1[0] : 'J';
          }

          break;
        default:
          return base.LoadProperty(reader, propName, index);
      }

      return true;
    }

    /// <summary>
    /// Defaults set before loading; MobilePflicht 'J' lets CalculateFaelligkeit treat the row as
    /// due.
    /// </summary>
    private void InitValues()
    {
      Gm = 0f;
      Aktiviert = true;
      Geloescht = false;
      faelligkeit = null;
      KehrungEntfaellt = false;
      MobilePflicht = 'J';
      statusid = 0;
      terminid = null;
      datum = null;
      kehrbuchtextVerwenden = false;
    }

    public void SwitchNextKz()
    {
      // Expected to hold one 'J'/other flag per position of the code list below.
      var allowed = (string)GetExternalObject("VerwendeKehrkennung");
      char current = DurchfuehrungsKz;
      char newKz = ' ';
      // Steps forward from the current code, wrapping at the end, to the next allowed code.
      // Example: current 'T' with 'S' allowed gives 'S'. If the current code is not in the list or
      // no code is allowed, the code is unchanged, but the change event still fires.
      int pos = "FTSOVG2HABC".IndexOf(current);
      if (pos >= 0)
      {
        int n = pos;
        do
        {
          if (++n >= "FTSOVG2HABC".Length) n = 0;
          if (allowed[n] == 'J') newKz = "FTSOVG2HABC"[n];
        } while (n != pos && newKz == ' ');
      }
      if (newKz != ' ') DurchfuehrungsKz = newKz;
      TriggerPropertyChanged("DurchfuehrungsKz", DurchfuehrungsKz);
    }

    protected override void AfterLoadedProperties(IDataReader reader)
    {
      base.AfterLoadedProperties(reader);

      // Casting a missing "MobileOptions" value to int throws, so it must be provided.
      userKehrstring = (string)GetExternalObject("UserKehrstring");
      mobileOptions = (int)GetExternalObject("MobileOptions");

      object _mon = GetExternalObject("Monat");
      // A missing month gives 0, which makes CalculateFaelligkeit set kehren to false.
      monat = _mon != null ? (short)_mon : (short)0;
      kehrmonat = Monat;

      _mon = GetExternalObject("Jahr");

      // Jahr is only taken when the external value is a short.
      if (_mon is short)
        Jahr = (short)_mon;

      if (GetExternalObject("Settings") is IRecordSettings erg)
      {
        // The party is loaded before RefreshZusatztext, because GetZusatz(Partei) reads it. It is
        // loaded only when one of the extra options asks for it.
        if (Parteiid != null)
          if (erg.ZusatzLeistung1 == EnumZusatzLeistung.Partei
            || erg.ZusatzLeistung2 == EnumZusatzLeistung.Partei)
            partei = (RecordPartei)GetExternalObject("Partei", Parteiid);

        zusatzOption1 = erg.ZusatzLeistung1;
        zusatzOption2 = erg.ZusatzLeistung2;

        RefreshZusatztext();

        // With the scheme in the first line, Txt1 stays null.
        txt1 = erg.KehrschemaInErsterZeile ? null : Zusatz1;
        schemaInErsterZeile = erg.KehrschemaInErsterZeile;
        nachholkehrung = erg.Listentyp == 0 || erg.Listentyp == 9;
        kehrbuchtextVerwenden = erg.KehrbuchtextVerwenden;
        fangSattStk = erg.FangStattStk;
        vorgabeKategorie = erg.Listentyp == 9 ? erg.Tarifkategorie : null;
      }

      statusid = 0;

      // Taken from Monat here, but CalculateFaelligkeit replaces it using Kehrmonat.
      if (Monat > 0) bearbeitungsKz = Kehrung[Monat - 1];

      CalculateFaelligkeit();
    }

    /// <summary>
    /// Aktualisiert die beiden ausgewählten Zusatztexte.
    /// </summary>
    private void RefreshZusatztext()
    {
      zusatz1 = GetZusatz(zusatzOption1);
      zusatz2 = GetZusatz(zusatzOption2);
    }

    /// <summary>
    /// Liest die für den Zusatz angeforderte String-Wert aus und gibt ihn wieder.
    /// </summary>
    /// <param name="zusatz">Enum-Bezeichner der Anforderung</param>
    /// <returns>Zusatztext</returns>
    private string GetZusatz(EnumZusatzLeistung zusatz)
    {
      switch (zusatz)
      {
        case EnumZusatzLeistung.TarifNr:
          return Tarif;
        case EnumZusatzLeistung.TarifNrGm:
          return Tarif + "/" + Gm;
        case EnumZusatzLeistung.Rauchfang:
          // Example: Rauchfang "1" and Feuerstaette "K" give "R:1 /F:K"; only Feuerstaette gives
          // "F:K".
          string rfg = null;
          if (Rauchfang != null) rfg = "R:" + Rauchfang;
          if (Feuerstaette != null)
            rfg = (string.IsNullOrEmpty(rfg) ? "F:" + Feuerstaette : rfg + " /F:" + Feuerstaette);
          return rfg;
        case EnumZusatzLeistung.Brennstoff:
          return Brennstoff;
        case EnumZusatzLeistung.Kehrstelle:
          return KehrungVon;
        case EnumZusatzLeistung.Fangquerschnitt:
          if (Durchmesser1 == null) return null;
          // Example: 25 alone gives "ø25"; 20 and 30 give "20x30".
          return (Durchmesser2 == null) ? "ø" + Durchmesser1.ToString() : Durchmesser1 + "x" + Durchmesser2;
        case EnumZusatzLeistung.LetzteKehrung:
          return (Letztekehrung != null) ? Letztekehrung.Value.ToString("dd.MM.yyyy") : "";
        case EnumZusatzLeistung.Partei:
          return ((Partei == null) ? "" : Partei.Titelname + "(" + Partei.StiegeGeschossTuer + ")");
        case EnumZusatzLeistung.Kehrbuchtext:
          return Text;
        case EnumZusatzLeistung.LageKtPt:
          return Lagekehrtuer + "/" + Lageputztuer;
        default:
          return null;
      }
    }

    private char GetBearbeitungsKz(int mon)
    {
      // Months outside 1..12 yield '\0'.
      if (mon > 0 && mon < 13)
      {
        if (Kehrinfo != null && Kehrinfo.Length >= mon)
        {
          // A non-blank Kehrinfo character for the month, converted back from the user form,
          // overrides the scheme character unless the month is 'F'.
          var kz = Kehrinfo[mon - 1].KonvertFromUserChar(userKehrstring);
          return kz != ' ' && Kehrung[mon - 1] != 'F' ? kz : Kehrung[mon - 1];
        }
        else
          return Kehrung[mon - 1];
      }
      else return '\x0';
    }

    private void CalculateFaelligkeit()
    {
      // Requires a valid month and at least one planned sweep; otherwise kehren is false.
      if (Monat > 0 && Monat < 13 && !Kehrung.Equals("FFFFFFFFFFFF"))
      {
        var kz = Kehrung.Substring(Monat - 1, 1);
        var _kehrtag = Kehrtag.GetIndexString(Monat);
        // Due this month when the month is planned and Kehrtag holds no day for it.
        kehren = !kz.Equals("F") && string.IsNullOrEmpty(_kehrtag);

        if (Kehren)
        {
          // 'J' or 'G' makes it due now; any other flag (e.g. 'N') gives 12 and suppresses the
          // sweep.
          if ((MobilePflicht == 'J') | (MobilePflicht == 'G'))
            faelligkeit = 0;
          else
          {
            faelligkeit = 12;
            kehren = false;
          }

          // Marks the current month as the next sweep month.
          naechstesKehrmonat = "!!!";
        }
        else if ((MobilePflicht == 'J') | (MobilePflicht == 'G'))
        {
          // Scans all months for the first outstanding one from the current month on. A missed
          // earlier month leaves a negative value, and a later completed month resets that value
          // to null. Example: Monat 5, month 1 open, month 5 done, month 9 open: -4, then null,
          // then 4 with kehrmonat 9.
          bool ende = true;

          for (short x = 0; x < 12; x++)
          {
            // Once a missed month is pending, months from the current one on are not scanned.
            if (Faelligkeit < 0 && x >= Monat) break;

            char wert = Kehrung[x];

            if (!wert.Equals('F'))
            {
              bool bl1 = !string.IsNullOrEmpty(Kehrtag.GetIndexString(x + 1));

              if (wert.Equals('S') | bl1)
              {
                if (Faelligkeit < 0) faelligkeit = null;
              }
              else
              {
                kehrmonat = (short)(x + 1);
                faelligkeit = (short)(x - Monat + 1);
                // The year 2000 only serves to build a date for the culture's short month name.
                DateTime mon = new DateTime(2000, x + 1, 1);
                naechstesKehrmonat = string.Format("{0:MMM}", mon);
                ende = false;
                if (Faelligkeit >= 0)
                  break;
              }
            }
          }

          // No outstanding month found, so the row counts as done (20).
          if (ende) faelligkeit = 20;

          // Catch-up: with a missed month, no day recorded this month and no sweep within the last
          // 21 days, the missed month becomes the worked month. Example: Monat 5 and -4 give
          // kehrmonat 1.
          if (nachholkehrung)
            if ((Faelligkeit < 0)
              && string.IsNullOrEmpty(_kehrtag)
              && (!((Letztekehrung != null)
              && (Letztekehrung >= DateTime.Now.AddDays(-21)))))
            {
              kehren = true;
              kehrmonat = (short)(Monat + Faelligkeit);
            }
        }
      }
      else
        kehren = false;

      // For list type 9, rows of another tariff category are not swept.
      if (Kehren)
        if (!string.IsNullOrEmpty(vorgabeKategorie))
          kehren = vorgabeKategorie.Equals(tarifkategorie);

      // Sweeping rows start marked done, and both codes are taken from the worked month, which may
      // differ from Monat.
      gemacht = Kehren;
      bearbeitungsKz = GetBearbeitungsKz(Kehrmonat);
      DurchfuehrungsKz = BearbeitungsKz;
    }

    protected override string SetPropValue(string propName, string oldValue, string newValue, bool changeState)
    {
      switch (propName)
      {
        case "Kehrinfo":
          // An unchanged value is kept as is; an accepted value is trimmed at the end, and empty
          // becomes null.
          if (MhFunctions.IsEqual(oldValue, newValue)) return oldValue;
          if (Changed(propName, newValue, changeState))
          {
            if (!string.IsNullOrEmpty(newValue)) return newValue.TrimEnd();
            return null;
          }
          return oldValue;
        default:
          return base.SetPropValue(propName, oldValue, newValue, changeState);
      }
    }

    protected override bool OnRecordChanged(string propName, object propValue)
    {
      // Fills a missing month lazily from the external "Monat" value.
      if (Monat == 0)
      {
        object _mon = GetExternalObject("Monat");
        if (_mon != null)
        {
          monat = (short)_mon;
          kehrmonat = Monat;
        }
      }

      // Extra texts are rebuilt on every change, before the month check, so they reflect any
      // property.
      RefreshZusatztext();

      // Scheme updates need a worked month in 1..12.
      if (Kehrmonat <= 0 || Kehrmonat >= 13)
        return true;

      // MOBILENEU_MOBILEENTWURF_ERLEDIGT bzw. ...._NICHTERLEDIGT (siehe Handy-Projekt)
      if (propName.Equals("Statusid"))
      {
        if (((int)propValue) == 101 || ((int)propValue) == 102)
        {
          // The current day and month as "ddMM" are written into the worked month's slot of
          // Kehrtag.
          string dat = string.Format("{0:ddMM}", DateTime.Now);
          Kehrtag = Kehrtag.SetIndexString(dat, Kehrmonat);

          char kehrung;
          int Monat2;

          // Status 102 stores 'V'; a done 'T' becomes 'S'.
          if (((int)propValue) == 102)
            kehrung = 'V';
          else if (gemacht && DurchfuehrungsKz == 'T')
          {
            kehrung = 'S';
            //wenn in einem Monat 'mit T erledigt' wurde muss in diesem(!) Monat eine 2 (oder 'T'?) eingetragen werden...
            if (BearbeitungsKz == '2')
            {
              // Looks for the first 'T' after the worked month; IndexOf starts at index Kehrmonat,
              // which is the following month.
              var pos = Kehrung.IndexOf('T', Kehrmonat);
              if (pos > 0)
                Kehrung = Kehrung.ChangeChar(BearbeitungsKz, pos);
            }
          }
          else if ("FTSOVG2H".IndexOf(DurchfuehrungsKz) >= 0)
          {
            Infosymbol = ' ';
            kehrung = DurchfuehrungsKz;
          }
          else
          {
            // Other codes are stored as 'T' with the code kept as the info symbol. Kehrinfo is
            // padded with 12 blanks so the month position exists.
            kehrung = 'T';
            Infosymbol = DurchfuehrungsKz.KonvertToUserChar(userKehrstring);
            Kehrinfo = (Kehrinfo + "            ").ChangeChar(Infosymbol, Monat - 1);
          }

          // Returns a 1-based month, or 0 when no other month applies.
          Monat2 = FindeNaechstesKehrMonat(Monat, true);

          // With no other month the code lands in the current month; with the worked month it
          // lands there. Otherwise, if the current month was unplanned, the sweep moves here and
          // the other month becomes 'F'.
          if (Monat2 == 0)
            Kehrung = Kehrung.ChangeChar(kehrung, Monat - 1);
          else if (Monat2 == Kehrmonat)
            Kehrung = Kehrung.ChangeChar(kehrung, Kehrmonat - 1);
          else if (Kehrung[Monat - 1] == 'F')
          {
            Kehrung = Kehrung.ChangeChar(kehrung, Monat - 1);
            Kehrung = Kehrung.ChangeChar('F', Monat2 - 1);
          }

          Kehrsymbol = kehrung;

          if (((int)propValue) == 101)  //MOBILENEU_MOBILEENTWURF_ERLEDIGT
            Letztekehrung = DateTime.Now;
        }
        else if ((int)propValue == 100) //MOBILENEU_MOBILEENTWURF = 100
        {
          // Reverting to draft clears the day and turns a completed 'S' back to 'T'.
          Kehrtag = Kehrtag.SetIndexString("", Kehrmonat);

          if (Kehrung[Kehrmonat - 1] == 'S')
            Kehrung = Kehrung.ChangeChar('T', Kehrmonat - 1);

          if (Kehrung[Monat - 1] != 'F')
          {
            // Here the result is a 0-based index, used directly with ChangeChar; 0 cannot be a
            // real hit because the search starts after mon.
            int Monat2 = FindeNaechstesKehrMonat(Monat, false);

            if (Monat2 > 0)
              Kehrung = Kehrung.ChangeChar(Kehrung[Monat - 1], Monat2).ChangeChar('F', Monat - 1);
          }
        }
      }
      return true;
    }

    private int FindeNaechstesKehrMonat(int mon, bool erledigt)
    {
      if (erledigt)
      {
        int neumon;

        // Undetermined due gives 0.
        if (Faelligkeit == null)
          return 0;
        // Bit 1 moves a later due month to mon + faelligkeit (e.g. 5 + 4 = 9), and bit 2 does the
        // same for a missed month. Otherwise the worked month is used; results outside 1..12 give
        // 0.
        if ((Faelligkeit > 0) && ((mobileOptions & 1) == 1))
        {
          int x = mon;
          neumon = (int)(x + (Faelligkeit));
        }
        else if ((Faelligkeit < 0) && ((mobileOptions & 2) == 2))
        {
          int x = mon;
          neumon = (int)(x + (Faelligkeit));
        }
        else
          neumon = Kehrmonat;

        if (neumon <= 0 || neumon >= 13)
          return 0;
        else
          return neumon;
      }
      else
        if ((mobileOptions & 4) == 4)
      {
        // Only with option bit 4: searches the external month list for the first 'T', '2', 'G' or
        // 'O' after mon, then only further 'T' entries, until it finds a month that is 'F' in this
        // scheme.
        string monate = GetExternalObject("Kehrmonate").ToString();

        var monthIndex = mon - 1;

        monthIndex = monate.IndexOfAny("T2GO".ToCharArray(), monthIndex + 1);

        while (monthIndex >= 0)
        {
          if (Kehrung[monthIndex] != 'F')
            monthIndex = monate.IndexOf("T", monthIndex + 1, StringComparison.Ordinal);
          else
            return monthIndex;
        }

        return 0;
      }
      else
        return 0;
    }

    public void ChangeKehrString(string neuerKehrstring)
    {
      // Empty input is ignored; otherwise the worked month is reset to Monat and due state is
      // recomputed from the new scheme.
      if (string.IsNullOrEmpty(neuerKehrstring)) return;
      Kehrung = neuerKehrstring;
      kehrmonat = Monat;
      CalculateFaelligkeit();
    }

    public string SetKehrung(int anzahl)
    {
      if (anzahl == 1)
      {
        // Only returns the scheme without assigning it. Example: Monat 3 gives "FFTFFFFFFFFF"; any
        // count other than 1 gives all 'F'.
        string retstr = "FFFFFFFFFFFF".ChangeChar('T', Monat - 1);
        kehren = true;
        return retstr;
      }
      else
        return "FFFFFFFFFFFF";
    }

    public override string GetChangeInfo()
    {
      // For updated rows, a skipped sweep is reported before a Kehrinfo change, which is reported
      // before a general change.
      if (UpdateState == RecordBase.UpdateStates.Updated)
      {
        if (KehrungEntfaellt) return "Vorgesehene Kehrung nicht durchgeführt: " + Tarif + "  " + Bezeichnung;
        if (ChangedRecords.Contains("Kehrinfo")) return "Kehrkennzeichen (Überprüfung, Sohle, etc.) verändert: " + Tarif + "  " + Bezeichnung;
        return "Leistung geändert: " + Tarif + "  " + Bezeichnung;
      }

      return base.GetChangeInfo();
    }
  }
}
