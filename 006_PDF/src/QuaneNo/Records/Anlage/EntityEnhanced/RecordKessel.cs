/*
 * RecordKessel loads its related data lazily, on first access: measurements, Installateur and
 * Aenderung address-book entries, the Eigentuemer person, the emission limit handler and the fuel
 * coefficients. The object, resident, user, party, municipality and task sub-records are attached
 * by name in RegisterSubRecord. Each loader builds a RecordList over a named detail table, binds
 * its parameters, loads it and sets this record as each entry's owner. Last and next check dates
 * and the interval are kept in the Aufgaben record when one is attached, and in the record's own
 * fields otherwise. Loaded measurements are posted in DoAfterPost.
 */
using System;
using System.Data;
using System.Linq;
using QuaneNo.Base;
using QuaneNo.Records.Anlage.CalcHandler;
using MeldaVex.DBConnection;


namespace QuaneNo.Records.Anlage.EntityEnhanced
{
    public class RecordKessel : RecordFeuer, IKessel
    {
        public EObjekt Objektdaten { get; private set; }
        public EPersonendaten Bewohner { get; private set; }
        public EPersonendaten Benutzer { get; set; }
        public EPartei Partei { get; private set; }
        public EGemeinde Gemeinde { get; private set; }
        public EAufgaben Aufgaben { get; set; }
        public EAufgaben HaInspektion { get; set; }
        /// <summary>
        /// Joins street and house number with a space and trims the result, so a missing Bewohner
        /// gives an empty string. For example, Strasse "Hauptgasse" with Hausnr 3 gives "Hauptgasse
        /// 3".
        /// </summary>
        public string Adresse => (Bewohner?.Strasse + " " + Bewohner?.Hausnr).Trim();
        public bool GisCheckOk { get; set; }
        /// <summary>
        /// Benutzer wins whenever it is set; the result is null only when neither is registered.
        /// </summary>
        public EPersonendaten Verfueger => Benutzer ?? Bewohner;

        private EmissionGrenzHandler grenzValue;
        private BrennstoffKoeffizienten koeffizienten;

        /// <summary>
        /// Null until Messungen is first read; DoAfterPost treats null as nothing loaded.
        /// </summary>
        private RecordList<RecordMessung> messungen;
        public RecordList<RecordMessung> Messungen => messungen ?? (messungen = LoadMessungen());

        private EVwAdrbuch installateur;

        public EVwAdrbuch Installateur
        {
            // Without Installationsfirma the result is null and nothing is cached, so a later id
            // still triggers the query. An empty lookup caches a blank EVwAdrbuch, so that query
            // is not repeated.
            get
            {
                if (installateur != null)
                    return installateur;

                if (!Installationsfirma.HasValue)
                {
                    return null;
                }
                var adrbuch = LoadAdrBuch(Installationsfirma);
                installateur = adrbuch.Any() ? adrbuch[0] : new EVwAdrbuch();
                return installateur;
            }
            set => installateur = value;
        }

        private EVwAdrbuch aenderung;

        public EVwAdrbuch Aenderung
        {
            // Same caching as Installateur, keyed by Aenderungid; if RegisterSubRecord already
            // filled the field, the query is skipped.
            get
            {
                if (aenderung != null)
                    return aenderung;

                if (!Aenderungid.HasValue)
                    return null;

                var adrbuch = LoadAdrBuch(Aenderungid);
                aenderung = adrbuch.Any() ? adrbuch[0] : new EVwAdrbuch();
                return aenderung;
            }
            set => aenderung = value;
        }
        private EPersonendaten eigentuemer;

        public EPersonendaten Eigentuemer
        {
            // Same pattern through LoadPerson with Eigentuemerid; a missing person yields a blank
            // EPersonendaten rather than null.
            get
            {
                if (eigentuemer != null)
                    return eigentuemer;
           
                if (!Eigentuemerid.HasValue)
                {
                    return null;
                }
                var personList = LoadPerson(Eigentuemerid);
                eigentuemer = personList.Any() ? personList[0] : new EPersonendaten();
                return eigentuemer;
            }
            set => eigentuemer = value;
        }
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            // Reads OJJAHR as a 16-bit value into Jahr (DBNull becomes null) and returns true;
            // every other column is passed to the base loader.
            if (propName == "OJJAHR")
            {
                Jahr = reader.IsDBNull(index) ? null : (short?)reader.GetInt16(index);
               
                return true;
            }
           return base.LoadProperty(reader,propName,index);
        }
        public string Partneranlage { get; set; }
        public short? Jahr { get; set; }
        public bool AlleMessungenOk { get; set; }
        public override bool DoAfterPost(IWorkingDataTransaction trans)
        {
            // Succeeds without doing anything if Messungen was never read; otherwise returns the
            // result of posting the measurement list in the same transaction.
            return messungen == null || messungen.Post(trans);
        }

        /// <summary>
        /// Created once through FactoryLand with this record and the table's DbInfo, which is null
        /// when Table is null. A null result is requested again on the next read.
        /// </summary>
        public EmissionGrenzHandler GrenzValue => grenzValue ??
                      (grenzValue = FactoryLand.GetEmissionGrenzHandler(this,Table?.DbInfo));

        public BrennstoffKoeffizienten Koeffizienten
        {
            get
            {
                // The cached coefficients are reused only while their Kennung matches the current
                // Brennstofftyp. After a fuel change, or when nothing is cached, they are fetched
                // again and the cache is replaced.
                if (koeffizienten != null && koeffizienten.Kennung.Equals(Brennstofftyp))
                    return koeffizienten;
                return LoadKoeffizienten();
            }
        }

        public string Anzeige
        {
            get
            {
                // Joins the non-blank parts with " | " in fixed order. A blank Bezeichnung leaves
                // a leading separator: a blank Bezeichnung with Typbezeichnung "T" gives " | T".
                string katalogname = "";
                if (!string.IsNullOrWhiteSpace(Bezeichnung))
                {
                    katalogname = Bezeichnung;
                }
                if (!string.IsNullOrWhiteSpace(Typbezeichnung))
                {
                    katalogname = katalogname + " | " + Typbezeichnung;
                }
                if (!string.IsNullOrWhiteSpace(Kesselhersteller))
                {
                    katalogname = katalogname + " | " + Kesselhersteller;
                }
                if (!string.IsNullOrWhiteSpace(Kesseltype))
                {
                    katalogname = katalogname + " | " + Kesseltype;
                }
                // Nennbelastung_max is tested through its string form, so a value whose ToString
                // is empty is left out.
                if (!string.IsNullOrWhiteSpace(Nennbelastung_max.ToString()))
                {
                    katalogname = katalogname + " | " + Nennbelastung_max;
                }
            
                return katalogname;
            }
        }

        public bool GisChanged { get; set; }
        public string GisStrasse { get; set; }
        public short? GisHnr { get; set; }
        public string GisHnrtxt { get; set; }
        public string GisPlz { get; set; }
        public string GisOrt { get; set; }
        public int? GisGemeindenr { get; set; }
        public string GisGemeindename { get; set; }

        public int? GisOrtkennziffer { get; set; }
        public int? GisStrassenkennziffer { get; set; }
        public int? GisBezirkskennziffer { get; set; }
        public int? GisChangeAdr { get; set; }

        public bool AnlageZuerstInHdbErfasst { get; set; }

        public int? ObGwz1 => Objektdaten?.Gwz1;
        public int? ObGwz2 => Objektdaten?.Gwz2;
        public int? ObGwz3 => Objektdaten?.Gwz3;
        public string Gwrcode => Objektdaten?.Gwrcode;
        public string Agwrobjnr => Objektdaten?.Agwrobjnr;
        public string Agwrsubcode => Objektdaten?.Agwrsubcode;

        public string HdbStartStatus { get; set; }

        public override string ToString()
        {
            // With a Partei, the text is Bezeichnung followed by StiegeGeschossTuer and the user's
            // Titelname in parentheses. A missing Benutzer leaves the part after the colon empty.
            if (Partei != null)
            {
                return Bezeichnung + " (" + Partei?.StiegeGeschossTuer  + ":" + Benutzer?.Titelname +")";
            }
            return Bezeichnung;
        }

        protected override void RegisterSubRecord(string name, IRecBase subRec)
        {
            // Base registration runs first. Each property is then set only when both the exact
            // upper-case name and the runtime type match, so a sub-record of another type under a
            // known name is not assigned here.
            base.RegisterSubRecord(name, subRec);
            if (subRec is EObjekt && name.Equals("OBJEKT"))
            {
                Objektdaten = (EObjekt)subRec;
            }
            if (subRec is EPersonendaten && name.Equals("BEWOHNER"))
            {
                Bewohner = (EPersonendaten)subRec;
            }
            if (subRec is EPersonendaten && name.Equals("BENUTZER"))
            {
                Benutzer = (EPersonendaten)subRec;
            }
            if (subRec is EPartei && name.Equals("PARTEI"))
            {
                Partei = (EPartei)subRec;
            }
            if (subRec is EGemeinde && name.Equals("GEMEINDE"))
            {
                Gemeinde = (EGemeinde)subRec;
            }
            if (subRec is EAufgaben && name.Equals("AUFGABEN"))
            {
                Aufgaben = (EAufgaben)subRec;
            }
            if (subRec is EAufgaben && name.Equals("HAINSPEKTION"))
            {
                HaInspektion = (EAufgaben)subRec;
            }
            if (subRec is EVwAdrbuch && name.Equals("AENDERUNG"))
            {
                // Assigned through the setter, so the later Aenderung lookup by id is skipped.
                Aenderung = (EVwAdrbuch)subRec;
            }
        }

        private RecordList<RecordMessung> LoadMessungen()
        {
            // A deleted record gets an empty list, which the Messungen getter caches, so no query
            // runs.
            if (UpdateState == UpdateStates.Deleted)
                return new RecordList<RecordMessung>();

            var td = Table.GetDetailTable("MESSUNGEN");
            // int.Equals(object) is true only when Tag holds a boxed int 1. In that case the SQL
            // condition is widened to include HdbStatus 2, but only where the condition contains
            // exactly the searched text.
            if (1.Equals(Table.Tag))
            {
                td.SqlCondition = td.SqlCondition.Replace("(E.HdbStatus=1 OR E.HdbStatus>=4)",
                    "(E.HdbStatus=1 OR E.HdbStatus=2 OR E.HdbStatus>=4)");
            }

            var messList = new RecordList<RecordMessung>(RecordList?.DbConn, td);
            // The handler is attached before the null check, so the returned list reports changes
            // even when no detail table exists and nothing was loaded.
            messList.OnRecordChanged += MessungRecordChanged;
            if (td == null) return messList;

            // Measurements are selected by this record's Objekt and Bezeichnung.
            td.GetParameterByName("@Objekt").Value = this.Objekt;
            td.GetParameterByName("@Feuerstaette").Value = this.Bezeichnung;
            messList.Load();
            foreach (var mess in messList)
            {
                // Each loaded measurement points back to this record as its OwnerRecord.
                mess.OwnerRecord = this;
            }

            return messList;
        }
        
        private RecordList<EVwAdrbuch> LoadAdrBuch(int? id)
        {
            // Returns an empty list for a deleted record, a missing id or a missing ADRBUCH detail
            // table; otherwise queries by @ID. Callers use only the first entry.
            if (UpdateState == UpdateStates.Deleted)
                return new RecordList<EVwAdrbuch>();

            if (!id.HasValue)
                return new RecordList<EVwAdrbuch>();

            var td = Table.GetDetailTable("ADRBUCH");
            var adrBuchList = new RecordList<EVwAdrbuch>(RecordList.DbConn, td);
            if (td == null) return adrBuchList;
            
            td.GetParameterByName("@ID").Value = id;
            adrBuchList.Load();
            foreach (var adrBuch in adrBuchList)
            {
                adrBuch.OwnerRecord = this;
            }

            return adrBuchList;
        }

        private RecordList<EPersonendaten> LoadPerson(int? id)
        {
           
                // Mirrors LoadAdrBuch against the PERSON detail table.
                if (UpdateState == UpdateStates.Deleted)
                    return new RecordList<EPersonendaten>();

                if (!id.HasValue)
                    return new RecordList<EPersonendaten>();

                var td = Table.GetDetailTable("PERSON");
                var personList = new RecordList<EPersonendaten>(RecordList.DbConn, td);
                if (td == null) return personList;

                td.GetParameterByName("@ID").Value = id;
                personList.Load();
                foreach (var person in personList)
                {
                    person.OwnerRecord = this;
                }

                return personList;
            
        }


      
        private void MessungRecordChanged(object sender, ChangedEventArgs<IRecBase> e)
        {
            // A change to any measurement marks an unchanged record as Updated; other states are
            // left as they are.
            if (UpdateState == UpdateStates.None)
                UpdateState = UpdateStates.Updated;
            // A record that is not a RecordMessung keeps the state change but does not touch
            // LetzteMessung.
            var mess = e.Record as RecordMessung;
            if (mess == null)
                return;
            // Takes the date of whichever measurement changed last, not the latest date in the
            // list.
            LetzteMessung = mess.Datum;

        }

        private BrennstoffKoeffizienten LoadKoeffizienten()
        {
            // Fetched under the key "Koeffizienten". If that is not a BrennstoffKoeffizienten, the
            // cache becomes null and the next read fetches again.
            koeffizienten = GetExternalObject("Koeffizienten") as BrennstoffKoeffizienten;
            return koeffizienten;
        }

        protected override DateTime? GetLetzteMessung()
        {
            // Letztedurchfuehrung from Aufgaben takes precedence; the base value is used when
            // Aufgaben is missing or its date is null.
            var result = Aufgaben?.Letztedurchfuehrung;
            return result == null ? base.GetLetzteMessung() : result;
        }

        protected override void SetLetzteMessung(DateTime? value)
        {
            
            // Writes go to Aufgaben when one is attached, otherwise to Letztepruefung.
            if (Aufgaben != null)
            {
                Aufgaben.Letztedurchfuehrung = value;
            }
            else
            {
                Letztepruefung = value;
            }

        }

        protected override DateTime? GetNaechsteMessung()
        {
            // Same precedence for the due date: Aufgaben.Faelligbis first, else the base value.
            var result = Aufgaben?.Faelligbis;
            return result == null ? base.GetNaechsteMessung() : result;
        }

        protected override void SetNaechsteMessung(DateTime? value)
        {
            // The due date goes to Aufgaben.Faelligbis or, without a task record, to
            // Naechstepruefung.
            if (Aufgaben != null)
            {
                Aufgaben.Faelligbis = value;
            }
            else
            {
                Naechstepruefung = value;
            }

        }

        protected override short? GetIntervall()
        {
            // The interval comes from Aufgaben.Periode first, else from the base interval.
            var result = Aufgaben?.Periode;
            return result == null ? base.GetIntervall() : result;
        }

        protected override void SetIntervall(short? value)
        {
            // The interval is written to Aufgaben.Periode or, without a task record, to
            // Pruefintervall.
            if (Aufgaben != null)
            {
                Aufgaben.Periode = value;
            }
            else
            {
                Pruefintervall = value;
            }

        }
    }
}
