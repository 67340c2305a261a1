/*
 * Loads the device's user accounts and database information, and serves as the ID source and
 * commit hook for transactions. LoadDbConfiguration reads version, country and user name from the
 * Options table, then fills the Anwender list. It picks the record matching this device or creates
 * a placeholder, seeds the shared ID counter and assigns login credentials to every record. IDs
 * come from the GlobalDbFunctions singleton within the current record's Idrange. Before a commit,
 * a transaction's command queue is stored as a JSON row in CHANGES; when that row's ID collides,
 * the counter is reloaded and the post is tried again.
 */
using System;
using System.IO;
using System.Linq;
using ZenveDex;
using BraneRa;
using LorleVel;
using QuaneNo.Base;
using ElreFen;
using MeldaVex.DBConnection;
using MeldaVex.GZip;
using DataException = System.Data.DataException;

namespace MeldaVex.DBLoader
{
    public class DbLoader : DbLoaderBase, IDbLoaderAnwender
    {
        private const string SQL_DBVERSION_PC = "SELECT Wert FROM Options where name='DB_VERSION'";
        private const string SQL_DBVERSION_MOBILE = "SELECT Wert FROM Options where name='DB_PCHIM'";
        private const string SQL_DBLAND = "SELECT Wert FROM Options where name='DB_LAND'";
        private const string SQL_USER = "SELECT Wert FROM Options where name='USERNAME'";
        /// <summary>
        /// Country value used when DB_LAND is missing or not an integer.
        /// </summary>
        private const int LandNotDefined = 9;
        /// <summary>
        /// Returned by HandlePostError when a failed post cannot be repaired with a new ID.
        /// </summary>
        private const int PostRollbackRequest = 30;

        public DbLoader()
        {
            Anwender = new RecordList<RecordAnwender>();
            tableSettings = new TablesSettings();
        }

        public RecordAnwender DieserAnwender => dieserAnwender;

        public RecordList<RecordAnwender> Anwender { get; }

        public DbInfo DbVersion { get; protected set; }

        /// <summary>
        /// A placeholder record has Idrange 99, so a device without its own Anwender row never
        /// counts as paired. Neither does a device without a name or one named "ANDROIDDEMO".
        /// </summary>
        public bool IsPaired => DieserAnwender != null && DieserAnwender.Idrange < 99 &&
                                 deviceHasName;

        public bool IsServer => DieserAnwender != null && DieserAnwender.Typ == "2";
            
        private readonly TablesSettings tableSettings;
        private bool deviceHasName;
        private RecordAnwender dieserAnwender;
        private GlobalDbFunctions dbFunctions;

        public override void LoadDbConfiguration(IDbConnectionModul dbConn, IDbConfiguration config)
        {
            using (var dataConn = dbConn.OpenDataConnection(config.DbParams))
            {
                if (dataConn != null)
                {
                    using (var dataTrans = dataConn.GetDataTransaction(false))
                    {
                        // DbInfo must be loaded before the settings, because LoadDbSettings passes
                        // DbVersion to the table factory.
                        LoadDbInfo(dataTrans, config);
                        LoadDbSettings(dataTrans, config);
                        deviceHasName = (!string.IsNullOrEmpty(config.DeviceName) && !config.DeviceName.Equals("ANDROIDDEMO"));
                    }
                }
            }

            // This branch is also reached when no connection could be opened, so DieserAnwender is
            // set before the next line uses it.
            if (DieserAnwender == null)
            {
                CreateDummyAnwender(config);
            }
            // Extends UserId with "/" and this device's Anwender name.
            config.SetUserProperty("UserId", config.UserId + "/" + DieserAnwender.Name);
        }

        /// <summary>
        /// Function may be overriden to provide data for the first database construction. 
        /// </summary>
        public virtual void InitializeNewDatabase(IDataTransaction trans)
        {
        }

        /// <summary>
        /// Resolved lazily from SingletonProvider, so every loader shares one ID counter.
        /// </summary>
        protected GlobalDbFunctions GlobalDbFunctions => dbFunctions ?? (dbFunctions = SingletonProvider<GlobalDbFunctions>.Instance);

        protected int NextId => GlobalDbFunctions.NextId;

        public override int GetNextId(IDataTransaction trans)
        {
            // Without a current Anwender, range 0 is passed.
            return GlobalDbFunctions.GetNextId(trans, DieserAnwender?.Idrange ?? 0);
        }
        
        /// <summary>
        /// When a post fails on a UNIQUE constraint, assigns a fresh ID and returns the loop
        /// counter plus one. The ID goes through IRecId if the record has it; otherwise it goes
        /// into the table's primary key, but only when that key currently holds an int. Any other
        /// error or record gives PostRollbackRequest.
        /// </summary>
        public int HandlePostError(IDataTransaction trans, IRecBase record, Exception exception, int loopCounter)
        {
            if (exception.Message.Contains("UNIQUE constraint"))
            {
                if (record is IRecId idRec)
                {
                    idRec.Id = GetNextId(trans);
                    return loopCounter + 1;
                }

                if ((record.GetValue(record.Table?.PrimaryKey) as int?).HasValue)
                {
                    record.SetValue(record.Table.PrimaryKey, GetNextId(trans));
                    return loopCounter + 1;
                }
            }

            return PostRollbackRequest;
        }

        public override bool DoBeforeCommit(IDataTransaction transaction)
        {
            if (transaction.CommandQueue != null)
            {
                // The result of writing the queue becomes this hook's result; without a queue
                // there is nothing to store.
                return WriteCommandQueue(transaction);
            }
            return true;
        }

        private void LoadDbInfo(IDataTransaction trans, IDbConfiguration config)
        {
            // PC databases keep their version under DB_VERSION and mobile ones under DB_PCHIM. A
            // missing value reaches GetVersionNumber as null.
            var dbver = config.IsPc ? trans.ExecuteScalar(SQL_DBVERSION_PC)?.ToString() : trans.ExecuteScalar(SQL_DBVERSION_MOBILE)?.ToString();
            if (!int.TryParse(trans.ExecuteScalar(SQL_DBLAND)?.ToString(), out var land))
            {
                land = LandNotDefined;
            }
            DbVersion = new DbInfo(MhFunctions.GetVersionNumber(dbver), config.IsPc==false, land);
            var user = trans.ExecuteScalar(SQL_USER)?.ToString();
            // UserId is set here from the USERNAME option; LoadDbConfiguration extends it later.
            config.SetUserProperty("UserId", user);
        }

        protected void SetNextId(int newId)
        {
            GlobalDbFunctions.SetNextId(newId);
        }
        
        /// <summary>
        /// Rebuilds Anwender and dieserAnwender from the database, trying the current table layout
        /// first and the legacy one if that fill fails. If both fail, it returns with an empty list
        /// and no current Anwender.
        /// </summary>
        protected virtual void LoadDbSettings(IDataTransaction dataTrans, IDbConfiguration configuration)
        {
            Anwender.Clear();
            dieserAnwender = null;
            // new:
            var anwTable = TableFactoryApp.GetTableAnwender(configuration, DbVersion);
            if (!dataTrans.Fill(anwTable, Anwender))
            {
                // the old one...
                anwTable = TableFactoryApp.GetTableAnwenderLegacy(DbVersion);
                if (!dataTrans.Fill(anwTable, Anwender))
                {
                    return;
                }
            }

            foreach (var tmp in Anwender)
            {
                if (IsThisDevice(dataTrans, configuration, tmp))
                {
                    dieserAnwender = tmp;
                    // The counter never drops below the record's Akt_g, but is reset to Akt_g when
                    // it lies past the end of the record's range. With a counter of 7000, Akt_g
                    // 1200 and a range ending at 5000, the maximum 7000 is too high, so the
                    // counter becomes 1200.
                    GlobalDbFunctions.SetNextId(Math.Max(NextId, tmp.Akt_g ?? 0));
                    if (NextId > EAnwender.RangeTo(tmp.Idrange ?? 0))
                    {
                        GlobalDbFunctions.SetNextId(tmp.Akt_g ?? 0);
                    }
                }
                // Credentials come from a per-user "<Name>.xml" in the ini path; this runs for
                // every Anwender, not just this device.
                var userConfig = new AccountBase(Path.Combine(configuration.IniPath, tmp.Name + ".xml"), UnitLogin.GetPw(""));
                if (string.IsNullOrEmpty(userConfig.Account.Username))
                {
                    // Without a stored username, Typ "2" records get the master credentials and
                    // the others use their name, with the lowercased name as password; all of them
                    // get role ROLLE_SYNC.
                    if (tmp.Typ == "2")
                    {
                        tmp.Login.Clientname = UnitDbConstants.GetMasterUser();
                        tmp.Login.Password = UnitDbConstants.GetMasterPw();
                    }
                    else
                    {
                        tmp.Login.Clientname = tmp.Name;
                        tmp.Login.Password = tmp.Name.ToLower();
                    }
                    tmp.Login.Role = "ROLLE_SYNC";
                }
                else
                {
                    tmp.Login.Clientname = userConfig.Account.Username;
                    tmp.Login.Password = userConfig.Account.Password;
                    tmp.Login.Role = userConfig.Account.Role;
                }

                tmp.Login.Username = tmp.Login.Clientname;
                tmp.Login.Server = configuration.DbParams.Server;
                tmp.Login.DbFile = configuration.DbParams.DbFile;
            }

            // falls dieser Anwender nicht gefunden wurde, dann
            // einen (leeren) Anwender anlegen
            if (DieserAnwender == null)
            {
                CreateDummyAnwender(configuration);
            }
        }
        
        /// <summary>
        /// Matches the record name against the configured device name, ignoring case; subclasses
        /// may override this.
        /// </summary>
        protected virtual bool IsThisDevice(IDataTransaction dataTrans, IConfiguration configuration, RecordAnwender anw)
        {
            return anw.Name.Equals(configuration.DeviceName, StringComparison.InvariantCultureIgnoreCase);
        }


        /// <summary>
        /// Logs an error and adds a placeholder for this device with Idrange 99, the current year
        /// and CheckDbFile set. IsPaired stays false, and later code still has a current Anwender.
        /// </summary>
        private void CreateDummyAnwender(IDbConfiguration configuration)
        {
            SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("ANWENDER für diesen Computer nicht gefunden! (SYNC='J'?)"), MhLogEntry.MessageStatus.Fehler, null);
            var tmp = new RecordAnwender
            {
                        Name = configuration.DeviceName, 
                        Idrange = 99,
                        Jahr = (short)DateTime.Today.Year
            };
            tmp.Login.CheckDbFile = true;
            Anwender.Add(tmp);
            dieserAnwender = tmp;
        }

        /// <summary>
        /// Posts one CHANGES row holding the queue as JSON. A failure whose message mentions
        /// CHANGES.ID, reported through the error handler or as an exception, is treated as an ID
        /// collision: the counter is reloaded and the post is repeated with a new ID. Other
        /// failures return false.
        /// </summary>
        private bool WriteCommandQueue(IDataTransaction trans)
        {
            var changes = new RecordChange
                        {
                            Id = GetNextId(trans),
                            Table = tableSettings.GetTableDescription("CHANGES"),
                            UpdateState = RecordBase.UpdateStates.Inserted,
                            State = StateChangesEntry.Queued,
                            Tabid = (int)IdTableStdAnw.CHANGES,
                            Transid = trans.TransId,
                            Referenzid = 0,
                            Data = DataExchange.WriteXmlFromQueue(trans.CommandQueue)

                        };
            try
            {
                if (trans.PostUpdates(changes.Table, changes))
                {
                    return true;
                }
                if (trans.ErrorHandler.LastException != null && trans.ErrorHandler.LastException.Message.Contains("CHANGES.ID"))
                {
                    ReloadNextId(trans);
                    changes.Id = GetNextId(trans);
                    return trans.PostUpdates(changes.Table, changes);
                }
                return false;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("CHANGES.ID"))
                {
                    ReloadNextId(trans);
                    changes.Id = GetNextId(trans);
                    // An exception from this repeated post is not caught here and reaches the
                    // caller.
                    return trans.PostUpdates(changes.Table, changes);
                }
                return false;
            }
        }

        /// <summary>
        /// Moves the counter past IDs already used in CHANGES and TERMINE for this range. With
        /// maximums 1200 and 1350, the Anwender row's AKT_CHANGE and AKT_G become 1350 (only if
        /// AKT_G was lower), and the next ID is at least 1351.
        /// </summary>
        private void ReloadNextId(IDataTransaction trans)
        {
            // Haben wir eine neuere Id in Change "verloren"?
            var idTable = tableSettings.GetTableDescription("MAXID_CHANGES");
            idTable.GetParameterByName("@IdRange").Value = DieserAnwender.Idrange;

            var maxId = Convert.ToInt32(trans.ExecuteScalar(idTable));
            idTable = tableSettings.GetTableDescription("MAXID_TERMINE");
            idTable.GetParameterByName("@IdRange").Value = DieserAnwender.Idrange;
            var maxTerm = Convert.ToInt32(trans.ExecuteScalar(idTable));
            if (maxTerm > maxId)
            {
                maxId = maxTerm;
            }
            var statement = new SqlCommand(@"UPDATE Anwender SET AKT_CHANGE=@Changeid, AKT_G=@Changeid WHERE IDRANGE=@Idrange AND AKT_G<@Changeid"
                .Replace("@Idrange", DieserAnwender.Idrange.ToString())
                .Replace("@Changeid", maxId.ToString()));
            trans.ExecuteCommand(statement, false);
            SetNextId(Math.Max(NextId, maxId + 1));
        }
    }
}
