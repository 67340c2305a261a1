/*
 * Keeps the sketch's draw records, which live in an IRecordHolder, and reacts to changes in their
 * properties. It loads the database tables of the current object only when first needed, lays out
 * the elevation drawing and stores saved search settings as JSON. SetPreparedObjekt picks the
 * object and clears the cached table lists. The lazy properties such as Rauchfaenge and
 * Feuerstaetten then query by that object's Nummer, and GetDBRecordList copies their results into
 * DbRecords. LoadTypeStack is shared state: while it holds any entry, HandlePropertyChange and
 * MoveObjects skip their side effects, so every push needs a matching pop. The Redraw flag is kept
 * in two int fields under a static lock and asks the platform adapter to repaint.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using LorleVel;
using QuaneNo.Base;
using QuaneNo.Records;
using MeldaVex.DBConnection;
using MeldaVex.DBLoader;
using Xamarin.Forms;
using BraneRa;
using MhEntityFramework;
using SCRecords.EntityEnhanced;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.Records.SCVisualizations;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using PDF.Parser.Interfaces;
using PDF.Records.EntityEnhanced;
using PDF.Records.TableEnhanced;
using SketchChim.SCProperties.Appearances;
using SketchChim.SCProperties.Color;
using SketchChim.SCProperties.Comparer;

namespace SketchChim.SCEngine
{
    /// <summary>
    /// DbConn, DevInfo, Controller, Parser, VorlagenDir, DoAfterMove and DoAfterMoveParam are not
    /// declared in this class and are inherited members.
    /// </summary>
    public class DataBaseRecordHolder : DataModulSketchChim
    {
        /// <summary>
        /// Each pass takes its own snapshot through GetRecordsAsList. Null records and records
        /// without a current view property are skipped.
        /// </summary>
        public void ClearClickmarker()
        {
            foreach (ISCDrawRecord rec in GetRecordsAsList())
                rec?.CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();

            foreach (ISCDrawRecord rec in GetRecordsAsList())
                rec?.CurrentViewProperty()?.ClearDrawables<SCCClickmarker>();
        }

        /// <summary>
        /// Liefert eine Kopie der aktuellen Records als Liste.
        /// </summary>
        public List<ISCDrawRecord> GetRecordsAsList()
        {
            // With no holder, an empty list is returned instead of null, so callers can use
            // foreach and LINQ on it without a null check.
            List<ISCDrawRecord> list = new List<ISCDrawRecord>();
            if (Records == null)
                return list;
            // The copy is made under the collection's SyncRoot so it is consistent. Callers then
            // iterate the copy, so records may be added or removed during their loops.
            lock (Records.SyncRoot)
            {
                list = Records.ToList();
            }
            return list;
        }

        /// <summary>
        /// Liefert alle Records des angegebenen Typs.
        /// </summary>
        public IEnumerable<ISCDrawRecord> GetRecordsOfType(StaticPropInfo spi)
        {
            // Unlike GetRecordsAsList, this returns null when there is no record holder. Callers
            // that foreach the result need a holder to be present.
            if (Records == null)
                return null;
            IEnumerable<ISCDrawRecord> result;
            lock (Records.SyncRoot)
            {
                // Where is deferred, so the lock only covers building the query. Each enumeration
                // filters the live collection at that moment, outside the lock.
                result = Records.Where(x => x.GetPropInfoType() == spi);
            }
            return result;
        }

        #region FieldsProperties

        /// <summary>
        /// SaveSettings serializes the Configurations of this object.
        /// </summary>
        public SCPropertiesConfiguration scpc = new SCPropertiesConfiguration();

        /// <summary>
        /// The kind of load in progress. Entries are pushed onto LoadTypeStack.
        /// </summary>
        public enum LoadingType
        {
            FROMFILE,
            FROMDB
        }

        /// <summary>
        /// Used as a nesting counter. While it is not empty, HandlePropertyChange returns after the
        /// uniqueness check and MoveObjects does nothing. Every PushLoadType must be paired with a
        /// PopLoadType.
        /// </summary>
        public List<LoadingType> LoadTypeStack = new List<LoadingType>();

        /// <summary>
        /// Backing field for PreselectedObjekt.
        /// </summary>
        private SCObjekt preselectedObjekt;

        /// <summary>
        /// Lazily loaded table caches. ResetSubTables sets them to null so that the next access
        /// queries the database again.
        /// </summary>
        private RecordList<RecordFeuer> feuerstaetten;
        private RecordList<RecordFang> rauchfaenge;
        
        /// <summary>
        /// When set, this holder owns the prepared object, the records and the view data. Records
        /// and Views delegate to it.
        /// </summary>
        public IRecordHolder RecordHolder;
        /// <summary>
        /// Static, so one lock guards the redraw fields of every instance.
        /// </summary>
        public static object RedrawLock = new object();

        /// <summary>
        /// Stored as int so Interlocked can work on it. 1 means a redraw is pending.
        /// </summary>
        private int redraw;
        /// <summary>
        /// A second pending marker. Because of it, one Redraw = true must be followed by two Redraw
        /// = false assignments before the getter reports false.
        /// </summary>
        private int reredraw;


        public bool DenyLoop =false;
        #endregion FieldsProperties

        #region Public Methods
        /// <summary>
        /// Generiert eine neue ID für die Pdf- protokolle und Sketche in SKIA.
        /// </summary>
        /// <returns></returns>
        public int GetNextDBId()
        {
            // The user's id range. It falls back to 0 when any link in the controller chain is
            // null.
            short idRang = SketchDataObjekt.Controller?.DevInfo?.DbLoader?.DieserAnwender?.Idrange ?? 0;
            // Yields null when no IContentReceiver is registered or it returns no id. The next
            // line turns that case into an exception.
            int? i = DependencyService.Get<MDSharedContent.IContentReceiver>()?.GetNextId(idRang, DbConn);
            if (!i.HasValue)
                throw new InvalidOperationException("Can't receive next ID");
            return i.Value;
        }

        /// <summary>
        /// With a holder, the object goes to the holder, and the local field changes only when null
        /// is passed. Without a holder, only the field is set. In both cases the table caches and
        /// DbRecords are discarded, so later lookups reload for the new object.
        /// </summary>
        public void SetPreparedObjekt(SimpleSCObjekt objekt)
        {
            if (RecordHolder != null)
            {
                RecordHolder?.SetObjekt(objekt);
                if (objekt == null)
                {
                    preparedObjekt = objekt;
                }
                
            }
            else
            {
                preparedObjekt = objekt;
            }



            ResetSubTables();
            // A new dictionary is assigned instead of calling Clear. References to the old
            // dictionary keep their old contents.
            DbRecords = new Dictionary<StaticPropInfo, List<IRecId>>();

        }

        /// <summary>
        /// The holder's object wins. If the holder has none, it receives the locally stored object
        /// and its resulting value is returned. Without a holder, the local field is returned.
        /// </summary>
        public SimpleSCObjekt GetPreparedObjekt()
        {
            if (RecordHolder?.Objekt != null)
            {
                return RecordHolder?.Objekt;
            }
            if (RecordHolder != null && RecordHolder.Objekt == null)
            {
                RecordHolder?.SetObjekt(preparedObjekt);
                return RecordHolder?.Objekt;
            }
            return preparedObjekt;

        }

        /// <summary>
        /// Used only while no holder exists, or as the seed handed to a holder that has no object
        /// yet.
        /// </summary>
        private SimpleSCObjekt preparedObjekt { get; set; }

        /// <summary>
        /// Clears all seven cached table lists. Each lazy getter then queries again on its next
        /// access.
        /// </summary>
        private void ResetSubTables()
        {
            feuerstaetten = null;
            rauchfaenge = null;
            gebaeude = null;
            stockwerke = null;
            rauchfanggruppen = null;
            parteien = null;
            sketches = null;
        }

        #region preselectedObjekt (AbbTel 69982)
        /// <summary>
        /// Das präselektierte Objekt, falls das Programm mit -arg aufgerufen wird.
        /// </summary>
        public SCObjekt PreselectedObjekt
        {
            get => preselectedObjekt;
            // Setting null also clears Startfile on the view model registered as the application
            // resource "vm". The cast throws if that resource is missing or has another type.
            set
            {
                preselectedObjekt = value;

                // Fall zurückgesetzt
                if (value == null)
                    // vm.Startfile zurücksetzen
                    ((SketchDataObjekt)Application.Current.Resources["vm"]).Startfile = null;
            }
        }
        #endregion preselectedObjekt

        /// <summary>
        /// Arguments that begin with "-arg" are ignored. The search is exact, and the first match
        /// becomes PreselectedObjekt. If nothing matches, the previous preselection is left
        /// unchanged. Exceptions are logged and not thrown.
        /// </summary>
        public void SetPreselectedObjekt(string nummer)
        {
            if (nummer.StartsWith("-arg"))
                return;

            try
            {
                RecordList<SCObjekt> rl = GetFilteredObjekte(nummer);

                if (rl == null || rl.Count == 0)
                    return;

                PreselectedObjekt = rl[0];
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }
        /// <summary>
        /// Nur ein von der Objektnummer vorgegebenes, exakt gesuchtes Objekt oder einfach das erste der durchsuchreduktten Datenbank-Objekte allgemein.
        /// </summary>
        public RecordList<SCObjekt> GetFilteredObjekte(string nummer)
        {
            // exact is passed as true, so the number is used without added wildcards.
            try
            {
                // Platforms other than Android and WPF fall through and return null, as do failed
                // loads that throw.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return (RecordList<SCObjekt>)LoadAndroidObjekte(nummer, true);
                    case Device.WPF:
                        return (RecordList<SCObjekt>)LoadObjekte(nummer, true);
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }

            return null;
        }
        #region DbTableNames
        //<summary>Dictionary von StaticPropInfo Type zur Datenbank-Tabelle</summary>
        private static Dictionary<StaticPropInfo, string> DbTableNames = new Dictionary<StaticPropInfo, string>()
        {
            { StaticPropInfo.REC_FEUERSTAETTE, TableFactory.GetDsTableFeuerstaette().Name },
            { StaticPropInfo.REC_VERBINDUNGSSTUECK, TableFactory.GetDsTableFeuerstaette().Name },
            { StaticPropInfo.REC_RAUCHFANG, TableFactory.GetDsTableRauchfang().Name },
            { StaticPropInfo.REC_KEHRTUERCHEN, TableFactory.GetDsTableRauchfang().Name },
            { StaticPropInfo.REC_PUTZTUERCHEN, TableFactory.GetDsTableRauchfang().Name },
            { StaticPropInfo.REC_PARTEI, TableFactory.GetDsTablePartei().Name },
            { StaticPropInfo.REC_RAUCHFANGGRUPPE, TableFactory.GetDsTableRauchfanggruppe().Name },
            { StaticPropInfo.REC_STOCKWERK, TableFactory.GetDsTableStockwerk().Name },
            { StaticPropInfo.REC_OBJEKT, TableFactory.GetDsTableObjekt().Name },
            { StaticPropInfo.REC_GEBAEUDE, TableFactory.GetDsTableGebaeude().Name },
            { StaticPropInfo.REC_SKETCH, TableFactory.GetDsTableSketch().Name }
        };
        #endregion DbTableNames

        /// <summary>
        /// Returns null for a null or unmapped type. Several types share a table: Verbindungsstück
        /// uses the Feuerstätten table, and Kehr- and Putztürchen use the Rauchfang table.
        /// </summary>
        public string GetTableName(StaticPropInfo? spi)
        {
            if (spi.HasValue && DbTableNames.ContainsKey(spi.Value))
                return DbTableNames[spi.Value];

            return null;
        }
        /// <summary>
        /// Marks the start of a load. While the stack is not empty, property-change side effects
        /// and elevation moves are suppressed.
        /// </summary>
        public void PushLoadType(LoadingType lt)
        {
            LoadTypeStack.Add(lt);
        }

        /// <summary>
        /// GetPreparedObjekt is evaluated before the assignment. The new holder is therefore seeded
        /// from the previous holder or from the local field.
        /// </summary>
        public void SetMainHolder()
        {
            RecordHolder = new RecordHolderMainView(GetPreparedObjekt());
        }

        /// <summary>
        /// Does nothing on an empty stack, so an extra pop does not throw.
        /// </summary>
        public void PopLoadType()
        {
            if (LoadTypeStack.Count > 0)
                LoadTypeStack.RemoveAt(LoadTypeStack.Count - 1);
        }

        /// <summary>
        /// Wird gesetzt, falls etwas geändert wurde und neu gezeichnet werden muss.
        /// </summary>
        [JsonIgnore]
        public bool Redraw
        {
            get
            {
                lock (RedrawLock)
                {
                    // Swapping 1 for 1 never changes the field. This is used as an atomic read
                    // that is true when redraw is 1.
                    return Interlocked.CompareExchange(ref redraw, 1, 1) == 1;
                }
            }
            set
            {
                // Exceptions are logged. The flags may then be only partly updated.
                try
                {
                    lock (RedrawLock)
                    {
                        if (value)
                        {
                            // true sets both markers. Sequence: true gives redraw=1 and
                            // reredraw=1. The first false clears only reredraw, and the getter
                            // still returns true. The second false clears redraw.
                            Interlocked.CompareExchange(ref redraw, 1, 0);
                            Interlocked.CompareExchange(ref reredraw, 1, 0);
                            // Resets the bounding-box waits of both views before asking the
                            // platform adapter to repaint.
                            VMSkiaBase.GrundrissBoundingBoxWait.Reset();
                            VMSkiaBase.AufrissBoundingBoxWait.Reset();
                            DependencyService.Get<ISCPlatformAdapter>()?.Repaint();
                        }
                        else if (value == false && reredraw == 1)
                        {
                            // The first false after a true lands here and leaves redraw set.
                            Interlocked.CompareExchange(ref reredraw, 0, 1);
                        }
                        else
                        {
                            // Reached only when reredraw is already 0. Only here does the getter
                            // change to false.
                            Interlocked.CompareExchange(ref redraw, 0, 1);
                        }
                    }
                }
                catch (Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(e);
                }


            }
        }

        /// <summary>
        /// Null while no RecordHolder is set. Code that indexes it directly needs a holder.
        /// </summary>
        public SynchronizedCollection<ISCDrawRecord> Records => RecordHolder?.Records;

        /// <summary>
        /// The getter tolerates a missing holder. The setter throws NullReferenceException without
        /// one.
        /// </summary>
        public List<ISCMainViewData> Views
        {
            // Returns the holder's view data list, or null when there is no holder.
            get => RecordHolder?.ViewDatas;
            set => RecordHolder.ViewDatas = value;
        }

        /// <summary>
        /// Null when no Grundriss view exists or the first one is another class. Throws when Views
        /// itself is null.
        /// </summary>
        public SCGrundrissViewData GrundrissView => Views.FirstOrDefault(x => x.ViewType == ViewType.Grundriss) as SCGrundrissViewData;
        public SCAufrissViewData AufrissView => Views.FirstOrDefault(x => x.ViewType == ViewType.Aufriss) as SCAufrissViewData;

        #endregion

        /// <summary>
        /// Starts as true so the first MoveObjects run lays out the elevation. MoveObjects clears
        /// it in its finally block, and picker changes set it again at the end of
        /// HandlePropertyChange.
        /// </summary>
        [JsonIgnore]
        /// <summary>
        /// Fall eine Bewegung von Zeichnungselementen im Aufriss notwendig ist.
        /// </summary>
        public bool MovingNecessary = true;
        /// <summary>
        /// Container für die aus der Datenbank geladenen Datenbank-Datensätze, die einmalig aus der DB geholt werden müssen und dann in Views gereicht werden sollen
        /// </summary>
        public Dictionary<StaticPropInfo, List<IRecId>> DbRecords = new Dictionary<StaticPropInfo, List<IRecId>>();

        #region Constructor
        /// <summary>
        /// The explicit cast throws InvalidCastException if the controller is not a
        /// ControllerSketchChim.
        /// </summary>
        public DataBaseRecordHolder(DbController cont) : base((ControllerSketchChim)cont)
        { }
        #endregion Constructor
        /// <summary>
        /// Suchen nach den passenden Objekten, für die Auswahl des Startobjektes.
        /// </summary>
        /// <param name="nummer"></param>
        /// <param name="name"></param>
        /// <param name="strasse"></param>
        public void SearchObjekt(string nummer, string name, string strasse)
        {
            // The results replace jahresobjekte, which Jahresobjekte returns when no object is
            // preselected. Any exception, including one from a null argument, is logged and not
            // thrown.
            try
            {
                TableDescription td = null;
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        td = TableFactorySC.GetFilteredObjekteAndroid(DevInfo.DbLoader.DbVersion);
                        td.GetParameterByName("@JAHR").Value = DevInfo.DbLoader.DieserAnwender.Jahr;
                        // Numbers shorter than 10 characters get wildcards on both sides, and
                        // longer ones are matched as given. Example: "123" becomes "%123%", while
                        // "1234567890" is used unchanged. On Android the search is also limited to
                        // the user's year.
                        td.GetParameterByName("@NUMMER").Value = (nummer.Length < 10 ? "%" : "") + nummer + (nummer.Length < 10 ? "%" : "");
                        jahresobjekte = new RecordList<SCObjekt>(DbConn, td);
                        jahresobjekte.Load();
                        break;
                    case Device.WPF:
                        td = TableFactorySC.GetFilteredObjekte(DevInfo.DbLoader.DbVersion);
                        td.GetParameterByName("@NUMMER").Value = (nummer.Length < 10 ? "%" : "") + nummer + (nummer.Length < 10 ? "%" : "");
                        // Spaces become wildcards, so "Haupt str" turns into "%Haupt%str%" and
                        // matches text with anything between the two words.
                        td.GetParameterByName("@ADRESSE").Value = "%" + strasse.Replace(" ", "%") + "%";
                        td.GetParameterByName("@TITELNAME").Value = "%" + name.Replace(" ", "%") + "%";
                        jahresobjekte = new RecordList<SCObjekt>(DbConn, td);
                        jahresobjekte.Load();
                        // Each record is trimmed on its own. A record whose title or address
                        // throws is logged, and the loop goes on with the next one.
                        foreach (SCObjekt o in jahresobjekte)
                        {
                            try
                            {
                                o.Titelname = o.Titelname.Trim();
                                o.Adresse = o.Adresse.Trim();
                            }
                            catch (Exception e)
                            {
                                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        /// <summary>
        /// Alle record-spezifischen Implikationen von Eigenschaftsänderungen im Sketch.
        /// Setzt die überflüssigen Zeichnungselemente auf unbenutzt.
        /// Setzt die Stockwerksbezeichnung fest.
        /// Prüft die Existenz von eventuell neu umbenannten Rauchfanggruppen.
        /// </summary>
        /// <param name="record"></param>
        /// <param name="changedProperty"></param>
        public void HandlePropertyChange(ISCPropertyHolder record, SCProperty changedProperty)
        {
            // The outer try logs any failure and does not rethrow. The MovingNecessary step after
            // the try still runs unless an earlier return left the method.
            try
            {
                //Testet obs es ein eindeutiges feld ist: gleicher Name auf selber Ebene ist nicht erlaubt
                if (changedProperty.IsUnique && changedProperty.Value != null)
                {

                    // The uniqueness check is skipped when the new value equals the initializer
                    // value.
                    if (changedProperty.Value != changedProperty.Initializer?.GetValue())
                    {
                        // Finds other records of the same runtime type whose property with the
                        // same visible name holds the same string. The query is lazy and runs
                        // again on every Count and foreach.
                        IEnumerable<ISCDrawRecord> same = GetRecordsAsList().Where(x => !x.Equals(record) && x.GetType() == record.GetType() && (string)changedProperty.Value == (string)x.GetProperty(changedProperty.Name.VisibleName)?.Value);
                        // When the record has a Gebäude picker, a name clashes only with records
                        // whose chosen building is the same.
                        if (record.GetPicker("Gebäude") != null)
                        {
                            ISCDrawRecord geb = record.GetPicker("Gebäude").GetChosenRec(true);
                            foreach (ISCDrawRecord item in same)
                            {
                                if (item.GetPicker("Gebäude")?.GetChosenRec(true) == geb)
                                {
                                    // A record without an old value, such as a new one, keeps the
                                    // name with a counter instead of being reset. Example: two
                                    // other records named "Keller" in the same building make the
                                    // value "Keller(1)".
                                    if(changedProperty.GetOldValue() == null && changedProperty.Value is string)
                                    {
                                        changedProperty.Value += "(" +(same.Count()-1).ToString()+")";
                                    }
                                    else
                                    {
                                        // An existing record gets its previous value back, and a
                                        // toast tells the user.
                                        changedProperty.Value = changedProperty.GetOldValue();
                                        DependencyService.Get<IViewDependency>().ToastMessage(null, "Diese Bezeichnung ist bereits vorhanden! Die Eingabe wurde zurückgesetzt.", ToastDuration.Long);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a Gebäude picker, a clash with any record of the same type
                            // resets the value.
                            if (same != null && same.Count() > 0)
                            {
                                changedProperty.Value = changedProperty.GetOldValue();
                                DependencyService.Get<IViewDependency>().ToastMessage(null, "Diese Bezeichnung ist bereits vorhanden! Die Eingabe wurde zurückgesetzt.", ToastDuration.Long);
                            }
                        }





                    }
                }

                // During a file or DB load, all reference updates and redraw triggers below are
                // skipped. Only the uniqueness check above has run.
                if (LoadTypeStack.Count > 0)
                    return;

               

                // A changed Gebäude picker copies the chosen building's ObjektNr into the record's
                // Objekt property, if it has one.
                if (changedProperty.Name.ToString().ToUpper() == "GEBÄUDE")
                {
                    if (changedProperty is SCPicker p)
                    {
                        if (p.GetChosenRec(true) != null && record.GetProperty("Objekt")!=null)
                        {
                            try
                            {
                                record.GetProperty("Objekt").Value = p?.GetChosenRec(true)?.GetProperty("ObjektNr").Value;
                            }
                            catch (Exception e)
                            {
                                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                            }

                        }
                    }
                }
                // Turning the north arrow sets the Grundriss view's global rotation. Without that
                // view the method returns at once, so the later steps and the picker flag at the
                // end are skipped.
                if (record is SCNorthArrowRecord && changedProperty.Name.ToString().ToUpper() == "ROTATION")
                {
                    if (GrundrissView == null)
                        return;
                    GrundrissView.GlobalRotation = (float)changedProperty.Value;
                }

                // A property whose name starts with SCID holds another record's id. The record
                // with that id is found, with null and -1 ids never matching. Then every property
                // that refers to that record's dummy type gets the value of its RefName property
                // from it.
                if (changedProperty.Name.ToString().ToUpper().StartsWith("SCID"))
                {
                    ISCDrawRecord rec = GetRecordsAsList().FirstOrDefault(x => x.GetId().HasValue && x.GetId() != -1 && x.GetId() == (int?)changedProperty.Value);
                    if (rec != null)
                        foreach (SCProperty c in record.PropertyList())
                            if (c.RefRec != null)
                                if (c.RefRec.Equals(rec.GetDummyPropInfoType()))
                                    record.GetProperty(c.Name.ToString()).Value = rec.GetProperty(c.RefName).Value;
                }// Setzen von referenzierten Feldern in Records
                else if (record is SCRauchfangRecord && changedProperty.Name.ToString().ToUpper() == "RAUCHFANGGRUPPE")
                {
                    // A chimney whose group name matches no record becomes draggable in the
                    // Grundriss. A matching group record gets the chimney's id and the chimney is
                    // no longer draggable there.
                    SCRauchfangRecord spe = (SCRauchfangRecord)record;
                    ISCDrawRecord rfg =
                        GetRecordsAsList().FirstOrDefault(x => !String.IsNullOrEmpty((string)x.GetProperty("Bezeichnung")?.Value) && SCPE.StrCompareProperties(x.GetProperty("Bezeichnung"), changedProperty));
                    if (rfg == null)
                    {
                        spe.SetDragAndDrop(ViewType.Grundriss, true);
                    }
                    else if (rfg is SCRauchfangGruppeRecord)
                    {
                        ((SCRauchfangGruppeRecord)rfg).AddFang(spe.GetId());
                        spe.SetDragAndDrop(ViewType.Grundriss, false);
                    }

                    // The previous group is found by the old value, excluding the new group, and
                    // the chimney's id is removed from it.
                    ISCDrawRecord rfgOld =
                        GetRecordsAsList().FirstOrDefault(x => (x != rfg) && (
                            !String.IsNullOrEmpty((string)x.GetProperty("Bezeichnung")?.Value) &&
                            SCPE.StrCompare(x.GetProperty("Bezeichnung"), (string)changedProperty.GetOldValue())));
                    if (rfgOld != null)
                        if (rfgOld is SCRauchfangGruppeRecord)
                            ((SCRauchfangGruppeRecord)rfgOld).RemoveFang(spe.GetId());

                    Redraw = true;
                }
                else if (record is SCStockwerkRecord && changedProperty.Name.ToString().ToUpper() == "GEBÄUDE")
                {
                    // When a building with the newly chosen name exists, the floor is no longer
                    // draggable in the Aufriss.
                    SCStockwerkRecord sw = (SCStockwerkRecord)record;
                    ISCDrawRecord geb = GetRecordsOfType(StaticPropInfo.REC_GEBAEUDE)?.FirstOrDefault(x => (!String.IsNullOrEmpty((string)x.GetProperty("Bezeichnung")?.Value) && SCPE.StrCompareProperties(x.GetProperty("Bezeichnung"), changedProperty)));
                    
                    if (geb != null)
                    {

                        SCGebaeudeRecord gebr = (SCGebaeudeRecord)geb;
                        sw.SetDragAndDrop(ViewType.Aufriss, false);
                    }
                    
                }
                else if (changedProperty.RefSCId != null)
                {
                    // Mirrors the id of the referenced record. It takes the first record of the
                    // referenced type whose RefName property equals the new value and stores its
                    // id in the property named by RefSCId, or null if there is none.
                    ISCDrawRecord addition = null;
                    addition = GetRecordsAsList().FirstOrDefault(x =>
                        x.GetPropInfoType().Equals(changedProperty.RefRec) &&
                        x.GetProperty(changedProperty.RefName) != null &&
                        (x.GetProperty(changedProperty.RefName).Value).Equals(changedProperty.Value));
                    record.GetProperty(changedProperty.RefSCId).Value = addition?.GetId();
                }


                // Spreads a rename: in each record, the first property that refers to this record
                // type and property name and still holds the old value gets the new value. Only
                // one property per record is updated.
                if (LoadTypeStack.Count == 0 && changedProperty.InfluencesOtherRecords && Records != null)
                    foreach (ISCDrawRecord s in GetRecordsAsList()) // Änderung von Referenzeinträgen in anderen Records
                    {
                        SCProperty scsp = s.PropertyList()?.FirstOrDefault(x => x.RefRec != null && x.RefRec.Equals(record.GetPropInfoType()) && x.RefName != null && x.RefName.Equals(changedProperty.Name) && x.Value != null && (x.Value).Equals(changedProperty.GetOldValue()));
                        if (scsp != null)
                            scsp.Value = changedProperty.Value;
                    }


                // The background switches to satellite only when the value is boolean true. Null
                // or any other value switches it off.
                if (record is SCGrundrissHintergrund)
                {
                    if (changedProperty?.Name.ToString().ToUpper() == "SATELLITENHINTERGRUND")
                    {
                        if (changedProperty?.Value != null && changedProperty.Value.Equals(true))
                        {
                            ((SCGrundrissHintergrund)record).ChangeBackground(true);
                        }
                        else
                        {
                            ((SCGrundrissHintergrund)record).ChangeBackground(false);
                        }
                    }


                }


                // Changing a building's floors, or renaming a floor, makes fireplaces and chimneys
                // refresh their reference properties.
                if (record is SCGebaeudeRecord)
                {
                    if (changedProperty?.Name.ToString().ToUpper() == "STOCKWERKE")
                    {
                        foreach (ISCDrawRecord feu in GetRecordsOfType(StaticPropInfo.REC_FEUERSTAETTE))
                        {
                            feu.RefreshReferenceProperties();
                        }

                        foreach (ISCDrawRecord reca in GetRecordsOfType(StaticPropInfo.REC_RAUCHFANG))
                        {
                            reca.RefreshReferenceProperties();
                        }
                    }
                }



                if (record is SCStockwerkRecord)
                {
                    if (changedProperty.Name.ToString().ToUpper() == "BEZEICHNUNG")
                    {
                        foreach (ISCDrawRecord feu in GetRecordsOfType(StaticPropInfo.REC_FEUERSTAETTE))
                        {
                            feu.RefreshReferenceProperties();
                        }

                        foreach (ISCDrawRecord reca in GetRecordsOfType(StaticPropInfo.REC_RAUCHFANG))
                        {
                            reca.RefreshReferenceProperties();
                        }
                    }
                }


                // A new fuel type on a chimney makes fireplaces refresh their reference
                // properties.
                if (record is SCRauchfangRecord)
                {
                    if (changedProperty.Name.ToString().ToUpper() == "BRENNSTOFFART")
                    {
                        foreach (ISCDrawRecord feu in GetRecordsOfType(StaticPropInfo.REC_FEUERSTAETTE))
                        {
                            feu.RefreshReferenceProperties();
                        }
                    }
                    else
                    {
                        // Changing a chimney's floor moves the attached fireplaces, Kehrtürchen
                        // and Putztürchen from every lower floor up to the new one. Example: if
                        // the new floor has Reihenfolge 3, items on floors 1 and 2 move to it and
                        // items on floor 3 or higher stay. The int casts throw when Reihenfolge is
                        // not an int.
                        if (changedProperty is SCPicker va && changedProperty.Name.ToString().ToUpper() == "STOCKWERK")
                        {
                            foreach (ISCDrawRecord stock in GetRecordsOfType(StaticPropInfo.REC_STOCKWERK))
                            {
                                int change = (int)stock.GetProperty("Reihenfolge").Value;
                                int now = (int)va.GetChosenRec(true).GetProperty("Reihenfolge").Value;
                                if (change < now)
                                {
                                    List<ISCDrawRecord> changeFeu = GetRecordsOfType(StaticPropInfo.REC_FEUERSTAETTE).Where(x => x.GetPicker("Rauchfang")?.GetChosenRec(true) == record).Where(x => x.GetPicker("Stockwerk")?.GetChosenRec(true) == stock).ToList();
                                    List<ISCDrawRecord> changeKeh = GetRecordsOfType(StaticPropInfo.REC_KEHRTUERCHEN).Where(x => x.GetPicker("Rauchfang")?.GetChosenRec(true) == record).Where(x => x.GetPicker("Stockwerk")?.GetChosenRec(true) == stock).ToList();
                                    List<ISCDrawRecord> changePut = GetRecordsOfType(StaticPropInfo.REC_PUTZTUERCHEN).Where(x => x.GetPicker("Rauchfang")?.GetChosenRec(true) == record).Where(x => x.GetPicker("Stockwerk")?.GetChosenRec(true) == stock).ToList();
                                    for (int i = 0; i < changeFeu.Count(); i++)
                                    {
                                        changeFeu[i].GetProperty("Stockwerk").Value = changedProperty.Value;
                                      
                                    }
                                    for (int i = 0; i < changeKeh.Count(); i++)
                                    {
                                        changeKeh[i].GetProperty("Stockwerk").Value = changedProperty.Value;
                                        
                                    }
                                    for (int i = 0; i < changePut.Count(); i++)
                                    {
                                        changePut[i].GetProperty("Stockwerk").Value = changedProperty.Value;
                                        
                                    }
                                }
                            }

                            foreach (ISCDrawRecord feu in GetRecordsOfType(StaticPropInfo.REC_FEUERSTAETTE))
                            {
                                feu.RefreshReferenceProperties();
                            }

                            
                        }
                    }
                }

                // && binds tighter than ||. The block therefore runs for a fireplace's Rauchfang
                // or Stockwerk picker, for a chimney's Stockwerk change, or for any record whose
                // Gebäude property changed.
                if (record is SCFeuerstaetteRecord && changedProperty is SCPicker && (changedProperty.Name.ToString().ToUpper() == "RAUCHFANG" || changedProperty.Name.ToString().ToUpper() == "STOCKWERK") || (record is SCRauchfangRecord && changedProperty.Name.ToString().ToUpper() == "STOCKWERK" || changedProperty.Name.ToString().ToUpper() == "GEBÄUDE" ))
                {

                    // When a fireplace picks a chimney that no other fireplace points to yet, the
                    // chimney takes over the fireplace's fuel type. The field is marked yellow to
                    // show it was filled in automatically.
                    if (changedProperty is SCPicker x && changedProperty.Name.ToString().ToUpper() == "RAUCHFANG")
                    {
                        if (x?.GetChosenRec(true) != null)
                        {
                            ISCDrawRecord rec = GetRecordsOfType(StaticPropInfo.REC_FEUERSTAETTE)?.FirstOrDefault(f =>
                                f != record && changedProperty.Value == f.GetProperty("Rauchfang").Value);
                            if (rec == null)
                            {
                                x.GetChosenRec(true).GetProperty("Brennstoffart").Value =
                                    record.GetProperty("Brennstoffart").Value;

                                x.GetChosenRec(true).GetProperty("Brennstoffart").Background = SCColor.SCYellow;

                                
                            }
                        }
                    } //Brennstoffart aus Feuerstatten in Rauchfang übertragen
                    // Both the global flag and the record's own redraw are set.
                    Redraw = true; record.ForceRedraw();
                }

                // Floor type changes, and floor changes of Kehr- or Putztürchen, only need a
                // repaint.
                if (record is SCStockwerkRecord && changedProperty.Name.ToString().ToUpper() == "TYP")
                {
                    Redraw = true;
                    record.ForceRedraw();
                } //Kehr- und Pützdings darstellen neu zeichnen

                if (record is SCPutztuerchen && changedProperty.Name.ToString().ToUpper() == "STOCKWERK")
                {
                    Redraw = true;
                    record.ForceRedraw();
                } //Kehr- und Pützdings darstellen neu zeichnen

                if (record is SCKehrtuerchen && changedProperty.Name.ToString().ToUpper() == "STOCKWERK")
                {
                    Redraw = true;
                    record.ForceRedraw();
                } //Kehr- und Pützdings darstellen neu zeichnen

            }







            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }


            // Any picker change marks the elevation layout as out of date for the next MoveObjects
            // call. This also happens when an exception was logged above.
            if (changedProperty is SCPicker)
            {
                MovingNecessary = true;
            }
        }

        /// <summary>
        /// Erstellt die Liste der Eigenschaften einer Klasse als ProperyInfo auf Grund des Tabellennamens (Bsp. Rauchfänge wird zu WNEntity.Records.RecordFang
        /// </summary>
        /// <param name="name">Name der Tabelle</param>
        /// <returns></returns>
        private List<PropertyInfo> GetRecordProperties(string name)
        {
            // Maps four table names to the public instance properties of a record class. Any other
            // name yields an empty list.
            List<PropertyInfo> retval = new List<PropertyInfo>();
            if (name == "Feuerstätten")
            {
                foreach (PropertyInfo rp in typeof(RecordFeuer).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    retval.Add(rp);
            }
            else if (name == "Rauchfänge")
            {
                foreach (PropertyInfo rp in typeof(RecordFang).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    retval.Add(rp);
            }
            else if (name == "Objekte")
            {
                foreach (PropertyInfo rp in typeof(EObjekt).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    retval.Add(rp);
            }
            else if (name == "Emissionen")
            {
                foreach (PropertyInfo rp in typeof(EEmission).GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    retval.Add(rp);
            }

            return retval;
        }



        #region Move graphic objects
        /// <summary>
        /// Markiert die im Aufriss gezeigten Records zur Neukonstruktion.
        /// </summary>
        /// <param name="onlyFeuer">Nur Feuerstätten und Verbindungsstücke markieren.</param>
        public void PrepareMoveObjects(bool onlyFeuer = false)
        {
            // Only records shown in the Aufriss view are marked. Throws when Views is null and
            // returns silently when there is no Aufriss view.
            ISCMainViewData vp = Views.FirstOrDefault(x => x.ViewType == ViewType.Aufriss);
            if (vp == null)
                return;

            // With onlyFeuer, buildings, chimneys, floors and Türchen keep their current geometry.
            if (!onlyFeuer)
            {
                List<SCGebaeudeRecord> gebList = vp.GetShownRecordsOfType<SCGebaeudeRecord>().ToList();
                List<SCRauchfangRecord> fangList = vp.GetShownRecordsOfType<SCRauchfangRecord>().ToList();
                List<SCStockwerkRecord> stockList = vp.GetShownRecordsOfType<SCStockwerkRecord>().ToList();
                List<SCKehrtuerchen> kehrList = vp.GetShownRecordsOfType<SCKehrtuerchen>().ToList();
                List<SCPutztuerchen> putzList = vp.GetShownRecordsOfType<SCPutztuerchen>().ToList();
                gebList.ForEach(x => x.AufrissVP.ReconstructRequested = true);
                fangList.ForEach(x => x.AufrissVP.ReconstructRequested = true);
                stockList.ForEach(x => x.AufrissVP.ReconstructRequested = true);
                kehrList.ForEach(x => x.AufrissVP.ReconstructRequested = true);
                putzList.ForEach(x => x.AufrissVP.ReconstructRequested = true);
            }

            // Fireplaces and connectors are always marked for reconstruction.
            List<SCFeuerstaetteRecord> feuList = vp.GetShownRecordsOfType<SCFeuerstaetteRecord>().ToList();
            List<SCVerbindungsstueck> verbList = vp.GetShownRecordsOfType<SCVerbindungsstueck>().ToList();
            feuList.ForEach(x => x.AufrissVP.ReconstructRequested = true);
            verbList.ForEach(x => x.AufrissVP.ReconstructRequested = true);
        }

        /// <summary>
        /// Verschiebt die Zeichnungelemente im Aufriss, falls eine Bewegung notwendig ist. 
        /// </summary>
        public void MoveObjects()
        {
            try
            {
                // The finally block also runs on these early returns. A call made during a load
                // therefore clears MovingNecessary without laying anything out.
                if (LoadTypeStack.Count > 0 || !MovingNecessary)
                    return;

                
                ISCMainViewData vp = Views.FirstOrDefault(x => x.ViewType == ViewType.Aufriss);
                if (vp == null)
                    return;
                Console.WriteLine("MoveObjectsStart");
                // Buildings are placed from left to right in the order in which the view lists
                // them.
                List<SCGebaeudeRecord> list = vp.GetShownRecordsOfType<SCGebaeudeRecord>().ToList();
                for (int i = 0; i < list.Count(); i++)
                {
                    SCGebaeudeRecord recgebaeude = list[i];
                    // Every building starts with 100 units of width before its chimneys are added.
                    int spaceRequired = 100;
                    // Floors, chimneys and fireplaces belong to a building when their Gebäude
                    // value matches its Bezeichnung.
                    List<SCStockwerkRecord> stockwerkList = vp.GetShownRecordsOfType<SCStockwerkRecord>().Where(x => SCPE.StrCompareProperties(x.GetProperty("Gebäude"), recgebaeude.GetProperty("Bezeichnung"))).ToList();
                    // false sorts before true. Chimneys without a group property come first, then
                    // those without a chosen group, then grouped chimneys by group id and by
                    // position in the group. Chimneys of the same group therefore sit next to each
                    // other.
                    List<SCRauchfangRecord> recList = vp.GetShownRecordsOfType<SCRauchfangRecord>().Where(x => SCPE.StrCompareProperties(x.GetProperty("Gebäude"), recgebaeude.GetProperty("Bezeichnung"))).OrderBy(x => x.GetProperty("Rauchfanggruppe") != null).ThenBy(x => x.GetProperty("Rauchfanggruppe") != null && x.GetPicker("Rauchfanggruppe") ?.GetChosenRec(true) !=null).ThenBy(x => ((SCPicker)x.GetProperty("Rauchfanggruppe"))?.GetChosenRec(true)?.GetId()).ThenBy(x => x.GetIndexInGroup()).ToList();
                    List<SCFeuerstaetteRecord> recFeu = vp.GetShownRecordsOfType<SCFeuerstaetteRecord>().Where(x => SCPE.StrCompareProperties(x.GetProperty("Gebäude"), recgebaeude.GetProperty("Bezeichnung"))).ToList();

                    // Example for a building with one inner chimney, two fireplaces 200 wide on
                    // one floor, and GetSpaceRequiredX of 80: width = 100 + 2 × 250 + 80 = 680.
                    foreach (SCRauchfangRecord recfang in recList)
                    {
                        //Außenkontur für Gebäude bestimmen.
                        if ((bool)recfang.GetProperty("Außen").Value)
                            spaceRequired += SCRauchfangRecord.WALLWIDTH / 2;
                        // The chimney's x offset inside the building. For outer chimneys it
                        // already includes half the wall width.
                        recfang.SpaceOccupied = spaceRequired;


                        // deepest is the largest number of fireplaces on any single floor of this
                        // chimney. max is a per-fireplace width.
                        int deepest = 0;
                        int max = 0;

                        IEnumerable<SCFeuerstaetteRecord> recFeuChambers = recFeu.Where(x => SCPE.StrCompareProperties(x.GetProperty("Rauchfang"), recfang.GetProperty("Bezeichnung")));
                        // The "unused" image is hidden as soon as any fireplace is connected.
                        if (recFeuChambers.Count() > 0)
                        {
                            recfang.GetProperty("Skia_Fang_unbenuetzt").Value = SCAImageInProperties.INVISIBLE;
                        }
                        else
                        {
                            recfang.GetProperty("Skia_Fang_unbenuetzt").Value = "Fang_Unbenuetzt.png";
                        }

                        // The connection floor is shown only when exactly one fireplace is
                        // attached. Otherwise it is cleared.
                        if (recFeuChambers.Count() == 1)
                        {
                            recfang.GetProperty("Anschlussstockwerk").Value = recFeuChambers.First().GetPicker("Stockwerk")?.Chosen?.Text;
                        }
                        else
                        {
                            recfang.GetProperty("Anschlussstockwerk").Value ="";
                        }


                        // Only Standard floors add height, each with half the brick wall's stroke
                        // width. The sum becomes the height of the chimney's outer outline.
                        int spaceFang = 0;
                        foreach (SCStockwerkRecord recstock in stockwerkList)
                        {
                            if ((string)recstock.GetProperty("Typ").Value == "Standard")
                            { // nur die Standard - Stockwerke sollen durchgezählt werden.
                                spaceFang += (int)(recstock.GetSize(ViewType.Aufriss).Height + SCPaint.GetPaint(PAINT.FANG_DUMMY_BRICKWALL_FILL_AUFRISS).StrokeWidth / 2);
                            }
                            // Fireplaces of this chimney on the current floor, matched by the
                            // floor's name in the fireplace's Stockwerk picker.
                            IEnumerable<SCFeuerstaetteRecord> deepfeu = recFeuChambers.Where(x => SCPE.StrComparePicker(recstock.GetProperty("Bezeichnung"), x.GetPicker("Stockwerk")));
                            deepest = deepfeu.Count() > deepest ? deepfeu.Count() : deepest;
                            foreach (SCFeuerstaetteRecord feu in deepfeu)
                            {
                                // Set only once, from the first fireplace found, plus 50. All
                                // fireplaces are spaced by that width.
                                if (max == 0) { max = (int)feu.GetSize(ViewType.Aufriss).Width + 50; }
                            }
                        }
                        // Only the first outer outline is resized. It keeps its width and takes
                        // the summed floor height.
                        SCCAFangAussen outline = recfang.AufrissVP.FindDrawables<SCCAFangAussen>().FirstOrDefault();

                        if (outline != null)
                            outline.SetSize(new SCSize(outline.GetSize(ViewType.Aufriss).Width, spaceFang), ViewType.Auto);

                        //Abstand wird nach Anzahl der Feuerstätten bestimmt.
                        spaceRequired += deepest * max;

                        //Abstand zu Nachbarn
                        spaceRequired += (int)recfang.GetSpaceRequiredX();
                    }

                    // The first building is anchored at x = 0.
                    if (i == 0 && list.Count() >= 1) // erstes gebäude beginnt bei 0
                    {
                        list[i].AufrissXStart = 0;
                    }

                    // The next building starts after this one's width plus a fixed gap of 350.
                    // Example: a start of 0 and a width of 680 place the next building at 1030.
                    if (i + 1 < list.Count())
                    {
                        list[i + 1].AufrissXStart = list[i].AufrissXStart + spaceRequired +350; //das nächste Gebäude wird um den berechneten Abstand verschoben
                    }
                    // The building's final width, used by its own drawing.
                    recgebaeude.SetSpaceRequiredX(spaceRequired);
                }

                //In jedem Fall Repaint nach, Aktualisierung der Breiten notwendig
                Redraw = true; Redraw = true;
                ((ISCPaintedViewData)vp).BoundingBoxesCorrect = false;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
            finally
            {
                // Runs on every path, so the layout is recomputed only after the next picker
                // change or an explicit reset.
                MovingNecessary = false;
            }
            // Not reached when one of the early returns left the method.
            Console.WriteLine("MoveObjectsEnd");
        }
        #endregion Move graphic objects
        #region DataBase
        /// <summary>
        /// Rückgabe der angeforderten Tabelle aus der MV auf Anforderung vom Drawrecord oder SCProperty. Falls Liste der Tabelle nicht geladen ist, wird dies hier als Initialisierung getan. Sonst kommt die geladene Liste zurück.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public List<IRecId> GetDBRecordList(StaticPropInfo? table)
        {
            // A list is cached only when FindList succeeds. A null result is not stored, so the
            // next call tries again.
            if (!table.HasValue)
                return null;
            if (!DbRecords.ContainsKey(table.Value))
            {
                if (FindList(table.Value) == null)
                    return null;
                // FindList runs a second time here and builds a new copy. The cached value is that
                // copy, not the one checked above.
                DbRecords.Add(table.Value, FindList(table.Value));
            } //Wenn die Liste nicht geladen ist, dann lade Sie.
            return DbRecords[table.Value];
        }

        /// <summary>
        /// Only Putz- and Kehrtürchen reinterpret values. All other types get the value back
        /// unchanged.
        /// </summary>
        public static string Interpret(RecType rectype, string name, string value)
        {
            if (rectype.Reference == StaticPropInfo.REC_PUTZTUERCHEN)
                return SCPutztuerchen.Interpret(name, value);
            if (rectype.Reference == StaticPropInfo.REC_KEHRTUERCHEN)
                return SCKehrtuerchen.Interpret(name, value);
            return value;
        }

        /// <summary>
        /// Returns new copies of the lazily loaded lists. Connectors share the fireplace list, and
        /// Kehr- and Putztürchen share the chimney list. When a lazy list is null, for example with
        /// no prepared object, the List constructor throws, and the method logs it and returns
        /// null.
        /// </summary>
        private List<IRecId> FindList(StaticPropInfo table)
        {
            try
            {
                switch (table)
                {
                    // Objects come from Jahresobjekte, which does not depend on the prepared
                    // object.
                    case StaticPropInfo.REC_OBJEKT: return new List<IRecId>(Jahresobjekte);
                    case StaticPropInfo.REC_VERBINDUNGSSTUECK: return new List<IRecId>(Feuerstaetten);
                    case StaticPropInfo.REC_FEUERSTAETTE: return new List<IRecId>(Feuerstaetten);
                    case StaticPropInfo.REC_RAUCHFANGGRUPPE: return new List<IRecId>(Rauchfanggruppen);
                    case StaticPropInfo.REC_PARTEI: return new List<IRecId>(Parteien);
                    case StaticPropInfo.REC_GEBAEUDE: return new List<IRecId>(Gebaeude);
                    case StaticPropInfo.REC_STOCKWERK: return new List<IRecId>(Stockwerke);
                    case StaticPropInfo.REC_RAUCHFANG: return new List<IRecId>(Rauchfaenge);
                    case StaticPropInfo.REC_KEHRTUERCHEN: return new List<IRecId>(Rauchfaenge);
                    case StaticPropInfo.REC_PUTZTUERCHEN: return new List<IRecId>(Rauchfaenge);
                    case StaticPropInfo.REC_SKETCH: return new List<IRecId>(Sketches);
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }

            return null;
        }

        /// <summary>
        /// A failed load shows an alert only when the list has a table description. The calling
        /// getters have already cached the list, so it is not reloaded until ResetSubTables runs.
        /// </summary>
        private void LoadWithAlertOnFail(IRecordList rl)
        {
            if (rl.Load() == false)
                if (rl.Table != null)
                    DependencyService.Get<IViewDependency>().Alert("Datenbankfehler", "Die Tabelle " + rl.Table.Tablename + " konnte in der Datenbank nicht geladen werden. Verwenden Sie die aktuellste Datenbank-Version?",
                        false, MDPlattformAdapter.ALERTID.TABLE_NOT_LOADED, new MDPlattformAdapter.ErrorReceiver(), null);

        }

        #region SQLDevelop


        #region SQLIndividuallyLoad: Rauchfänge, Feuerstätten, Objekt, Emissionen, Gebäude, Stockwerke

        //Holt alle Rauchfänge aus der DB in die Liste, falls noch nicht geschehen.
        private RecordList<RecordFang> Rauchfaenge
        {
            // Returns null while no object is prepared. Otherwise it loads once, filtered by the
            // object's Nummer, and reuses the list until ResetSubTables.
            get
            {
                if (GetPreparedObjekt() != null)
                    if (rauchfaenge == null)
                    {
                        // Rauchfänge aus der VME laden
                        TableDescription tdRauchfang = TableFactorySC.GetRauchfaenge(DevInfo.DbLoader.DbVersion);
                        tdRauchfang.GetParameterByName("@OBJEKT").Value = GetPreparedObjekt().Nummer;
                        rauchfaenge = new RecordList<RecordFang>(DbConn, tdRauchfang);
                        LoadWithAlertOnFail(rauchfaenge);
                    }
                return rauchfaenge;
            }
        }

        //Holt alle Feuerstätten aus der DB in die Liste, falls noch nicht geschehen.
        private RecordList<RecordFeuer> Feuerstaetten
        {
            // Same lazy rules as Rauchfaenge, using the fireplace query.
            get
            {
                if (GetPreparedObjekt() != null)
                    if (feuerstaetten == null)
                    {
                        TableDescription tdFeuerstaette = TableFactorySC.GetFeuerstaetten(DevInfo.DbLoader.DbVersion);
                        tdFeuerstaette.GetParameterByName("@OBJEKT").Value = GetPreparedObjekt().Nummer;
                        feuerstaetten = new RecordList<RecordFeuer>(DbConn, tdFeuerstaette);
                        LoadWithAlertOnFail(feuerstaetten);
                    }
                return feuerstaetten;
            }
        }


        //Holt alle Gebäude aus der DB in die Liste, falls noch nicht geschehen.
        private RecordList<PGebaeude> gebaeude;
        private RecordList<PGebaeude> Gebaeude
        {
            // Loads the buildings of the prepared object once, with the number passed as
            // @OBJEKTNR.
            get
            {
                if (GetPreparedObjekt() != null)
                    if (gebaeude == null)
                    {
                        TableDescription tdGebaeude = TableFactorySC.GetGebaeude(DevInfo.DbLoader.DbVersion);
                        tdGebaeude.GetParameterByName("@OBJEKTNR").Value = GetPreparedObjekt().Nummer;
                        gebaeude = new RecordList<PGebaeude>(DbConn, tdGebaeude);
                        LoadWithAlertOnFail(gebaeude);
                    }
                return gebaeude;
            }
        }


        //Holt alle Stockwerke aus der DB in die Liste, falls noch nicht geschehen.
        private RecordList<PStockwerk> stockwerke;
        private RecordList<PStockwerk> Stockwerke
        {
            // The guard reads Gebaeude, so asking for floors loads the buildings first.
            get
            {
                if (Gebaeude != null)
                    if (stockwerke == null)
                    {
                        TableDescription tdStockwerk = TableFactorySC.GetStockwerke(DevInfo.DbLoader.DbVersion);
                        tdStockwerk.GetParameterByName("@OBJEKTNR").Value = GetPreparedObjekt().Nummer;
                        stockwerke = new RecordList<PStockwerk>(DbConn, tdStockwerk);
                        LoadWithAlertOnFail(stockwerke);
                    }
                return stockwerke;
            }
        }

        private RecordList<PRauchfanggruppe> rauchfanggruppen;
        private RecordList<PRauchfanggruppe> Rauchfanggruppen
        {
            // Like Stockwerke, the guard reads Gebaeude before the groups are queried.
            get
            {
                if (Gebaeude != null)
                    if (rauchfanggruppen == null)
                    {

                        TableDescription tdRauchfanggruppe = TableFactorySC.GetRauchfanggruppen(DevInfo.DbLoader.DbVersion);
                        tdRauchfanggruppe.GetParameterByName("@OBJEKTNR").Value = GetPreparedObjekt().Nummer;
                        rauchfanggruppen = new RecordList<PRauchfanggruppe>(DbConn, tdRauchfanggruppe);
                        LoadWithAlertOnFail(rauchfanggruppen);
                    }
                return rauchfanggruppen;
            }
        }


        //Holt Parteien aus der DB in die Liste, falls noch nicht geschehen.
        private RecordList<SCPartei> parteien;
        private RecordList<SCPartei> Parteien
        {
            get
            {
                if (GetPreparedObjekt() != null)
                    if (parteien == null)
                    {
                        // Parties come from the PDF table factory, and the parameter is named
                        // @Objekt.
                        TableDescription td = TableFactoryPdf.GetTableObjPartei(DevInfo.DbLoader.DbVersion);
                        td.GetParameterByName("@Objekt").Value = GetPreparedObjekt().Nummer;
                        parteien = new RecordList<SCPartei>(DbConn, td);
                        LoadWithAlertOnFail(parteien);
                    }
                return parteien;
            }
        }


        /// <summary>
        /// Holt Sketches aus der DB in die Liste, falls noch nicht geschehen.
        /// </summary>
        private RecordList<PSketch> sketches;
        private RecordList<PSketch> Sketches
        {
            get
            {
                // On an exception an empty list is cached instead. Later calls return it without
                // querying again until ResetSubTables.
                try
                {
                    if (GetPreparedObjekt() != null)
                        if (sketches == null)
                        {
                            TableDescription tdSketch = TableFactorySC.GetSketches(DevInfo.DbLoader.DbVersion);
                            tdSketch.GetParameterByName("@OBJEKTNR").Value = GetPreparedObjekt().Nummer;
                            sketches = new RecordList<PSketch>(DbConn, tdSketch);
                            LoadWithAlertOnFail(sketches);
                        }
                }
                catch (Exception e)
                {
                    sketches = new RecordList<PSketch>();
                    SingletonProvider<MhErrorLogger>.Instance.Add(e);
                }
                return sketches;
            }
        }

        //Holt die Jahresobjekte aus der DB in die Liste, falls noch nicht geschehen.
        private RecordList<SCObjekt> jahresobjekte;
        public RecordList<SCObjekt> Jahresobjekte
        {
            get
            {
                // A preselected object always wins, as a new single-item list on each call. The
                // cached search results are left untouched.
                if (PreselectedObjekt != null)
                {
                    RecordList<SCObjekt> probjects = new RecordList<SCObjekt>();
                    probjects.Add(PreselectedObjekt);
                    return probjects;
                }

                // Without a cache, an empty number turns into the pattern "%%", so all objects are
                // loaded. On other platforms the result stays null.
                if (jahresobjekte == null)
                    switch (Device.RuntimePlatform)
                    {
                        case Device.Android:
                            jahresobjekte = (RecordList<SCObjekt>)LoadAndroidObjekte("");
                            break;
                        case Device.WPF:
                            jahresobjekte = (RecordList<SCObjekt>)LoadObjekte("");
                            break;
                    }

                return jahresobjekte;
            }
        }

        /// <summary>
        /// Runs the given SQL text as a table query. Returns the loaded records, or null when
        /// loading fails.
        /// </summary>
        public IEnumerable<SCOVRecordFields> GetArbitraryTable(string select)
        {
            RecordList<SCOVRecordFields> rl = new RecordList<SCOVRecordFields>(DbConn, GetArbitraryTable(base.Controller.DevInfo.DbLoader.DbVersion, select));
            return rl.Load() ? rl : null;
        }

        private static TableDescription GetArbitraryTable(DbInfo dbInfo, string select)
        {
            TableDescription td = new TableDescription("VISUALIZATION")
            {
                AutoGenerateChangeSql = true,
                RecordType = typeof(SCOVRecordFields),
                FirstFieldIndex = 0,
                DbInfo = dbInfo
            };
            // Splits at the first upper-case "WHERE" if it is not at the start. Example: "SELECT a
            // FROM t WHERE b=1" gives the select "SELECT a FROM t " and the condition "WHERE b=1".
            // A lower-case "where" is not split.
            if (select.IndexOf("WHERE", StringComparison.Ordinal) > 0)
            {
                td.SqlSelect = select.Substring(0, select.IndexOf("WHERE", StringComparison.Ordinal));
                td.SqlCondition = select.Substring(select.IndexOf("WHERE", StringComparison.Ordinal));
            }
            else
            {
                td.SqlSelect = select;
            }
            return td;
        }
        /// <summary>
        /// Gibt einstweilen die LIste der Scov zurück in dem Fall einer Visualization mit Searchforms ohne Mapview (Visualization one)
        /// </summary>
        public RecordList<SCOVObjekt> ScovosRL => scovos;
        /// <summary>
        /// Cache filled by LoadScovos. ScovosRL exposes it without loading.
        /// </summary>
        private RecordList<SCOVObjekt> scovos;
        /// <summary>
        /// Loads lazily only on WPF. On other platforms it stays null unless LoadScovos is called
        /// directly.
        /// </summary>
        public IEnumerable<SCOVObjekt> Scovos
        {
            get
            {
                if (scovos == null)
                    if (Device.RuntimePlatform == Device.WPF)
                        scovos = LoadScovos() as RecordList<SCOVObjekt>;
                return scovos;
            }
        }

        /// <summary>
        /// Always queries again and replaces the cache. The result of Load is not checked.
        /// </summary>
        public IRecordList LoadScovos()
        {
            TableDescription td = TableFactorySCWindows.GetScovos(DevInfo.DbLoader.DbVersion);
            scovos = new RecordList<SCOVObjekt>(DbConn, td);
            scovos.Load();
            return scovos;
        }
        /// <summary>
        /// exact passes the number as given. Otherwise it is wrapped as "%nummer%".
        /// </summary>
        public IRecordList LoadObjekte(string nummer, bool exact = false)
        {
            TableDescription td = TableFactorySC.GetObjekteSelection(DevInfo.DbLoader.DbVersion);
            td.GetParameterByName("@NUMMER").Value = exact ? nummer : "%" + nummer + "%";

            RecordList<SCObjekt> rlo = new RecordList<SCObjekt>(DbConn, td);
            // Hauptobjekte aus der DB laden
            LoadWithAlertOnFail(rlo);
            return rlo;
        }
        /// <summary>
        /// Title and address are set to "%", so on Android only the number filters the result.
        /// </summary>
        public IRecordList LoadAndroidObjekte(string nummer, bool exact = false)
        {
            TableDescription td = TableFactorySC.GetFilteredObjekte(DevInfo.DbLoader.DbVersion);
            td.GetParameterByName("@NUMMER").Value = exact ? nummer : "%" + nummer + "%";
            td.GetParameterByName("@TITELNAME").Value = "%";
            td.GetParameterByName("@ADRESSE").Value = "%";
            RecordList<SCObjekt> rlo = new RecordList<SCObjekt>(DbConn, td);
            // Hauptobjekte aus der DB laden
            LoadWithAlertOnFail(rlo);
            return rlo;
        }

        #endregion SQLIndividuallyLoad: Rauchfänge, Feuerstätten, Objekt, Emissionen, Gebäude, Stockwerke



        #endregion SQLDevelop



        /// <summary>
        /// Reagiert auf Änderungen der Record-Sammlung und stößt das Neuzeichnen an.
        /// </summary>
        private void OnRecordsChange(ISCDrawRecord rec, CollectionChange cc)
        {
            // Calls with a null record, such as those from RemoveAll and ClearRecords, end here
            // and trigger no redraw.
            if (rec == null)
                return;

            // AfterDeletion runs before the initialization check, so uninitialized records are
            // still cleaned up.
            if (cc == CollectionChange.ONREMOVE)
                rec.AfterDeletion();

            // Records that are not yet initialized trigger no repaint.
            if (!rec.IsInitialized(false))
                return;

            Redraw = true;
            rec.ForceRedraw();
        }

        /// <summary>
        /// Notification and AfterDeletion happen only when the holder removed the record.
        /// </summary>
        public bool DeleteRecord(ISCDrawRecord rec)
        {
            if (RecordHolder.DeleteRecord(rec))
            {
                OnRecordsChange(rec, CollectionChange.ONREMOVE);
                return true;
            }
            return false;
        }
        /// <summary>
        ///     Ersetzt den alten Record durch einen neuen.
        /// </summary>
        /// <returns></returns>
        public bool ReplaceRecord(ISCDrawRecord rec_delete, ISCDrawRecord rec_new)
        {
            // The result of the delete is not checked, and the method always returns true.
            if (rec_delete != null)
                RecordHolder.DeleteRecord(rec_delete);
            RecordHolder.AddRecord(rec_new);
            OnRecordsChange(rec_new, CollectionChange.ONREPLACE);
            if (rec_delete != null)
            {
                // Updates every picker that pointed at the old record to the new record's
                // Bezeichnung. The Aufriss and Grundriss parent links are moved to the new record
                // too. The live collection is iterated without taking its lock.
                foreach (ISCDrawRecord rec in RecordHolder.Records)
                {
                    foreach (SCProperty scp in rec.PropertyList())
                    {
                        if (scp is SCPicker p)
                            if (rec_delete == p?.GetChosenRec(false))
                            {
                                ((SCPicker)scp).RefreshPicker();
                                ((SCPicker)scp).Value = rec_new.GetProperty("Bezeichnung").Value;
                            }
                    }

                    if (rec.GetParent(ViewType.Aufriss) == rec_delete)
                    {
                        rec.ParentAufriss = rec_new;
                    }

                    if (rec.GetParent(ViewType.Grundriss) == rec_delete)
                    {
                        rec.ParentGrundriss = rec_new;
                    }
                }

                
            }
                Redraw = true;
                return true;
        }

        /// <summary>
        ///     Entfernt alle Drawables nach Typ aus dem Container.
        /// </summary>
        /// <returns></returns>
        public bool RemoveAll<T>()
        {
            bool retFlag = false;
            // Goes backwards so that RemoveAt does not shift items not yet visited. The removal
            // bypasses the holder, and OnRecordsChange gets a null record, so AfterDeletion is not
            // called for the removed items.
            for (int i = Records.Count() - 1; i >= 0; i--)
                if (Records[i] is T)
                {
                    Records.RemoveAt(i);
                    retFlag = true;
                }
            if (retFlag)
            {
                OnRecordsChange(null, CollectionChange.ONCLEAR);
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Fügt Record hinzu.
        /// </summary>
        /// <returns></returns>
        public bool AddRecord(ISCDrawRecord rec)
        {
            // Returns true and notifies only when the holder accepts the record.
            if (RecordHolder.AddRecord(rec))
            {
                OnRecordsChange(rec, CollectionChange.ONADD);
                return true;
            }

            // Creates a Kehrtürchen and a Putztürchen for a chimney the holder did not accept. The
            // constructors run inside a FROMDB load marker, so their property changes skip side
            // effects. InitRecord and the link to the chimney run after the pop.
            if (rec is SCRauchfangRecord)
            { // Neue SCRauchfänge bei Konstrutkion müssen Putz und Kehrtürchen mit initialisieren
                PushLoadType(LoadingType.FROMDB);
                SCKehrtuerchen kehr = new SCKehrtuerchen(null);
                SCPutztuerchen put = new SCPutztuerchen(null);
                PopLoadType();
                kehr.InitRecord();
                put.InitRecord();
                kehr.GetProperty("Rauchfang").Value = (rec);
                put.GetProperty("Rauchfang").Value = (rec);
            }

            Redraw = true;
            return false;
        }

        /// <summary>
        ///     Fügt ein neues Objekt mit der ersten Oragininalklasse des Parameters ein nach dem ReplaceFirst-Prinzip.
        /// </summary>
        /// <returns></returns>
        public bool ReplaceFirstFoundRecord(ISCDrawRecord rec)
        {
            // Notifies only when the holder replaced a record.
            if (RecordHolder.ReplaceFirstFoundRecord(rec))
            {
                OnRecordsChange(rec, CollectionChange.ONREPLACE);
                return true;
            }
            return false;
        }

        public void ClearRecords()
        {
            // A missing holder is tolerated, and the notification with a null record does nothing.
            RecordHolder?.Clear();
            OnRecordsChange(null, CollectionChange.ONCLEAR);

        }

        /// <summary>
        /// Passed to OnRecordsChange. Only ONREMOVE has its own handling there.
        /// </summary>
        public enum CollectionChange
        {

            ONADD,
            ONREMOVE,
            ONREPLACE,
            ONCLEAR,
        }

        /// <summary>
        /// Inserts through RecordHolderBase into the given list and notifies as an addition.
        /// </summary>
        public void InsertIntoViewAtDummy(SynchronizedCollection<ISCDrawRecord> list, string typ, ISCDrawRecord rec)
        {
            RecordHolderBase.InsertAtDummy(list, typ, rec);
            OnRecordsChange(rec, CollectionChange.ONADD);

        }

        public void RemoveFromView(ViewType vt, ISCDrawRecord rec)
        {
            // Removes the record only from the chosen view's shown records, under their lock. The
            // notification still calls the record's AfterDeletion.
            ISCMainViewData vp = RecordHolder.ViewDatas.FirstOrDefault(x => x.ViewType == vt);
            if (vp == null)
                return;
            lock (vp.ShownRecords.SyncRoot)
            {
                vp.ShownRecords.Remove(rec);
            }

            OnRecordsChange(rec, CollectionChange.ONREMOVE);

        }

        /// <summary>
        ///     Aufruf falls die im VP liegenden Collections vollständig neu zu setzen sind.
        ///     Klassischer Fall: Aus einer vorgegebenen Struktur sollen Viewdaten anderer VPs erstellt werden.
        ///     Hiermit wird versucht die Viewdaten auf die vom Record vorgegebenen Sichtbarkeit im aktuellen VP einzustellen.
        ///     Damit eröffnet sich nach dem Initialen Zugriff auf den Record die Möglichkeit, die im Datensatz gesetzten Änderungen, die auch in anderen
        ///     VPs auszuüben wäre im jetzigen VP umzustellen. Bsp.: Ändern von Bezeichnungen in MV via ISCVTROL oder Prop-grid.
        /// </summary>
        public void LoadRecordsIntoViews()
        {
            // Does nothing without a holder.
            RecordHolder?.LoadRecordsIntoViews();
        }


        #region Load Visualisation SearchForms

        public List<SCProperty> LoadFromFile(string name, StaticPropInfo visType)
        {
            try
            {
                // The FROMFILE marker keeps property changes made during deserialization from
                // starting side effects. It is popped on both the success and the error path.
                PushLoadType(LoadingType.FROMFILE);
                DirectoryInfo di = Directory.CreateDirectory(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim"));
                DirectoryInfo subdir = null;
                // Only symbol maps and heat maps have a folder. For any other type subdir stays
                // null, GetSearchFilePath throws, and the method logs it and returns null.
                if (visType == StaticPropInfo.SCV_SYMBOLMAP)
                {
                    subdir = Directory.CreateDirectory(Path.Combine(
                        di.FullName, "SavedSMSearches"));
                }
                if (visType == StaticPropInfo.SCV_HEATMAP)
                {
                    subdir = Directory.CreateDirectory(Path.Combine(
                        di.FullName, "SavedHMSearches"));
                }


                // TypeNameHandling.Auto restores the concrete SCProperty subclasses from the type
                // names stored in the file.
                List<SCProperty> list = JsonConvert.DeserializeObject<List<SCProperty>>(File.ReadAllText(GetSearchFilePath(
                        subdir, name, ".scs")),
                        new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.Auto,
                            ObjectCreationHandling = ObjectCreationHandling.Replace
                        });
                PopLoadType();
                return list;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                PopLoadType();
                return null;
            }
        }

        public List<SCPropertyDescriptor> LoadSettings(string name, StaticPropInfo visType)
        {
            try
            {
                // Reads the .scss file written by SaveSettings. The serializer settings match, so
                // type names and shared references are restored.
                DirectoryInfo di = Directory.CreateDirectory(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim"));
                DirectoryInfo subdir = null;
                if (visType == StaticPropInfo.SCV_SYMBOLMAP)
                {
                    subdir = Directory.CreateDirectory(Path.Combine(
                        di.FullName, "SavedSMSearches"));
                }
                if (visType == StaticPropInfo.SCV_HEATMAP)
                {
                    subdir = Directory.CreateDirectory(Path.Combine(
                        di.FullName, "SavedHMSearches"));
                }
                // Returns null when the file is missing, cannot be parsed or the name is rejected,
                // because every exception is logged.
                return JsonConvert.DeserializeObject<List<SCPropertyDescriptor>>(File.ReadAllText(GetSearchFilePath(
                        subdir, name, ".scss")),
                        new JsonSerializerSettings
                        {
                            TypeNameHandling = TypeNameHandling.Objects,
                            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                            ObjectCreationHandling = ObjectCreationHandling.Replace
                        });
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                return null;
            }
        }


        public void SaveSettings(string name, StaticPropInfo visType)
        {
            try
            {
                // Only scpc.Configurations is saved. Type names and reference ids are written so
                // that LoadSettings can rebuild the same object graph.
                string str = JsonConvert.SerializeObject(scpc.Configurations.ToList(), Formatting.Indented,
                    new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.Objects,
                        PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                        TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple
                    });
                DirectoryInfo di = Directory.CreateDirectory(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim"));
                DirectoryInfo subdir = null;
                if (visType == StaticPropInfo.SCV_SYMBOLMAP)
                {
                    subdir = Directory.CreateDirectory(Path.Combine(
                        di.FullName, "SavedSMSearches"));
                }
                if (visType == StaticPropInfo.SCV_HEATMAP)
                {
                    subdir = Directory.CreateDirectory(Path.Combine(
                        di.FullName, "SavedHMSearches"));
                }
                // FileMode.Create replaces an existing save of the same name.
                using (FileStream fs = File.Open(GetSearchFilePath(
                        subdir, name, ".scss"), FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(str);
                    }
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        /// <summary>
        /// Liefert den vollständigen Pfad einer gespeicherten Suche innerhalb des angegebenen Ordners.
        /// </summary>
        private static string GetSearchFilePath(DirectoryInfo subdir, string name, string extension)
        {
            // The base path ends with a separator, so a sibling folder that only shares the
            // prefix, such as "SavedSMSearchesX", does not pass the check.
            string baseDir = Path.GetFullPath(subdir.FullName).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Example: name "a" gives baseDir + "a.scss". A name like "..\\x" resolves outside
            // baseDir and throws ArgumentException below.
            string path = Path.GetFullPath(Path.Combine(baseDir, name + extension));
            if (!path.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Ungültiger Name der Suche: " + name, nameof(name));
            return path;
        }

        #endregion Load Visualisation SearchForms

        #endregion DataBase
        #region Parser
        /// <summary>
        /// The parser works on the current RecordHolder, the controller's data provider and the
        /// template folder.
        /// </summary>
        protected override IParser CreateParser() => new SCParser(RecordHolder, Controller.DataProvider, VorlagenDir);
        /// <summary>
        /// Das Verschieben der Records vom geladenen File in die Datenbank.
        /// </summary>
        /// <returns></returns>
        public bool MoveData(FileInfo scFile, object progresshandler)
        {
            // DoAfterMove is set to AfterMove before the move, and the parser result is passed to
            // it. The cast of progresshandler throws if it is not an IProgressHandler.
            DoAfterMove = AfterMove;
            ParserFileInfo scp = ((SCParser)Parser).MoveData((IProgressHandler)progresshandler, null);
            DoAfterMove?.Invoke(DoAfterMoveParam, scp);
            // Counts as success only when the parser reports MovedBack.
            return scp.Success == ParserSucess.MovedBack;
        }



        /// <summary>
        /// Wird nach dem Verschieben der Daten aufgerufen.
        /// </summary>
        /// <param name="param"></param>
        /// <param name="scp"></param>
        public void AfterMove(object param, ParserFileInfo scp)
        {

        }

        /// <summary>
        /// Unmapped types return null. Types that share a table look in that shared table, for
        /// example Kehrtürchen in the Rauchfang table.
        /// </summary>
        public IRecBase GetRecWithID(StaticPropInfo tablepropInfo, int? scid)
        {
            if(GetTableName(tablepropInfo)==null)
                return null;

            return ((SCParser)Parser)?.GetRecord(GetTableName(tablepropInfo),scid);
        }
        #endregion Parser
    }
}
