/*
 * Represents one floor or roof of a building in the elevation (Aufriss) view. It holds the floor's
 * type, its stack position ("Reihenfolge") and the building it belongs to. Changes to the
 * building, type or cellar flag renumber sibling floors, recount the building's "Stockwerke" and
 * "AnzahlKeller", and ask for a redraw. Dropping a floor uses the nearest building and floor to
 * insert it into the stack. ReconstructAufriss then sizes and places the drawable from the type
 * and stack position. All of this works on the shared record list in SketchDataObjekt and the Dbrh
 * helper.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Menus;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Comparer;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace SketchChim.Records
{
    public class SCStockwerkRecord : SCBaseDBRecord
    {
        /// <summary>
        /// Base floor height in drawing units. The roof height (200 + 80 = 280) and flat-roof
        /// height (200 - 80 = 120) below are derived from it at type initialization.
        /// </summary>
        public static int STANDARDSTOCKWERKHOEHE = 200;
        public static int STANDARDACHHOEHE = (STANDARDSTOCKWERKHOEHE + 80);
        public static int FLACHDACHHOEHE = (STANDARDSTOCKWERKHOEHE - 80);
        /// <summary>
        /// Floor drawable stored in the elevation view data. It is null while AufrissVP or its
        /// container is missing; Initialize creates the container.
        /// </summary>
        private SCCStockwerk sccs { get { return (SCCStockwerk)AufrissVP?.GetContainer(); } }
        /// <summary>
        /// Vertical step between stacked floors: the base height plus the floor border stroke.
        /// ReconstructAufriss multiplies it by Reihenfolge.
        /// </summary>
        protected int stockwerkhoehe { get { return GetStockwerkhoehe(); } }
        /// <summary>
        /// Record chosen in the "Objekt" picker; GetDBOwner returns it as the database owner.
        /// </summary>
        private SCObjektRecord objekt { get { return (SCObjektRecord)GetPicker("Objekt")?.GetChosenRec(true); } }
        [JsonIgnore]
        public string Typ
        {
            get { return (string)GetProperty("Typ")?.Value; }
        }

        [JsonIgnore]
        public bool GotDropped { get; set; }
        [JsonIgnore]
        public bool istDach
        {
            get
            {
                // True only for the three roof type strings. "über Dach" and the floor types give
                // false.
                return ((string)GetProperty("Typ")?.Value == "Spitzdach"
                    || (string)GetProperty("Typ")?.Value == "Schrägdach"
                    || (string)GetProperty("Typ")?.Value == "Flachdach");
            }
        }
        [JsonIgnore]
        public bool CountsAsStockwerk
        {
            get
            {
                // Before Typ has a value, the kind passed to the constructor decides. Afterwards
                // only "Keller" and "Standard" count. OnDrop uses this to step past entries that
                // are neither floors nor roofs.
                if (GetProperty("Typ") == null || GetProperty("Typ").Value == null)
                    return stockart == STOCKWERKART.Keller || stockart == STOCKWERKART.Standard;

                return SCPE.StrCompare(GetProperty("Typ"), "Keller") || SCPE.StrCompare(GetProperty("Typ"), "Standard");
            }
        }
        /// <summary>
        /// Initial kind used by InitStockwerkArt to fill an empty Typ. It is serialized so the kind
        /// survives a JSON round trip.
        /// </summary>
        [JsonProperty]
        private STOCKWERKART stockart;

        /// <summary>
        /// Used by JSON deserialization. Base setup runs, and the private stockart field is filled
        /// from the JSON.
        /// </summary>
        [JsonConstructor]
        public SCStockwerkRecord() : base()
        {

        }
        /// <summary>
        /// id may be null. Without an explicit kind, the floor starts as Standard.
        /// </summary>
        public SCStockwerkRecord(int? id, STOCKWERKART sa = STOCKWERKART.Standard) : base(SCDummyStockwerkRecord.VIEWPROPERTIES, StaticPropInfo.REC_STOCKWERK, id)
        {
            stockart = sa;
        }

        /// <summary>
        /// The fromFile argument is not read. The base gets only the view properties, and the kind
        /// is fixed to Standard.
        /// </summary>
        public SCStockwerkRecord(bool fromFile) : base(SCDummyStockwerkRecord.VIEWPROPERTIES)
        {
            stockart = STOCKWERKART.Standard;
        }
        [JsonIgnore]
        public SCGebaeudeRecord Gebaeude
        {
            get { return (SCGebaeudeRecord)GetPicker("Gebäude")?.GetChosenRec(true); }

        }
        /// <summary>
        /// In the elevation view, a floor's only parent is its building.
        /// </summary>
        public override List<string> GetParentOrderAufriss()
        {
            return new List<string> { "Gebäude" };
        }
        /// <summary>
        /// Base initialization runs first so that AufrissVP and the properties exist before the
        /// container check.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // A container is created only when none exists yet, so repeated initialization keeps
            // the existing drawable.
            if (AufrissVP != null && sccs == null)
            {
                var d = new SCBaseDrawableData(100, 200, ViewType.Aufriss
                    , CLICKTYPE.All, new CLICKTYPE?(CLICKTYPE.All), new PAINT?(PAINT.STOCKWERK_FILL_AUFRISS),
                    new PAINT?(PAINT.STOCKWERK_BORDER_AUFRISS));
                AufrissVP.SetContainer(new SCCStockwerk(ViewType.Aufriss, d, false), this);
            }
            SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
            // Stops before InitStockwerkArt, which reads the Typ property without a null check.
            if (GetProperty("Typ") == null)
            {
                return;
            }
            InitStockwerkArt();
        }

        /// <summary>
        /// Recounts one building's floors by scanning every record. Floors whose "Gebäude" matches
        /// the building's "Bezeichnung" are counted into "Stockwerke", and those also typed
        /// "Keller" into "AnzahlKeller". Example: three linked floors, one of them a cellar, gives
        /// 3 and 1. Roofs are included in the floor count.
        /// </summary>
        protected void SetStockwerke(SCGebaeudeRecord gebaeude)
        {
            // DenyLoop is raised while the two counts are written. It is cleared after the catch,
            // so a logged exception still resets it.
            SketchChim.SCViewModel.SketchDataObjekt.Dbrh.DenyLoop = true;
            try
            {
                gebaeude.GetProperty("Stockwerke").Value = SketchDataObjekt.GetRecordsAsList().OfType<SCStockwerkRecord>().Count(x => SCPE.StrCompareProperties(x.GetProperty("Gebäude"), gebaeude.GetProperty("Bezeichnung")));
                gebaeude.GetProperty("AnzahlKeller").Value = SketchDataObjekt.GetRecordsAsList().OfType<SCStockwerkRecord>().Count(x => (SCPE.StrCompare(x.GetProperty("Typ"), "Keller") && SCPE.StrCompareProperties(x.GetProperty("Gebäude"), gebaeude.GetProperty("Bezeichnung"))));


            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
            }
            SketchChim.SCViewModel.SketchDataObjekt.Dbrh.DenyLoop = false;
        }

        /// <summary>
        /// Runs only when a reconstruct was requested and clears that request at the end. Any
        /// exception is logged and leaves the request set.
        /// </summary>
        protected override void ReconstructAufriss(ISCVisibleMenu selectedMenu)
        {
            try
            {
                if (!AufrissVP.ReconstructRequested)
                    return;

                SCGebaeudeRecord gebaeude = (SCGebaeudeRecord)GetPicker("Gebäude")?.GetChosenRec(true);
                var list = SketchDataObjekt.GetRecordsAsList().OfType<SCStockwerkRecord>().Where(x => x.GetPicker("Gebäude")?.GetChosenRec(true) == gebaeude && gebaeude != null).OrderBy(x => x.GetProperty("Reihenfolge").Value).ToList();

                int index = list.IndexOf(this);
                if (AufrissVP == null || AufrissVP.GetContainer() == null || DependencyService.Get<ISCPlatformAdapter>() == null || GetProperty("Typ")?.Value == null)
                    return;

                // Flachdach is tested first because istDach is also true for it. Flachdach gives
                // 120, the other roofs 280, and every other type 200.
                int height = (string)GetProperty("Typ").Value == "Flachdach" ? FLACHDACHHOEHE : (istDach ? STANDARDACHHOEHE : STANDARDSTOCKWERKHOEHE);
                // Width is the building's elevation width minus two building border strokes, so
                // the floor fits inside the borders. Example: 500 - 2 × 4 = 492. Without a
                // building, the floor keeps its current width.
                SCSize size = new SCSize((gebaeude?.GetSize(ViewType.Aufriss).Width - DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.GEBAEUDE_BORDER_GRUNDRISS).StrokeWidth * 2) ?? sccs.GetSize(ViewType.Auto).Width, height);

                string typ = (string)GetProperty("Typ").Value;
                sccs.SetSize(size, ViewType.Auto);

                // Roof types get a roof color; all other types get a floor color.
                if (istDach)
                    sccs.CreateNewRoofColor((string)GetProperty("Typ").Value);
                else
                    sccs.CreateStockwerkColor((string)GetProperty("Typ").Value);

                ISCDrawRecord father = GetPicker("Gebäude")?.GetChosenRec(true);
                if (father != null)
                {
                    // The local transformation is cleared before the new translation is set.
                    AufrissVP.ResetLokalTransformation();

                    int reihenfolge = ((int?)GetProperty("Reihenfolge").Value).GetValueOrDefault();
                    // Stack offset from the building's top edge: building height minus step ×
                    // Reihenfolge, so higher positions move upward. Example: height 1000, step
                    // 202, Reihenfolge 2 gives 596.
                    float posY_Father = (father == null ? 0 : father.AufrissVP.GetContainer().GetSize(ViewType.Auto).Height + stockwerkhoehe * -reihenfolge);

                    // The floor's top edge is its own height plus one building stroke above the
                    // stack offset. Continuing the example with stroke 2 and height 200: -2 - 200
                    // + 596 = 394. X is shifted right by one stroke.
                    float posY = -DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.GEBAEUDE_BORDER_GRUNDRISS).StrokeWidth - height + posY_Father;
                    AufrissVP.SetTransformation(new SCTransRotScale(new SCTranslation(DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.GEBAEUDE_BORDER_GRUNDRISS).StrokeWidth, posY, false)), GetDummyPropInfoType());
                }
                // Ends the editing state that CreateFromTemplate sets.
                InBearbeitung = false;
                AufrissVP.ReconstructRequested = false;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
            }

        }
        /// <summary>
        /// Only "Value" changes are handled. The base handler runs afterwards even if handling
        /// throws, but the early return in the cellar branch skips both it and PrepareMoveObjects.
        /// </summary>
        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            
            try
            {
                if (propname == "Value")
                {
                    // The property name is compared case-insensitively.
                    if (prop.Name.ToString().ToUpper() == "GEBÄUDE")
                    {
                        if ((string)prop.GetOldValue() != (string)prop.Value)
                        {
                            // The old building is found by matching its "Bezeichnung" against the
                            // previous "Gebäude" value.
                            SCGebaeudeRecord oldGebaeude = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().FirstOrDefault(x => SCPE.StrCompare(x.GetProperty("Bezeichnung"), (string)prop.GetOldValue()));
                            if(oldGebaeude != null)
                            {
                                //alle stockwerke nach diesem "new field - 1"
                                foreach (var x in SketchDataObjekt.GetRecordsAsList().OfType<SCStockwerkRecord>().Where(x => SCPE.StrCompareProperties(x.GetProperty("Gebäude"), oldGebaeude.GetProperty("Bezeichnung")) && SCPE.IntBigger(x.GetProperty("Reihenfolge"), GetProperty("Reihenfolge"))).OrderBy(x => (int)x.GetProperty("Reihenfolge").Value).ToList())
                                {
                                    // Closes the gap in the old building's stack. Example:
                                    // positions 0–3 and this floor at 1 means floors 2 and 3
                                    // become 1 and 2.
                                    x.GetProperty("Reihenfolge").Value = (int?)x.GetProperty("Reihenfolge").Value - 1;
                                }
                                SetStockwerke(oldGebaeude);
                            }
                            
                        }
                        if ((string)prop.GetOldValue() != (string)prop.Value)
                        {

                            // A floor still named "SW" gets a name from the initializer configured
                            // for this record type's "Bezeichnung".
                            if (SCPE.StrCompare(GetProperty("Bezeichnung"), "SW"))
                            {
                                ISCInitValue initer = SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Record?.Reference == GetPropInfoType() && x.Name.VisibleName == "Bezeichnung").GetInitializer();
                                initer.Prepare(this);
                                GetProperty("Bezeichnung").InitWithValue(initer.GetValue());
                            }
                            SketchDataObjekt.Dbrh.Redraw = true;
                            ForceRedraw();
                        }
                        // Recounts the new building and reapplies sizes at the current zoom.
                        if (Gebaeude != null)
                        {
                            SetStockwerke(Gebaeude);
                            ChangeSizesOnZoom(currentZoom, true);
                        }
                    }

                    if (prop.Name.ToString() == "Keller")
                    {
                        if (AufrissVP?.GetContainer() != null)
                        {
                            // Anything other than a boolean true counts as not a cellar.
                            bool isKeller = prop.Value is bool && (bool)prop.Value;
                            sccs?.ChangePaint(isKeller ? PAINT.STOCKWERK_KELLER_FILL_AUFRISS : PAINT.STOCKWERK_FILL_AUFRISS);


                            ISCDrawRecord gebaeude = SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => x is SCGebaeudeRecord && SCPE.StrCompareProperties(x.GetProperty("Bezeichnung"), GetProperty("Gebäude")));
                            // Leaving cellar state while the count is already 0 stops here, so the
                            // count never drops below zero through this path.
                            if (gebaeude != null && (int)gebaeude.GetProperty("AnzahlKeller").Value == 0 && isKeller == false)
                                return;

                            // Adds 1 when the floor becomes a cellar and subtracts 1 otherwise.
                            if (gebaeude != null)
                                gebaeude.GetProperty("AnzahlKeller").Value = (int)gebaeude.GetProperty("AnzahlKeller").Value + (isKeller ? 1 : -1);
                        }
                    }

                    if (prop.Name.ToString() == "Typ")
                    {
                        bool underZero = false;
                        if (Gebaeude?.GetProperty("AnzahlKeller")?.Value != null)
                        {
                            if (Gebaeude?.GetProperty("Stockwerke")?.Value != null)
                            {
                                // Both counts are read before any adjustment below. A floor below
                                // the cellar count (e.g. Reihenfolge 1 with AnzahlKeller 2 gives
                                // -1) is flagged. A null Reihenfolge yields null, and the
                                // comparison is false.
                                var summ = (int?)GetProperty("Reihenfolge").Value - (int)Gebaeude.GetProperty("AnzahlKeller").Value;
                                if (summ < 0)
                                {
                                    underZero = true;
                                }
                            }
                        }

                        if ((string)prop.Value == "Keller" && Gebaeude != null)
                            Gebaeude.GetProperty("AnzahlKeller").Value = (int)Gebaeude.GetProperty("AnzahlKeller").Value + 1;
                        // Changing away from "Keller" lowers the count only when the floor lay
                        // inside the cellar block.
                        if ((string)prop.GetOldValue() == "Keller" && underZero == true && Gebaeude != null)
                            Gebaeude.GetProperty("AnzahlKeller").Value = (int)Gebaeude.GetProperty("AnzahlKeller").Value - 1;
                    }
                    SketchChim.SCViewModel.SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
            }

            base.OnPropertyChanged(prop, propname);
        }
        /// <summary>
        /// Example: a floor border stroke of 2.0 gives 202. The cast truncates a fractional stroke
        /// width.
        /// </summary>
        public static int GetStockwerkhoehe()
        {
            return (STANDARDSTOCKWERKHOEHE + (int)DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.STOCKWERK_BORDER_AUFRISS).StrokeWidth);
        }

        public override object InterpretToDB(object val, SCProperty prop)
        {
            return base.InterpretToDB(val, prop);
        }

        /// <summary>
        /// Passes the current Typ, or null when the property is missing, to the roof color update.
        /// sccs must already exist here.
        /// </summary>
        public override void LoadBeforeDraw()
        {
            base.LoadBeforeDraw();
            sccs.CreateNewRoofColor((string)GetProperty("Typ")?.Value);
        }
        /// <summary>
        /// Returns the "Objekt" picker's choice. An exception is logged and yields null.
        /// </summary>
        public override SCBaseRecord GetDBOwner()
        {
            try
            {
                return objekt;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
                return null;
            }
        }
        public void InitStockwerkArt()
        {
            // Typ is filled only when empty, so a type that was already set or loaded wins over
            // stockart.
            if (GetProperty("Typ").Value == null)
            {
                switch (stockart)
                {
                    case STOCKWERKART.Keller:
                        GetProperty("Typ").Value = "Keller";
                        break;
                    case STOCKWERKART.Standard:
                        GetProperty("Typ").Value = "Standard";
                        break;
                    case STOCKWERKART.Spitzdach:
                        GetProperty("Typ").Value = "Spitzdach";
                        break;
                    case STOCKWERKART.Flachdach:
                        GetProperty("Typ").Value = "Flachdach";
                        break;
                    case STOCKWERKART.Schrägdach:
                        GetProperty("Typ").Value = "Schrägdach";
                        break;
                    case STOCKWERKART.Überdach:
                        // This value is not one of istDach's roof types and does not count as a
                        // floor either.
                        GetProperty("Typ").Value = "über Dach";
                        break;
                }
            }

            // Runs whether or not Typ was just filled.
            sccs.CreateNewRoofColor((string)GetProperty("Typ")?.Value);

        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_STOCKWERK;
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_STOCKWERK;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyStockwerkRecord.MEANINGFULNAME;
        }
        public override string GetMeaningfulArtikel()
        {
            // Grammatical article for the record's display name.
            return "das";
        }
        public override void OnDeletion()
        {
            // Base deletion runs before children are repointed and the stack is renumbered.
            base.OnDeletion();
            try
            {
                //remove Children
                foreach (var rec in SketchDataObjekt.GetRecordsAsList())
                {
                    if (rec?.GetPicker("Stockwerk")?.GetChosenRec(true) == this)
                    {
                        // Each record whose "Stockwerk" picker chose this floor is moved to the
                        // first other available record's name. It gets null when there is none.
                        rec.GetPicker("Stockwerk").Value = rec.GetPicker("Stockwerk")?.GetAvailableRecs()?.FirstOrDefault(x => x != this)?.GetProperty("Bezeichnung")?.Value;
                    }
                }


                // The building is looked up from this floor's "Gebäude" value; the renumbering
                // below matches OnPropertyChanged.
                SCGebaeudeRecord oldGebaeude =  SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().FirstOrDefault(x => SCPE.StrCompare(x.GetProperty("Bezeichnung"), (string)GetProperty("Gebäude").Value));
                if (oldGebaeude != null)
                {
                    //alle stockwerke nach diesem "new field - 1"
                    foreach (var x in SketchDataObjekt.GetRecordsAsList().OfType<SCStockwerkRecord>().Where(x => SCPE.StrCompareProperties(x.GetProperty("Gebäude"), oldGebaeude.GetProperty("Bezeichnung")) && SCPE.IntBigger(x.GetProperty("Reihenfolge"), GetProperty("Reihenfolge"))).OrderBy(x => (int)x.GetProperty("Reihenfolge").Value).ToList())
                    {
                        x.GetProperty("Reihenfolge").Value = (int?)x.GetProperty("Reihenfolge").Value - 1;
                    }
                    SetStockwerke(oldGebaeude);
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
            }
        }
        public override void OnDrop(SCPoint point)
        {
            try
            {
                base.OnDrop(point);
                // Without a drop point, the base handling is the only effect.
                if (point == null)
                    return;
                // The nearest building becomes the floor's building, and the nearest floor becomes
                // the insertion anchor.
                SCGebaeudeRecord b = (SCGebaeudeRecord)SketchDataObjekt.Dbrh.AufrissView.GetNearestRecord<SCGebaeudeRecord>(point);
                GetPicker("Gebäude").SetChosenRec(b, "Bezeichnung");
                SCStockwerkRecord posFinder = (SCStockwerkRecord)SketchDataObjekt.Dbrh.AufrissView.GetNearestRecord<SCStockwerkRecord>(point);

                if (posFinder == null && Gebaeude != null)
                {
                    // With no floor near the point, the last roof in the building's floor list is
                    // used as the anchor.
                    List<SCStockwerkRecord> tmp = new List<SCStockwerkRecord>(Gebaeude.MyStockwerke);
                    tmp.Reverse();
                    posFinder = tmp.FirstOrDefault(x => x.istDach);

                }
                if (Gebaeude != null && posFinder != null)
                {
                    int rf = 0;
                    // Walks back through the list while the anchor is neither a floor nor a roof.
                    // It stops at the first entry.
                    while (posFinder.CountsAsStockwerk == false && posFinder.istDach == false && Gebaeude.MyStockwerke.IndexOf(posFinder) - 1 >= 0)
                    {
                        posFinder = Gebaeude.MyStockwerke[Gebaeude.MyStockwerke.IndexOf(posFinder) - 1];
                    }
                    rf = (int)posFinder.GetProperty("Reihenfolge").Value;

                    var tmpes = SketchDataObjekt.Dbrh?.AufrissView?.GetShownRecordsOfType<SCStockwerkRecord>().Where(x => x != this && x.Gebaeude != null && posFinder.Gebaeude != null && x.Gebaeude == posFinder.Gebaeude).Where(x => x.GetProperty("Reihenfolge")?.Value != null && (int)x.GetProperty("Reihenfolge").Value >= rf);
                    // Every floor of the building at or above the anchor moves up one, and this
                    // floor takes the anchor's old position. Example: floors 0, 1 and roof 2,
                    // dropped near the roof, gives roof 3 and new floor 2.
                    foreach (var y in Gebaeude.MyStockwerke.Where(x => x.GetProperty("Reihenfolge")?.Value != null && (int)x.GetProperty("Reihenfolge").Value >= rf).ToList())
                    {
                        y.GetProperty("Reihenfolge").Value = (int?)y.GetProperty("Reihenfolge").Value + 1;
                    }
                    GetProperty("Reihenfolge").Value = rf;

                    // Marks that this floor was placed by dropping onto an existing stack.
                    GotDropped = true;

                    // The name is regenerated from the configured "Bezeichnung" initializer after
                    // the position is fixed.
                    ISCInitValue initer = SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Record?.Reference == GetPropInfoType() && x.Name.VisibleName == "Bezeichnung").GetInitializer();
                    initer.Prepare(this);
                    GetProperty("Bezeichnung").InitWithValue(initer.GetValue());

                    // A floor inserted at a cellar takes the cellar type.
                    if (posFinder.Typ == "Keller")
                        GetProperty("Typ").Value = "Keller";
                }
                else if (Gebaeude != null)
                    GetProperty("Reihenfolge").Value = Gebaeude.MyStockwerke.Count - 1;
                else
                    GetProperty("Reihenfolge").Value = 0;

                SketchChim.SCViewModel.SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
            }
        }
        public override void CreateFromTemplate(SCPoint skp, ISCDrawRecord reference, ISCPaintedViewData pvd, List<SCProperty> templateProps)
        {

            // The base gets a null point, so the drop handling here does the placement.
            base.CreateFromTemplate(null, reference, pvd, templateProps);
            // Editing state stays on until ReconstructAufriss finishes.
            InBearbeitung = true;
            OnDrop(skp);
            SketchChim.SCViewModel.SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
        }
        /// <summary>
        /// Restricts type choices by stack position; other pickers and types fall through to the
        /// base check.
        /// </summary>
        public override bool ValidatePickerValue(SCPicker myPicker, SCValueDescriptor newChosen)
        {
            if (myPicker?.Name?.VisibleName == "Typ")
            {
                if (newChosen.Text == "Keller")
                {
                    if (Gebaeude == null)
                        return false;
                    if (Gebaeude.GetProperty("AnzahlKeller")?.Value != null)
                    {
                        if (Gebaeude.GetProperty("Stockwerke")?.Value != null)
                        {
                            // Cellar is allowed only at or below the cellar count. Example: with
                            // AnzahlKeller 1, positions 0 and 1 pass and 2 fails. A null
                            // Reihenfolge or missing counts reject.
                            var summ = (int?)GetProperty("Reihenfolge").Value - (int)Gebaeude.GetProperty("AnzahlKeller").Value;
                            if (summ <= 0)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                else if (newChosen.Text == "Spitzdach" || newChosen.Text == "Flachdach" || newChosen.Text == "Schrägdach")
                {
                    if (Gebaeude == null)
                        return false;
                    // A roof is allowed only at position count - 2. Example: five entries allow
                    // only Reihenfolge 3.
                    int summ = Gebaeude.MyStockwerke.Count - 2;
                    if (summ == (int?)GetProperty("Reihenfolge").Value)
                    {
                        return true;
                    }
                    return false;
                }
            }
            return base.ValidatePickerValue(myPicker, newChosen);
        }
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyStockwerkRecord.MENUID;
        }
    }
}
