using BraneRa;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Menus;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Containers;
using SketchChim.SCDrawables.Images;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SketchChim.Records {
    /// <summary>
    /// Class which represents a Putztuerchen
    /// </summary>
    public class SCPutztuerchen : SCBaseDrawRecord {
        /// <summary>
        /// Gets the current fang (smoke channel)
        /// </summary>
        private SCRauchfangRecord fang => (SCRauchfangRecord)GetPicker("Rauchfang")?.GetChosenRec(true);

        /// <summary>
        /// Initializes the record
        /// </summary>
        protected override void Initialize() {
            // The container is only built when none exists yet, so a record whose container is
            // already set keeps it.
            try {
                base.Initialize();
                if (AufrissVP != null && AufrissVP.GetContainer() == null) {
                    SCImageDrawableData imgdata = new SCImageDrawableData(Id, new SCFileInfo(FILETYPE.FROMRESOURCES, "Putztürchen.png"),
                        50f, 50f, ViewType.Aufriss, CLICKTYPE.All,
                        null, null, PAINT.TRANSPARENT_FILL, PAINT.FANG_BORDER_GRUNDRISS);
                    AufrissVP.SetContainer(new SCCAPutztuerchen(ViewType.Aufriss, imgdata), this);
                    // Move data is prepared again once the new container is attached.
                    SCViewModel.SketchDataObjekt.Dbrh.PrepareMoveObjects();
                }
            } catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Event that triggers on property change
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="propname"></param>
        protected override void OnPropertyChanged(SCProperty prop, string propname) {
            try {
                if (propname == "Value") {
                    // A different chimney was chosen, so the shared door and building values are
                    // reloaded from it and a redraw is requested.
                    if (prop.Name.ToString() == "Rauchfang") {
                        ((SCSharedProperty)GetProperty("Putztürchen"))?.Load(fang?.GetProperty("Putztürchen"), fang);
                        ((SCSharedProperty)GetProperty("Gebäude"))?.Load(fang?.GetProperty("Gebäude"), fang);
                        SCViewModel.SketchDataObjekt.Dbrh.Redraw = true;
                    }
                    // Runs for every value change, not only for a chimney change.
                    SCViewModel.SketchDataObjekt.Dbrh.PrepareMoveObjects();
                }
            } catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
            // Called outside the try block, so the base handling runs even when the code above
            // fails.
            base.OnPropertyChanged(prop, propname);
        }

        /// <summary>
        /// Initializes the properties
        /// </summary>
        protected override void InitProperties() {
            base.InitProperties();
        }

        /// <summary>
        /// Reconstructs to record to reflects its new state
        /// </summary>
        /// <param name="selectedMenu"></param>
        protected override void ReconstructAufriss(ISCVisibleMenu selectedMenu) {
            // No repositioning while the door is being dragged.
            if (GetsDragged) { return; }
            if (!AufrissVP.ReconstructRequested) { return; }
            base.ReconstructAufriss(selectedMenu);
            try {
                // Without a chimney and a floor the door cannot be placed; ReconstructRequested
                // stays set, so a later pass retries.
                if (fang == null || GetProperty("Stockwerk") == null) { return; }
                
                // The local transformation is reset first so the translation below replaces the
                // old placement instead of adding to it.
                AufrissVP?.ResetLokalTransformation();
                var st = GetPicker("Stockwerk")?.GetChosenRec(true) as SCStockwerkRecord;
                var allRecs = GetPicker("Stockwerk")?.GetAvailableRecs();
                var amount = allRecs?.Count();
                // With no floors to choose from, the door keeps its reset position.
                if (amount == null || (allRecs == null || !allRecs.Any())) { return; }
                float ycalc = 0f;
                // Vertical position from the floor's place in the list. Example: floor height 100,
                // 3 floors, chosen floor at index 1, stroke width 2, door height 50 gives 100 * (3
                // - 1) + 2 - 50 * 2 = 102. Without a chosen floor, ycalc stays 0.
                if (st != null) {
                    // Calculate the final position of the putztuerchen
                    ycalc = SCStockwerkRecord.GetStockwerkhoehe() * (amount.Value - allRecs.IndexOf(st))
                        + DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.GEBAEUDE_BORDER_GRUNDRISS).StrokeWidth - GetSize(ViewType.Aufriss).Height * 2;
                }
                // Half the width of the chimney's elevation container places the door at the
                // chimney's horizontal centre.
                float xcalc = (fang.ViewProperties?.FirstOrDefault(x => x.VType == ViewType.Aufriss)?.GetContainer()).GetSize(ViewType.Auto).Width / 2;
                AddToLokalTranslation(new SCPoint(xcalc, ycalc), ViewType.Aufriss);
                // Cleared only after a successful placement; early returns and exceptions leave
                // the request pending.
                AufrissVP.ReconstructRequested = false;
            } catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Json Constructor
        /// </summary>
        [JsonConstructor]
        public SCPutztuerchen() : base() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        public SCPutztuerchen(int? id) : base(SCDummyPutztuerchen.VIEWPROPERTIES, StaticPropInfo.REC_PUTZTUERCHEN, id) { }

        /// <summary>
        /// Interprets a special putztuerchen field and puts it into a readable form
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <param name="value">Value to interprete</param>
        /// <returns>Interpreted string</returns>
        public static string Interpret(string name, string value) {
            // The name is matched case-insensitively and must not be null.
            name = name.ToUpper();
            if (name == "LAGEPUTZTUER") {
                // Case, dots and spaces are ignored, so "1. OG" and "1og" both match "1OG".
                var tmp = value?.ToUpper().Replace(".", "").Replace(" ", "");
                if (tmp == "EG") {
                    return "E";
                } else if (tmp == "1OG") {
                    return "I";
                } else if (tmp == "2OG") {
                    return "II";
                }
            }
            // Any other name or value, including a null value, is returned unchanged.
            return value;
        }
        /// <summary>
        /// Highest priority method to prepare data for grundriss/aufriss that might be needed
        /// </summary>
        public override void LoadBeforeDraw() {
            try {
                base.LoadBeforeDraw();
                // The shared door and building values are loaded from the chosen chimney before
                // drawing, so the draw uses its current values.
                var selfang = GetPicker("Rauchfang").GetChosenRec(true);
                ((SCSharedProperty)GetProperty("Putztürchen"))?.Load(selfang?.GetProperty("Putztürchen"), selfang);
                ((SCSharedProperty)GetProperty("Gebäude"))?.Load(selfang?.GetProperty("Gebäude"), selfang);
            } catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Returns the parentorder for grundriss
        /// </summary>
        /// <returns>parentorder for grundriss</returns>
        public override List<string> GetParentOrderGrundriss() {
            // No parents in the floor plan; the door is drawn in the elevation view only.
            return new List<string>() { };
        }

        /// <summary>
        /// Returns the parentorder for aufriss
        /// </summary>
        /// <returns>parentorder for aufriss</returns>
        public override List<string> GetParentOrderAufriss() {
            // The door is placed under its chimney first, then under the building.
            return new List<string>() { "Rauchfang", "Gebäude" };
        }

        /// <summary>
        /// Gets the owner of this fang object = Rauchfang
        /// </summary>
        /// <returns>SCBaseRecord owner</returns>
        public override SCBaseRecord GetDBOwner() {
            try {
                // The owner is the chosen chimney, or null when none is chosen.
                return fang;
            } catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the propinfotype of this db object
        /// <para>For iteration purposes</para>
        /// </summary>
        /// <returns>REC_PUTZTUERCHEN</returns>
        public override StaticPropInfo GetPropInfoType() {
            return StaticPropInfo.REC_PUTZTUERCHEN;
        }

        /// <summary>
        /// Gets the dummy propinfotype of what this record represents
        /// </summary>
        /// <returns>DUMMY_PUTZTUERCHEN</returns>
        public override StaticPropInfo GetDummyPropInfoType() {
            return StaticPropInfo.DUMMY_PUTZTUERCHEN;
        }

        /// <summary>
        /// Gets the meaningful name representing this object
        /// </summary>
        /// <returns>meaningful dummy name</returns>
        public override string GetMeaningfulName() {
            return SCDummyPutztuerchen.MEANINGFULNAME;
        }

        /// <summary>
        /// Gets the menupropinfo type for this object
        /// </summary>
        /// <returns>SCDummyPutztuerchen.MENUID</returns>
        public override StaticPropInfo GetMenuPropInfoType() {
            return SCDummyPutztuerchen.MENUID;
        }
    }
}
