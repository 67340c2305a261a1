/*
 * Models a chimney record that owns a floor-plan (Grundriss) and an elevation (Aufriss) drawing
 * container and keeps both in step with its properties. Initialize creates the containers and the
 * shared, serialized `handler` drawable data. OnPropertyChanged creates or updates the linked
 * Kehrtuerchen and Putztuerchen records, switches paints and image keys, and derives storey
 * fields, then flags the floor plan for rebuild. The two Reconstruct methods only act while their
 * view's ReconstructRequested flag is set. They size and place the drawings from the chosen
 * storey's position in its picker list, or from this chimney's index in its group's FangIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Appearances;
using SketchChim.SCProperties.Color;
using SketchChim.SCViewData;
using SketchChim.SCProperties.Comparer;

using SketchChim.Menus;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SketchChim.Records
{
    /// <summary>
    /// Chimney record; its linked door records are found by scanning all records rather than being
    /// stored.
    /// </summary>
    public class SCRauchfangRecord : SCBaseDBRecord
    {
        /// <summary>
        /// Full wall width in drawing units; external chimneys reserve half of it, 120 / 2 = 60.
        /// </summary>
        public static int WALLWIDTH = 120;

        /// <summary>
        /// Serialized drawable data shared by Initialize (creation), OnPropertyChanged (fill paint)
        /// and ReconstructAufriss (width and height).
        /// </summary>
        [JsonProperty]
        private ISCBaseDrawableData handler;

        /// <summary>
        /// False whenever this record is invisible in the elevation, whatever the "Putztürchen
        /// vorhanden" flag says.
        /// </summary>
        private bool showPutztuerchen
        {
            get
            {
                return !IsInvisible(ViewType.Aufriss) && (bool) GetProperty("Putztürchen vorhanden").Value;
            }
        }

        private bool showKehrtuerchen
        {
            get
            {
                return !IsInvisible(ViewType.Aufriss) && (bool) GetProperty("Kehrtürchen vorhanden").Value;
            }
        }

        /// <summary>
        /// Looked up afresh on every access: the first SCKehrtuerchen whose "Rauchfang" picker has
        /// chosen this record, or null.
        /// </summary>
        private SCKehrtuerchen Kehrtuerchen
        {
            get
            {
                return SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCKehrtuerchen>()
                    .FirstOrDefault(x => x.GetPicker("Rauchfang")?.GetChosenRec() == this);
            }
        }

        private SCPutztuerchen Putztuerchen
        {
            get
            {
                return SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCPutztuerchen>()
                    .FirstOrDefault(x => x.GetPicker("Rauchfang").GetChosenRec() == this);
            }
        }

        /// <summary>
        /// Null when there is no floor-plan view property; the cast assumes the container
        /// Initialize installed.
        /// </summary>
        private SCCGRauchfang fangContainer
        {
            get { return (SCCGRauchfang) GrundrissVP?.GetContainer(); }
        }

        /// <summary>
        /// Horizontal offset added to the elevation translation in ReconstructAufriss (35 +
        /// SpaceOccupied).
        /// </summary>
        public float SpaceOccupied { get; set; }

        /// <summary>
        /// Gives 0 when "Außen" is missing or false, otherwise half the wall width, 60 for
        /// WALLWIDTH 120.
        /// </summary>
        public int CurrentWallWidth
        {
            get
            {
                if (GetProperty("Außen") == null || !(bool) GetProperty("Außen").Value)
                {
                    return 0;
                }

                return (int) (WALLWIDTH / 2f);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            // A container is only created when the view has none, so containers already present
            // are kept.
            if (GrundrissVP != null && GrundrissVP.GetContainer() == null)
            {
                handler = new SCBaseDrawableData(0,
                    0, ViewType.Grundriss,
                    CLICKTYPE.All, null, PAINT.FANG_BORDER_GRUNDRISS,
                    PAINT.FANG_BORDER_GRUNDRISS);
                GrundrissVP.SetContainer(new SCCGRauchfang(ViewType.Grundriss, handler), this);
            }

            if (AufrissVP != null && AufrissVP.GetContainer() == null)
            {
                // The elevation body starts with the brick-wall stroke width and height 0;
                // ReconstructAufriss sets the real height later.
                handler = new SCBaseDrawableData(DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.FANG_DUMMY_BRICKWALL_FILL_AUFRISS).StrokeWidth,
                    0,
                    ViewType.Aufriss, CLICKTYPE.All, null, PAINT.FANG_EMPTY_FILL_AUFRISS,
                    PAINT.FANG_BORDER_AUFRISS);
                AufrissVP.SetContainer(new SCCARauchfang(ViewType.Aufriss, handler), this);
            }
            
            // `handler` now refers to the data object created last, which is the elevation one
            // when both were created. If neither was created it is the deserialized value, and the
            // call is skipped when that is null.
            handler?.SetBorderPaint(PAINT.FANG_SPECIAL_BRICKWALL_FILL_AUFRISS);

        }

        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                // Only changes to a property's Value are handled; other property notifications go
                // straight to the base class.
                if (propname == nameof(prop.Value))
                {
                    if (prop.Name.ToString() == "Gebäude")
                    {
                        // A missing Kehrtuerchen is created with the loading type pushed to FROMDB
                        // for InitRecord and popped right after, so the push/pop pair must stay
                        // balanced.
                        if (Kehrtuerchen == null)
                        {
                            SCViewModel.SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
                            SCKehrtuerchen newKehrtuerchen = new SCKehrtuerchen(null);
                            newKehrtuerchen.InitRecord();
                            SCViewModel.SketchDataObjekt.Dbrh.PopLoadType();
                            newKehrtuerchen.GetProperty("Rauchfang").Value = GetProperty("Bezeichnung").Value;
                            // The door's storey is the chosen building's first storey with istDach
                            // set; any null along the chain leaves the value null.
                            newKehrtuerchen.GetProperty("Stockwerk").Value =
                                ((SCGebaeudeRecord) GetPicker("Gebäude")?.GetChosenRec())?.MyStockwerke?
                                .FirstOrDefault(x => x.istDach)?.GetProperty("Bezeichnung")?.Value;
                            newKehrtuerchen.GetProperty("Stockwerk").Background = SCColor.SCYellow;
                        }

                        // Because Kehrtuerchen is re-queried here, this block covers a door just
                        // created only once its "Rauchfang" picker resolves to this record.
                        if (Kehrtuerchen != null)
                        {
                            Kehrtuerchen.GetProperty("Gebäude").Value = ((SCPicker) prop).Value;
                            if (Kehrtuerchen.AufrissVP != null)
                            {
                                // Passes the negation of showKehrtuerchen, so the door follows
                                // this chimney's elevation visibility and its "Kehrtürchen
                                // vorhanden" flag.
                                Kehrtuerchen.SetInView(ViewType.Aufriss, !showKehrtuerchen, true);
                            }
                        }

                        // Same create-then-update sequence as for the Kehrtuerchen, but the new
                        // door takes this chimney's own storey rather than the roof storey.
                        if (Putztuerchen == null)
                        {
                            SCViewModel.SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
                            SCPutztuerchen newPutztuerchen = new SCPutztuerchen(null);
                            newPutztuerchen.InitRecord();
                            SCViewModel.SketchDataObjekt.Dbrh.PopLoadType();
                            newPutztuerchen.GetProperty("Rauchfang").Value = GetProperty("Bezeichnung").Value;
                            newPutztuerchen.GetProperty("Stockwerk").Value = GetProperty("Stockwerk").Value;
                            newPutztuerchen.GetProperty("Stockwerk").Background = SCColor.SCYellow;
                        }

                        if (Putztuerchen != null)
                        {
                            Putztuerchen.GetProperty("Gebäude").Value = ((SCPicker) prop).Value;
                            if (Putztuerchen.AufrissVP != null)
                            {
                                Putztuerchen.SetInView(ViewType.Aufriss, !showPutztuerchen, true);
                            }
                        }

                        // With a building chosen, the storey resets to that building's storey with
                        // the lowest Reihenfolge, while DuringRefresh is held true. A refresh of the
                        // properties keeps the storey the chimney has.
                        if (!DuringRefresh && GetPicker("Gebäude")?.GetChosenRec() != null)
                        {
                            // Setting DuringRefresh first stops this reset from running again for
                            // any nested change made while the storey is assigned.
                            DuringRefresh = true;
                            GetPicker("Stockwerk").Refresh = true;
                            // Example: storeys of the building with Reihenfolge 2, 0 and 1 are
                            // ordered 0, 1, 2, so the one with 0 is chosen. If no storey matches
                            // the building, the value becomes null.
                            GetPicker("Stockwerk").Value = SCViewModel.SketchDataObjekt.GetRecordsAsList()
                                .OfType<SCStockwerkRecord>().OrderBy(x => (int) x.GetProperty("Reihenfolge").Value)
                                .FirstOrDefault(
                                    x => x.GetPicker("Gebäude")?.GetChosenRec() == GetPicker("Gebäude")?.GetChosenRec())
                                ?.GetProperty("Bezeichnung")?.Value;
                            DuringRefresh = false;
                        }
                    }


                    if (prop.Name.ToString() == "Rauchfanggruppe")
                    {
                        // Choosing a group copies the group's building onto this chimney and
                        // resets rotation to 0; clearing the group changes neither.
                        SCPicker tempPicker = (SCPicker) prop;
                        if (tempPicker.GetChosenRec() != null)
                        {
                            GetProperty("Gebäude").Value = tempPicker?.GetChosenRec()?.GetProperty("Gebäude")?.Value;
                            
                            
                            GetProperty("Rotation").Value = 0;
                        }
                    }

                    if (prop.Name.ToString() == "Außen")
                    {
                        // Shows or hides the first external-wall drawable in the elevation to
                        // match "Außen"; without such a drawable nothing happens.
                        SCCAFangAussen tempDrawBao =
                            FindDrawables<SCCAFangAussen>(ViewType.Aufriss)?.FirstOrDefault();
                        if (tempDrawBao != null)
                        {
                            if ((bool) prop.Value)
                            {
                                tempDrawBao.SetInvisible(false, ViewType.Aufriss);
                            }
                            else
                            {
                                tempDrawBao.SetInvisible(true, ViewType.Aufriss);
                            }
                        }
                    }

                    if (prop.Name.ToString() == "Schalung" || prop.Name.ToString() == "Brennstoffart" ||
                        prop.Name.ToString() == "Durchmesser2")
                    {
                        // This return leaves the whole try block, so a change here without a
                        // floor-plan container also skips PrepareMoveObjects and the reconstruct
                        // request.
                        if (fangContainer == null)
                        {
                            return;
                        }
                        
                        // A missing "Durchmesser2", or a value of -1, selects the rectangular
                        // image variant.
                        bool rectangle = GetProperty("Durchmesser2") == null
                                         || (float) GetProperty("Durchmesser2")?.Value == -1;
                        fangContainer.SwitchImage((string) GetProperty("Brennstoffart").Value,
                            (string) GetProperty("Schalung").Value, rectangle);
                    }

                    // This starts a new if-chain, so a "Brennstoffart" change runs both the image
                    // switch above and this paint switch. The else-if branches below are only
                    // tested for other property names.
                    if (prop.Name.ToString() == "Brennstoffart")
                    {
                        switch (prop.Value as string)
                        {
                            case "F":
                                handler.SetFillPaint(PAINT.FANG_FEST_FILL_AUFRISS);
                                GetProperty("Skia_Brennstoffart").Value = "F";
                                break;
                            case "Ö":
                                handler.SetFillPaint(PAINT.FANG_OEL_FILL_AUFRISS);
                                GetProperty("Skia_Brennstoffart").Value = "Ö";
                                break;
                            case "G":
                                handler.SetFillPaint(PAINT.FANG_GAS_FILL_AUFRISS);
                                GetProperty("Skia_Brennstoffart").Value = "G";
                                break;
                            // The "-" choice stores "X" as its image key, unlike the other three,
                            // which store their own letter; unlisted values change neither paint
                            // nor key.
                            case "-":
                                handler.SetFillPaint(PAINT.FANG_EMPTY_FILL_AUFRISS);
                                GetProperty("Skia_Brennstoffart").Value = "X";
                                break;
                        }
                    }
                    else if (prop.Name.ToString() == "Luftschächte")
                    {
                        // The air-shaft key is set only while "Skia_Symbol" is null or empty; any
                        // unlisted shaft type hides the key image.
                        if (string.IsNullOrEmpty((string) GetProperty("Skia_Symbol").Value))
                        {
                            switch (prop.Value as string)
                            {
                                case "Abluft thermisch":
                                    GetProperty("Skia_Fangaufsatz").Value = "AL";
                                    break;
                                case "Abluft mechanisch":
                                    GetProperty("Skia_Fangaufsatz").Value = "ALM";
                                    break;
                                case "Zuluft thermisch":
                                    GetProperty("Skia_Fangaufsatz").Value = "ZL";
                                    break;
                                case "Zuluft mechanisch":
                                    GetProperty("Skia_Fangaufsatz").Value = "ZLM";
                                    break;
                                default:
                                    GetProperty("Skia_Fangaufsatz").Value = SCAImageInProperties.INVISIBLE;
                                    break;
                            }
                        }
                    }
                    else if (prop.Name.ToString() == "Fangaufsatz")
                    {
                        // Toggles between INVISIBLE and the attachment image only when the symbol
                        // currently holds the other of the two, so any other symbol is left as it
                        // is.
                        if ((bool) prop.Value && (string) GetProperty("Skia_Symbol").Value ==
                            SCAImageInProperties.INVISIBLE)
                        {
                            GetProperty("Skia_Symbol").Value = "Fang_Aufsatz.png";
                        }
                        else if (!(bool) prop.Value && (string) GetProperty("Skia_Symbol").Value ==
                                 "Fang_Aufsatz.png")
                        {
                            GetProperty("Skia_Symbol").Value = SCAImageInProperties.INVISIBLE;
                        }
                    }
                    else if (prop.Name.ToString() == "Putztürchen vorhanden")
                    {
                        if (Putztuerchen?.AufrissVP != null)
                        {
                            Putztuerchen?.SetInView(ViewType.Aufriss, !showPutztuerchen, true);
                        }
                    }
                    else if (prop.Name.ToString() == "Kehrtürchen vorhanden")
                    {
                        if (Kehrtuerchen?.AufrissVP != null)
                        {
                            Kehrtuerchen?.SetInView(ViewType.Aufriss, !showKehrtuerchen, true);
                        }
                    }
                    else if (prop.Name.ToString() == "Stockwerk")
                    {
                        // Equal storey and connection storey clear "Sohlenstockwerk"; otherwise it
                        // copies the storey. The same rule is mirrored in the "Anschlussstockwerk"
                        // branch.
                        if (SCPE.StrCompareProperties(prop, GetProperty("Anschlussstockwerk")))
                        {
                            GetProperty("Sohlenstockwerk").Value = "";
                        }
                        else
                        {
                            GetProperty("Sohlenstockwerk").Value = prop.Value;
                        }

                        // The Putztuerchen storey is filled in only when empty, so a storey
                        // already set on the door is kept.
                        if (Putztuerchen != null && string.IsNullOrEmpty((string) Putztuerchen.GetProperty("Stockwerk").Value))
                        {
                            Putztuerchen.GetProperty("Stockwerk").Value = prop.Value;
                        }
                    }
                    else if (prop.Name.ToString() == "Anschlussstockwerk")
                    {
                        if (SCPE.StrCompareProperties(prop, GetProperty("Stockwerk")))
                        {
                            GetProperty("Sohlenstockwerk").Value = "";
                        }
                        else
                        {
                            GetProperty("Sohlenstockwerk").Value = GetProperty("Stockwerk").Value;
                        }
                    }


                    // Runs after every handled Value change that did not return early, so the
                    // floor plan is rebuilt on the next reconstruct pass.
                    SCViewModel.SketchDataObjekt.Dbrh.PrepareMoveObjects();
                    GrundrissVP.ReconstructRequested = true;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, and the base handler below still runs.
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }

            base.OnPropertyChanged(prop, propname);
        }

        protected override void ReconstructAufriss(ISCVisibleMenu selectedMenu)
        {
            try
            {
                // Every early return leaves ReconstructRequested set, so a later pass tries again;
                // the flag is cleared only after a full layout.
                if (!AufrissVP.ReconstructRequested)
                {
                    return;
                }

                if (AufrissVP?.GetContainer() == null)
                {
                    return;
                }

                SCCARauchfang container = (SCCARauchfang) AufrissVP.GetContainer();
                if (GetPicker("Stockwerk")?.GetAvailableRecs().Count() <= 0
                    || GetPicker("Stockwerk")?.GetAvailableRecs() == null)
                {
                    return;
                }

                ISCDrawRecord chosenStw = GetPicker("Stockwerk")?.GetChosenRec();

                if (chosenStw == null)
                {
                    return;
                }

                // Counts the chosen storey and those listed after it. Example: 4 available storeys
                // with the chosen one at index 1 gives 4 - 1 = 3.
                int usedStockwerkBefore =
                    (GetPicker("Stockwerk")?.GetAvailableRecs().Count() - GetPicker("Stockwerk")
                        ?.GetAvailableRecs().IndexOf(chosenStw)) ?? 0;

                handler.SetWidth(DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.FANG_DUMMY_BRICKWALL_FILL_AUFRISS).StrokeWidth);
                // The body spans usedStockwerkBefore storey heights minus one storey border
                // stroke: with 3 storeys of height h and stroke s, that is 3h - s.
                handler.SetHeight(usedStockwerkBefore * SCStockwerkRecord.GetStockwerkhoehe() - DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.STOCKWERK_BORDER_AUFRISS).StrokeWidth);

                // The external-wall drawable, if present, gets the same height so it lines up with
                // the chimney body.
                ISCBaseDrawableData holeHandler = (AufrissVP.GetDrawables<SCCAFangAussen>()
                    ?.FirstOrDefault())?.GetHandler(ViewType.Auto) as ISCBaseDrawableData;

                if (holeHandler != null)
                {
                    (holeHandler).SetHeight(usedStockwerkBefore * SCStockwerkRecord.GetStockwerkhoehe() 
                        - DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.STOCKWERK_BORDER_AUFRISS).StrokeWidth);
                }

                AufrissVP.ResetLokalTransformation();
                // Shifts the chimney up by all but one of those storeys: for 3 storeys the offset
                // is -2h, and for 1 storey it is 0.
                int positionHeight = -SCStockwerkRecord.GetStockwerkhoehe() * (usedStockwerkBefore - 1);
                AddToLokalTranslation(new SCPoint(35 + SpaceOccupied, positionHeight), ViewType.Aufriss);

                AufrissVP.ReconstructRequested = false;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }

        protected override void ReconstructGrundriss(ISCVisibleMenu selectedMenu)
        {
            try
            {
                if (!GrundrissVP.ReconstructRequested)
                {
                    return;
                }

                SCRauchfangGruppeRecord parentRec = (SCRauchfangGruppeRecord) GetPicker("Rauchfanggruppe")
                    ?.GetChosenRec();

                // Groups lay chimneys out side by side: the x offset is RAUCHFANG_SIZE times this
                // chimney's index in FangIDs. Both axes are offset by half the group rectangle's
                // border width.
                if (parentRec != null && BaseContainer is SCCGRauchfang)
                {
                    // A chimney not listed in FangIDs keeps its previous transformation, yet the
                    // flag below is still cleared.
                    if (parentRec.FangIDs.IndexOf(GetId()) >= 0)
                    {
                        fangContainer.ResetLokalTransformations();

                        float posX = SCCGRauchfang.RAUCHFANG_SIZE *
                                     parentRec.FangIDs.IndexOf(GetId());

                        SCPoint translatePoint = new SCPoint(posX + parentRec
                                                     .FindDrawables<SCRectangle>(ViewType.Grundriss).FirstOrDefault()
                                                     .GetBorderWidth() / 2,
                            parentRec.FindDrawables<SCRectangle>(ViewType.Grundriss)
                                .FirstOrDefault().GetBorderWidth() / 2);

                        fangContainer.SetInGroupTranslation(
                            translatePoint);
                    }
                }
                else
                {
                    // Without a chosen group, or when BaseContainer is not an SCCGRauchfang, the
                    // in-group translation is cleared.
                    fangContainer.SetInGroupTranslation(null);
                }

                GrundrissVP.ReconstructRequested = false;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// Parameterless constructor for JSON deserialization; the serialized `handler` is restored
        /// into the field.
        /// </summary>
        [JsonConstructor]
        public SCRauchfangRecord()
        {
        }

        public SCRauchfangRecord(int? id) : base(SCDummyRauchfangRecord.VIEWPROPERTIES,
            StaticPropInfo.REC_RAUCHFANG, id)
        {
        }


        /// <summary>
        /// Picker names giving the parent order for the floor plan: group first, then building.
        /// </summary>
        public override List<string> GetParentOrderGrundriss()
        {
            return new List<string>()
            {
                "Rauchfanggruppe", "Gebäude"
            };
        }

        /// <summary>
        /// Picker names giving the parent order for the elevation: storey first, then building.
        /// </summary>
        public override List<string> GetParentOrderAufriss()
        {
            return new List<string>()
            {
                "Stockwerk", "Gebäude"
            };
        }

        /// <summary>
        /// Horizontal space for the elevation: the drawing width plus twice the brick-wall stroke,
        /// plus 80, plus 60 when external. The cast truncates the stroke before doubling, so with
        /// width 100, stroke 5.5 and "Außen" set the result is 100 + 10 + 80 + 60 = 250.
        /// </summary>
        public float GetSpaceRequiredX()
        {
            float width = 0;
            float spaceToWall = 0;
            if (GetSize(ViewType.Aufriss) != null)
            {
                width = GetSize(ViewType.Aufriss).Width;
            }

            if ((bool) GetProperty("Außen").Value)
            {
                spaceToWall = WALLWIDTH / 2;
            }

            return width + (int) DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.FANG_DUMMY_BRICKWALL_FILL_AUFRISS).StrokeWidth * 2 +
                   80 + spaceToWall;
        }

        public void InitAfterDBLoad()
        {
        }

        /// <summary>
        /// Removes this chimney from its group and refreshes each fire site linked to it with the
        /// current elevation zoom. It then deletes both linked doors, which are looked up again at
        /// this point.
        /// </summary>
        public override void OnDeletion()
        {
            base.OnDeletion();
            ((SCRauchfangGruppeRecord) GetPicker("Rauchfanggruppe")?.GetChosenRec())?.RemoveFang(Id);

            foreach (SCFeuerstaetteRecord fsRec in SCViewModel.SketchDataObjekt.GetRecordsAsList()
                .OfType<SCFeuerstaetteRecord>()
                .Where(x => x.GetPicker("Rauchfang")?.GetChosenRec() == this))
            {
                fsRec.OnZoom((SCViewModel.SketchDataObjekt.Dbrh?.AufrissView)?.Zoom);
            }

            SCViewModel.SketchDataObjekt.Dbrh.DeleteRecord(Kehrtuerchen);
            SCViewModel.SketchDataObjekt.Dbrh.DeleteRecord(Putztuerchen);
        }

        /// <summary>
        /// Returns null when there is no group picker or no group chosen; otherwise
        /// FangIDs.IndexOf, whose negative result ReconstructGrundriss treats as not in the group.
        /// </summary>
        public int? GetIndexInGroup()
        {
            SCPicker picker = (SCPicker) GetProperty("Rauchfanggruppe");

            if (picker == null)
            {
                return null;
            }

            SCRauchfangGruppeRecord chosenRecord =
                (SCRauchfangGruppeRecord) picker.GetChosenRec();

            if (chosenRecord == null)
            {
                return null;
            }

            return chosenRecord.FangIDs.IndexOf(GetId());
        }

        public override void LoadBeforeDraw()
        {
            base.LoadBeforeDraw();
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_RAUCHFANG;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_RAUCHFANG;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyRauchfangRecord.MEANINGFULNAME;
        }

        /// <summary>
        /// For the group picker, the candidate is found by comparing its NameChooser property with
        /// the new value. Groups marked "Minimieren" are rejected, unmatched values are accepted,
        /// and exceptions are logged and reject the value.
        /// </summary>
        public override bool ValidatePickerValue(SCPicker myPicker, SCValueDescriptor newChosen)
        {
            if (myPicker?.Name?.VisibleName == "Rauchfanggruppe")
            {
                try
                {
                    ISCDrawRecord record = myPicker.GetAvailableRecs()?.FirstOrDefault(x =>
                        x.GetProperty(myPicker.FuturePickedFrom.NameChooser).StrCompare((string) newChosen.Value));
                    if (record != null && (bool) record.GetProperty("Minimieren").Value)
                    {
                        return false;
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
                    return false;
                }
            }

            // Every other picker is validated by the base class.
            return (base.ValidatePickerValue(myPicker, newChosen));
        }

        /// <summary>
        /// Returns the first path-traceable drawable of the first view property of the given view
        /// type, or null when there is no such view property.
        /// </summary>
        public ISCPathTraceable GetPath(ViewType vt)
        {
            ViewProperty vp = ViewProperties.FirstOrDefault(x => x.VType == vt);
            if (vp == null)
            {
                return null;
            }
            else
            {
                return vp.FindDrawables<ISCPathTraceable>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Menu type shared with the dummy chimney record rather than the REC_RAUCHFANG type
        /// returned by GetPropInfoType.
        /// </summary>
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyRauchfangRecord.MENUID;
        }
    }
}
