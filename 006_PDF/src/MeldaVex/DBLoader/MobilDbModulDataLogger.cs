/*
 * Records are posted through a transaction, and on non-PC configurations a matching MOBILECHANGES
 * entry is written for each posted record. The inserts, updates and deletes are counted in a
 * PostLog, and each change is announced as a status message. DbConnectionBase reaches device info
 * and the database loader through its controller. DoOnPostChanges is the post-event handler and
 * forwards to InternalPostRecord, which calls FillChangesEntry before posting the record itself.
 * The other classes are record types that fill fields from an IDataReader by column name and pass
 * unknown columns to the base LoadProperty; there is also a user record with type flags and order
 * numbering, and a serializable device summary.
 */
using BraneRa;
using Microsoft.AppCenter.Crashes;
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using LorleVel;
using ElreFen;
using QuaneNo.Base;
using MeldaVex.DBConnection;

namespace MeldaVex.DBLoader
{
    /// <summary>
    /// Running tally of a posting run: InternalPostRecord adds to the counters and sets Error, and
    /// Clear resets them between runs.
    /// </summary>
    public class PostLog
    {
        public int CntUpdates { get; set; }
        public int CntInserts { get; set; }
        public int CntDeletes { get; set; }
        public string Titel { get; set; }
        /// <summary>
        /// Sum of the three counters, computed on each read.
        /// </summary>
        public int Cnt => CntUpdates + CntInserts + CntDeletes;
        public bool Error { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Name is not reset here, so it survives between runs.
        /// </summary>
        public void Clear()
        {
            Error = false;
            CntDeletes = 0;
            CntInserts = 0;
            CntUpdates = 0;
            Titel = null;
        }
    }

    public class DbConnectionBase : CtrlBaseModul
    {
		/// <summary>
		/// Description of the MOBILECHANGES table, looked up once in the constructor; when it is
		/// null, InternalPostRecord still posts records but writes no change entries.
		/// </summary>
		readonly TableDescription tableChanges;
        /// <summary>
        /// Null when the controller is not a DbController, and then DevInfo and DbConn are null as
        /// well.
        /// </summary>
        protected DbController Controller => Ctrl as DbController;

        protected IDevInfo DevInfo => Controller?.DevInfo;

        protected IDbConnectionModul DbConn => Controller?.DbConnection;

        public PostLog PostLog { get; private set; }

		
        public DbConnectionBase(DbController cont) : base(cont)
        {
            PostLog = new PostLog();
			TablesMobileChanges tableDesc = new TablesMobileChanges();
            tableChanges = tableDesc.GetTableDescription("MOBILECHANGES");
        }
        protected int GetNextId(IDataTransaction trans)
        {
			// Ids come from the database loader of the device info, so DevInfo must be available
			// when this is called.
			return DevInfo.DbLoader.GetNextId(trans);
		}
        protected int GetGenerator(IDataTransaction trans, string genName)
        {
            // The generator name is concatenated into the statement rather than passed as a
            // parameter, so only names that start with a letter and contain letters, digits,
            // underscore or dollar get that far.
            if (genName == null || !Regex.IsMatch(genName, "^[A-Za-z][A-Za-z0-9_$]*$"))
                throw new ArgumentException("Invalid generator name", nameof(genName));
            // GEN_ID with step 1 advances the Firebird generator and returns its new value;
            // rdb$database has exactly one row, so the query yields a single scalar.
            return Convert.ToInt32(trans.ExecuteScalar("SELECT GEN_ID(" + genName + ", 1) FROM rdb$database"));
        }
        /// <summary>
        /// Adapts a post event to InternalPostRecord and returns its result as the handler's
        /// result.
        /// </summary>
        protected bool DoOnPostChanges(object sender, PostEventArgs<IRecBase> e)
        {
            return InternalPostRecord(e.Transaction, e.Record);
        }

        protected virtual bool InternalPostRecord(IDataTransaction trans, IRecBase record)
        {
            // The counts come from the state the record has on entry, and at most one of the three
            // is 1.
            int countDeletes = record.UpdateState == RecordBase.UpdateStates.Deleted ? 1 : 0;
            int countInserts = record.UpdateState == RecordBase.UpdateStates.Inserted ? 1 : 0;
            int countUpdates = record.UpdateState == RecordBase.UpdateStates.Updated ? 1 : 0;
            // Error reflects only the most recent record posted.
            PostLog.Error = false;
            // The change entry is built before the record is posted; it is null for records
            // without change info, on PC configurations, or when building it failed.
            var rc = FillChangesEntry(record as IRecChangeInfo, trans);
            if (trans.PostUpdates(record.Table, record))
            {
                // Without the MOBILECHANGES description the record still counts as posted, but the
                // PostLog counters are left untouched.
                if (tableChanges == null)
                    return true;
                if (rc != null)
                {
                    // A record without an id is logged with Referenzid 0.
                    if (!rc.Referenzid.HasValue)
                        rc.Referenzid = 0;
                    // A new id is drawn just before the change entry is posted.
                    rc.Id = GetNextId(trans);
                    // The counters grow only when both the record and its change entry were
                    // posted; a change entry that fails to post still returns true.
                    if (trans.PostUpdates(rc.Table, rc))
                    {
                        PostLog.CntDeletes += countDeletes;
                        PostLog.CntInserts += countInserts;
                        PostLog.CntUpdates += countUpdates;
                    }
                }
                return true;
            }
            // Reached only when posting the record itself failed.
            PostLog.Error = true;
            return false;
        }

        /// <summary>
        /// Builds the MOBILECHANGES row for a changed record and reports its message; the row is
        /// not posted here.
        /// </summary>
        protected EMobilechanges FillChangesEntry(IRecChangeInfo record, IDataTransaction trans)
        {
            if(record == null)
                return null;
            // PC configurations write no change entries.
            if (DevInfo.Config.IsPc)
                return null;
            try
            {
                EMobilechanges rc = new EMobilechanges
                {
                    Table = tableChanges,
                    Datum = DateTime.Now,
                    Idrange = DevInfo.DbLoader.DieserAnwender.Idrange,
                    State = (short?)record.UpdateState,
                    Referenzid = record.Id,
					Objekt = record.Objekt,
                    Tabid = record.Table?.TableId,
                    Id = GetNextId(trans)
                };
                // An empty object number falls back to the user property Objektnummer; below, a
                // table id above 1000 is reduced by 1000, so 1012 is stored as 12, and Msg is
                // built from the update state.
                if (string.IsNullOrEmpty(rc.Objekt))
                    rc.Objekt = DevInfo.Config.GetUserProperty("Objektnummer").ToString();
                // Wenn TABID > 1000 muss es ein Systemtext sein
                if (rc.Tabid > 1000)
                    rc.Tabid -= 1000;
                // For any other update state Msg stays null, and that null is still sent with
                // status message STATUSID_OBJEKT.
                if (record.UpdateState == RecordBase.UpdateStates.Inserted)
                    rc.Msg = "Neuanlage " + record.Table?.Tablename + ": " + record.GetChangeInfo();
                else if (record.UpdateState == RecordBase.UpdateStates.Deleted)
                    rc.Msg = "Gelöscht " + record.Table?.Tablename + ": " + record.GetChangeInfo();
                else if (record.UpdateState == RecordBase.UpdateStates.Updated)
                    rc.Msg = "Änderung " + record.Table?.Tablename + ": " + record.GetChangeInfo();
                // The message goes out through OnStatusMessage before the caller posts anything.
                InvokeStatusMessage(UnitGlobals.STATUSID_OBJEKT, rc.Msg);
                return rc;
            }
            catch (Exception e)
            {
                // Any failure while building the entry is logged as an error and yields null, so
                // InternalPostRecord still posts the record but writes no change entry.
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                return null;
            }
        }
        /// <summary>
        /// Raised by FillChangesEntry once for each change entry it builds.
        /// </summary>
        public event StatusMessageEventHandler OnStatusMessage;
        protected void InvokeStatusMessage(int messid, string messtxt)
        {
            OnStatusMessage?.Invoke(this, new StatusMessageEventArgs(messid, messtxt));
        }

    }

    /// <summary>
    /// Name and value pair based on RecordBase; it has no LoadProperty of its own.
    /// </summary>
    [Serializable]
    public class RecordValues : RecordBase
    {
		public string Name { get; set; }
		public object Value { get; set; }
	}
    /// <summary>
    /// Both status strings become empty rather than null when the column is NULL.
    /// </summary>
    public class RecordObjektStatus : RecordId
    {
        private string arbeitsStatus;
        private string terminStatus;
        public string ArbeitsStatus => arbeitsStatus;
        public string TerminStatus => terminStatus;
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "ARBEITSSTATUS":
                    arbeitsStatus = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                case "TERMINSTATUS":
                    terminStatus = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }
    }
    /// <summary>
    /// LoadProperty writes State and ErrorMess straight to their fields, so values loaded from the
    /// reader bypass the Changed check in the setters.
    /// </summary>
    [Serializable]
    public class RecordChange : RecordId
    {
        private short state;
        private short logStatus;
        /// <summary>
        /// Excluded from binary serialization, and ErrorMess is also ignored by XML serialization,
        /// so error texts do not travel with a serialized change.
        /// </summary>
        [NonSerialized]
        private string errorMess;
        /// <summary>
        /// State is set through the setter here, so Changed sees the initial value 0.
        /// </summary>
        public RecordChange()
        {
            State = 0;
            errorMess = null;
        }
        [XmlIgnore]
        public short? Cnt { get; set; }

        public short Tabid { get; set; }
        public int Transid { get; set; }
        public short State
        {
            get => state;
            // The field changes only when Changed accepts the new value.
            set { if (Changed("State", value, true)) state = value; }
        }
        public int? Referenzid { get; set; }
        public string Data { get; set; }

        [XmlIgnore]
        public string ErrorMess
        {
            get => errorMess;
            set { if (Changed("ErrorMess", value, true)) errorMess = value; }
        }
        [XmlIgnore]
        public short LogStatus { get => logStatus; set => logStatus = value; }
        /// <summary>
        /// No property of a change row is treated as a blob.
        /// </summary>
        protected override bool IsBlob(string propName)
        {
            return false;
        }
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "TABID":
                    Tabid = reader.GetInt16(index);
                    return true;
                case "TRANSID":
                    Transid = reader.GetInt32(index);
                    return true;
                case "STATE":
                    state = reader.GetInt16(index);
                    return true;
                case "ERRORMESS":
                    // Unlike the empty-string handling elsewhere, a NULL error message stays null.
                    errorMess = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                case "CNT":
                    // A NULL count becomes null instead of 0.
                    Cnt = reader.IsDBNull(index) ? null : new short?(reader.GetInt16(index));
                    return true;
                case "REFERENZID":
                    Referenzid = reader.GetInt32(index);
                    return true;
                case "DATA":
                    Data = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }

    }

    /// <summary>
    /// Change row extended by a table name and a year, each read from its own column.
    /// </summary>
    public class RecordActivity : RecordChange
    {
        public string Tabname { get; set; }
        public short? Jahr { get; set; }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "TABNAME":
                    Tabname = reader.GetString(index);
                    return true;
                case "JAHR":
                    Jahr = reader.IsDBNull(index) ? null : new short?(reader.GetInt16(index));
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }
    }
    /// <summary>
    /// Single field change, with the NEWVALUE column kept as a raw object in Fieldvalue.
    /// </summary>
    public class RecordLogField : RecordId
    {
        private int state;
        public RecordLogField()
        { State = 0; }

        public int State
        {
            get => state;
            set { if (Changed("State", value, true)) state = value; }
        }
        public string Fieldname { get; set; }
        public object Fieldvalue { get; set; }
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "STATE":
                    // STATE is read as a 16-bit value and widened to int.
                    state = reader.GetInt16(index);
                    return true;
                case "FIELDNAME":
                    Fieldname = reader.GetString(index);
                    return true;
                case "NEWVALUE":
                    Fieldvalue = reader.GetValue(index);
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }
    }

    /// <summary>
    /// Code and name lookup entry used as a selectable item: GetKey, ToString and Kurz return
    /// Kennung, while GetName and Lang return Name.
    /// </summary>
    public class RecordKennung : RecordId, IRecKennung, ISelectable
    {
        public override object GetKey()
        {
            return Kennung;
        }
        public override object GetName()
        {
            return Name;
        }
        public string Name { get; set; }
        public string Kennung { get; set; }
		public string Zusatz { get; set; }

        public override string ToString()
        {
            return Kennung;
        }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                // KENNUNG, BEZEICHNUNG and KURZBEZEICHNUNG all fill Kennung, trimmed, with NULL as
                // an empty string; if a query selects more than one of them, the last one read
                // wins.
                case "KENNUNG":
                case "BEZEICHNUNG":
                case "KURZBEZEICHNUNG":
                    Kennung = reader.IsDBNull(index) ? "" : reader.GetString(index).Trim();
                    return true;
                case "TEXT":
                // TEXT, NAME and ROUTENNAME fill Name by the same rule.
                case "NAME":
                case "ROUTENNAME":
                    Name = reader.IsDBNull(index) ? "" : reader.GetString(index).Trim();
                    return true;
				case "ZUSATZ":
					Zusatz = reader.IsDBNull(index) ? "" : reader.GetString(index).Trim();
					return true;
				default: return base.LoadProperty(reader, propName, index);
            }
        }

        /// <summary>
        /// A record without an id yields -1 here, whereas RecordEingabe yields 0.
        /// </summary>
        public int RecId()
        {
            return Id ?? -1;
        }
        public string Kurz()
        {
            return Kennung;
        }
        public string Lang()
        {
            return Name;
        }
    }

    /// <summary>
    /// Route entry with a checked flag that no column loads.
    /// </summary>
    public class RecordRoutenAuswahl : RecordKennung
    {
        public bool Checked { get; set; }
    }

    /// <summary>
    /// Input value entry whose key text, short text and long text are all Wert.
    /// </summary>
    public class RecordEingabe : RecordId, IRecKennung, ISelectable
    {
        public string Wert { get; set; }
        public short Typ { get; set; }
        public override string ToString()
        {
            return Wert;
        }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "WERT":
                    Wert = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                case "TYP":
                    // A NULL TYP becomes 0.
                    Typ = reader.IsDBNull(index) ? (short)0 : reader.GetInt16(index);
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }

        public override object GetName() => Wert;
        public int RecId() => Id ?? 0;
        public string Kurz() => Wert;
        public string Lang() => Wert;
    }


    /// <summary>
    /// User record for this device: login parameters, device information, a database version parsed
    /// from DBVERSION, and flags derived from the type codes listed below.
    /// </summary>
    public class RecordAnwender : EAnwender
    {
        public RecordAnwender()
        {
            Login = new DbParams();
            NeedNewDatabase = false;
        }
        public bool ChangesAvailable { get; set; }
        public DbParams Login { get; }
        public DeviceInformation DeviceInformation { get; set; }
        public bool NeedNewDatabase { get; set; }

        private int gid;
        private int dBVersNr;
        public int Gid => gid;
        // nummer der Datenbankversion im Format RYYMMDD
        public int DBVersNr => dBVersNr;
        // Typ des Anwenders aus Datenbanktabelle anwender, Feld TYP
        public short AnwenderTyp => string.IsNullOrEmpty(Typ) ? (short)0 : short.Parse(Typ);

        private char osInfo;
        public char OsInfo => osInfo;

        // Benutzertypen
        // 1: Anwender, der nur die Administrationsoberfläche von Windows benutzen kann
        // 2: Anwender, der nur die Arbeitsoberfläche von Windows benutzen kann
        // 3: Anwender, der beide Oberflächen von Windows benutzen kann
        // 4: Windows-Computer, der im Außendienst mit dem mobilen Computer synchronisiert
        // 5: Mobiler Computer, der mit dem Windows-Computer synchronisiert (PocketPc)
        // 6: Anuwender, der mit einem Windows-Computer loggt, obwohl mit mobilem Computer synchronisiert wird
        // 7: Anuwender, der mit einem mobilem Computer loggt, obwohl einem Windows-Computer synchronisiert wird

        public bool Sync => Typ == "2" || Typ == "4" || Typ == "5";
        /// <summary>
        /// IsAndroidClient and IsMobile test the same two codes.
        /// </summary>
        public bool IsAndroidClient => Typ == "5" || Typ == "7";
        public bool IsWindowsClient => Typ == "4" || Typ == "6";
        public bool IsMobile => Typ == "5" || Typ == "7";
        /// <summary>
        /// Covers types 4 to 7; AnwenderTyp throws a FormatException if Typ is not numeric.
        /// </summary>
        public bool IsClient => AnwenderTyp >= 4;

        /// <summary>
        /// Active clients are types 4 and 5; Suspend turns them into 6 and 7, which IsSuspended
        /// reports.
        /// </summary>
        public bool IsActivClient => Typ == "4" || Typ == "5";
        public bool IsSuspended => Typ == "6" || Typ == "7";

        /// <summary>
        /// Invoices apply only to Windows clients, active or suspended, whose Options begin with R.
        /// </summary>
        public bool MitRechnungen => (Typ == "4" || Typ == "6") && Options != null && Options.StartsWith("R");
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "GID":
                    gid = reader.GetInt32(index);
                    return true;
                case "TYP":
                    // TYP is explicitly left to the base record.
                    return base.LoadProperty(reader, propName, index);
                case "DBVERSION":
                    var x = reader.IsDBNull(index) ? null : reader.GetString(index);
                    // An empty or NULL version gives version 0 and OsInfo 'M'.
                    if (string.IsNullOrEmpty(x))
                    {
                        dBVersNr = 0;
                        osInfo = 'M'; // Medici
                    }
                    else
                    {
                        // The first character becomes OsInfo, and the digit pairs at positions 1,
                        // 4 and 7 make up the number.
                        osInfo = x[0];
                        try
                        {
                            // For a value such as R24.05.13 this gives 24*10000 + 5*100 + 13 =
                            // 240513; a string that is too short or not numeric at those places
                            // throws and leaves the version at 0, while OsInfo keeps its first
                            // character.
                            dBVersNr = int.Parse(x.Substring(1, 2)) * 10000 + int.Parse(x.Substring(4, 2)) * 100 + int.Parse(x.Substring(7, 2));
                        }
                        catch (Exception)
                        {
                            dBVersNr = 0;
                        }
                    }
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }

        /// <summary>
        /// Advances the running order number in Auftraglfdnr, starting at 1 when none is set, so
        /// every call changes the record.
        /// </summary>
        private int GetLfdAuftragNr()
        {
            if (!Auftraglfdnr.HasValue)
            {
                Auftraglfdnr = 1;
                return 1;
            }
            Auftraglfdnr = Auftraglfdnr + 1;
            return Auftraglfdnr.Value;
        }
        /// <summary>
        /// With jr 2024, Nr 17 and Auftraglfdnr 4 the result is "24/17-5" and Auftraglfdnr becomes
        /// 5; a null jr falls back to Jahr.
        /// </summary>
        public string GetAuftragNr(short? jr)
        {
            return new StringBuilder().Append((jr ?? Jahr) - 2000).Append('/').Append(Nr).Append('-').Append(GetLfdAuftragNr()).ToString();
        }

        /// <summary>
        /// Only types 4 and 5 change; the second test cannot undo the first because 6 is not 5, and
        /// every other type stays as it is.
        /// </summary>
        public void Suspend()
        {
            if (Typ == "4")
                Typ = "6";
            if (Typ == "5")
                Typ = "7";
        }
    }

    /// <summary>
    /// Archive database location, with server and path stored in upper case.
    /// </summary>
    public class RecordArchivDb : RecordId
    {
        private string server;
        private string pfad;
        public RecordArchivDb()
        {
            Login = new DbParams();
        }
        public string Server => server;
        public string Pfad => pfad;
        public DbParams Login { get; }

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "SERVER":
                    server = reader.GetString(index).ToUpper();
                    return true;
                case "PFAD":
                    pfad = reader.GetString(index).ToUpper();
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }
    }

    // Grundsätzliche Datenstruktur der Tabelle LOGTABLE, verwendet für alle Tabellen
    public class RecordLogtable : RecordId
    {
        private string tabname;
        private string binaryInfo;
        private short syncWrite;
        private short syncRead;
        private string tabOptions;
        public string Tabname => tabname;
        public string BinaryInfo => binaryInfo;
        public short SyncWrite => syncWrite;
        public short SyncRead => syncRead;
        public string TabOptions => tabOptions;

        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (propName)
            {
                case "TABNAME":
                    tabname = reader.GetString(index).ToUpper();
                    return true;
                // The SQL_INSERT column is stored upper-cased in BinaryInfo.
                case "SQL_INSERT":
                    binaryInfo = reader.GetString(index).ToUpper();
                    return true;
                case "SYNCWRITE":
                    syncWrite = reader.GetInt16(index);
                    return true;
                case "SYNCREAD":
                    syncRead = reader.GetInt16(index);
                    return true;
                case "TABOPTIONS":
                    // A NULL option string becomes empty.
                    tabOptions = reader.IsDBNull(index) ? "" : reader.GetString(index);
                    return true;
                default: return base.LoadProperty(reader, propName, index);
            }
        }
    }

    // Informationen über das verwendete Gerät zusammenfassen
    [Serializable]
    public class DeviceInformation
    {
        /// <summary>
        /// Parameterless constructor for serializers; all properties stay null.
        /// </summary>
        public DeviceInformation() { }
        /// <summary>
        /// Copies device id and name from the configuration and the database version from the
        /// loader, so devInfo must provide both.
        /// </summary>
        public DeviceInformation(IDevInfo devInfo)
        {
            DeviceId = devInfo.Config.DeviceId;
            DeviceName = devInfo.Config.DeviceName;
            ProgrammVersion = "3.2.17";
            DbVersion = devInfo.DbLoader.DbVersion.ToString();
        }
        public string DeviceName { get; set; }
        public string DeviceId { get; set; }
        public string ProgrammVersion { get; set; }
        public string DbVersion { get; set; }
    }

}
