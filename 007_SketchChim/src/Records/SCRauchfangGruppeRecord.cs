using Newtonsoft.Json;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Containers;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using System;
using System.Collections.Generic;
using System.Linq;
using BraneRa;
using Xamarin.Forms;
using SketchChim.SCDrawables.Images;

namespace SketchChim.Records {
    /// <summary>
    /// Class which represents the rauchfanggruppe
    /// </summary>
    public class SCRauchfangGruppeRecord : SCBaseDBRecord {
        
        /// <summary>
        /// Backing field for FangIDs; it may hold null, because the setter accepts it.
        /// </summary>
        private List<int?> fangIDs;

        /// <summary>
		/// Gets the current container object
		/// </summary>
		private SCCRauchfanggruppe sccrfg => (SCCRauchfanggruppe)GrundrissVP?.GetContainer();

        /// <summary>
        /// Gets or sets the SC-Fang ids
        /// </summary>
        public List<int?> FangIDs {
            get {
                // Created on first access, so FangIDs never returns null, even after null was
                // assigned.
                if (fangIDs == null) { fangIDs = new List<int?>(); }
                return fangIDs;
            }
            set => fangIDs = value;
        }

        /// <summary>
        /// Gets or sets the saved size
        /// </summary>
        public SCSize SavedSize { get; set; }

        /// <summary>
        /// Json Constructor
        /// </summary>
        [JsonConstructor]
        public SCRauchfangGruppeRecord() : base() { }

        /// <summary>
        /// Constructor
        /// </summary>
        public SCRauchfangGruppeRecord(int? id) : base(SCDummyRauchfangGruppeRecord.VIEWPROPERTIES, StaticPropInfo.REC_RAUCHFANGGRUPPE, id) { }

        /// <summary>
        /// Initializes the object
        /// </summary>
        protected override void Initialize() {
            base.Initialize();
            try {
                if (GrundrissVP != null && GrundrissVP.GetContainer() == null) {
                    // The starting size is one chimney plus the group border's stroke width, in
                    // both directions.
                    var basedata = new SCBaseDrawableData(SCCGRauchfang.RAUCHFANG_SIZE + DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.RAUCHFANGGRUPPE_BORDER_GRUNDRISS).StrokeWidth,
                    SCCGRauchfang.RAUCHFANG_SIZE + DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.RAUCHFANGGRUPPE_BORDER_GRUNDRISS).StrokeWidth, ViewType.Grundriss, CLICKTYPE.All,
                    null, PAINT.RAUCHFANGGRUPPE_FILL_GRUNDRISS, PAINT.RAUCHFANGGRUPPE_BORDER_GRUNDRISS);
                    GrundrissVP.SetContainer(new SCCRauchfanggruppe(ViewType.Grundriss, basedata), this);
                }
            } catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Event thats called when properties are changed
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="propname"></param>
        protected override void OnPropertyChanged(SCProperty prop, string propname) {
            try {
                if (propname == "Value") {
                    // Property names are compared case-insensitively; nothing happens without a
                    // floor plan container.
                    if (prop.Name.ToString().ToUpper() == "MINIMIEREN" && sccrfg != null) {
                        // The value is compared as text, so any value other than "true" (in any
                        // case) maximizes.
                        if (prop.Value.ToString().ToUpper() == "TRUE") {
                            // Convert saved size to keep actual size
                            SavedSize = new SCSize(sccrfg.GetSize(ViewType.Auto));
                            // The current size is saved before the group shrinks to 10 per chimney
                            // by 10. Example: 3 chimneys give 30 x 10, and maximizing restores the
                            // saved size.
                            sccrfg.SetSize(new SCSize(10 * FangIDs.Count, 10), ViewType.Auto);
                            // Set minimized on all rauchfang childs
                            for (int i = 0; i < FangIDs.Count; i++) {
                                // Ids with no matching chimney record are skipped.
                                var res = SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().FirstOrDefault(x => x.GetId() == FangIDs[i]);
                                if (res != null) { 
                                    // Member chimneys are hidden and made unselectable, so they
                                    // cannot be picked while the group is minimized.
                                    res.GrundrissVP.Invisible = true;
                                    res.GrundrissVP.GetContainer().Selectable = false;
                                }
                            }
                            ((SCCRauchfanggruppe)GrundrissVP.GetContainer()).Minimize();
                        } else {
                            // Restores the size saved at the last minimize.
                            sccrfg.SetSize(SavedSize, ViewType.Auto);
                            // Set maximized on all rauchfang childs
                            for (int i = 0; i < FangIDs.Count; i++) {
                                var res = SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().FirstOrDefault(x => x.GetId() == FangIDs[i]);
                                if (res != null) {
                                    res.GrundrissVP.Invisible = false;
                                    res.GrundrissVP.GetContainer().Selectable = true;
                                }
                            }
                            ((SCCRauchfanggruppe)GrundrissVP.GetContainer()).Maximize();
                        }
                    }
                    // A building change is passed on to every member chimney that can be found.
                    if (prop.Name.ToString().ToUpper() == "GEBÄUDE") {
                        foreach (var fangid in FangIDs) {
                            var res = SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().FirstOrDefault(x => x.GetId() == fangid);
                            if (res != null) { res.GetProperty("Gebäude").Value = prop.Value; }
                        }
                    }
                    // Any value change marks the floor plan bounding boxes as out of date.
                    SCViewModel.SketchDataObjekt.Dbrh.GrundrissView.BoundingBoxesCorrect = false;
                }
            } catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
            // Called outside the try block, so the base handling runs even when the code above
            // fails.
            base.OnPropertyChanged(prop, propname);
        }

        /// <summary>
        /// Adds a scid to this collection
        /// </summary>
        /// <param name="scid"></param>
        public void AddFang(int? scid) {
            try {
                // Duplicate ids are ignored, and no chimney is added while the group is minimized.
                if (FangIDs.Contains(scid) || GetProperty("Minimieren").Value.ToString().ToUpper() == "TRUE") { return; }
                // The width grows by one chimney size per member and is set before the id is
                // added, so a failure here leaves the list unchanged. Example: with a chimney size
                // of 40, a group 120 wide becomes 160.
                sccrfg.SetWidth(sccrfg.GetSize(ViewType.Auto).Width + SCCGRauchfang.RAUCHFANG_SIZE);
                FangIDs.Add(scid);
            } catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Removes a scid to this collection
        /// </summary>
        /// <param name="scid"></param>
        public void RemoveFang(int? scid) {
            try {
                // Unknown ids are ignored; the width shrinks by one chimney size.
                if (!FangIDs.Contains(scid)) { return; }
                sccrfg.SetWidth(sccrfg.GetSize(ViewType.Auto).Width - SCCGRauchfang.RAUCHFANG_SIZE);
                FangIDs.Remove(scid);
            } catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Returns the parentorder for grundriss
        /// </summary>
        /// <returns>parentorder for grundriss</returns>
        public override List<string> GetParentOrderGrundriss() {
            // In the floor plan the group hangs under its building.
            return new List<string>() { "Gebäude" };
        }

        /// <summary>
        /// Executes when record is deleted
        /// <para>Equals to a OnClosing event</para>
        /// </summary>
        public override void OnDeletion() {
            // Base deletion runs first, then every member chimney that can be found is deleted
            // with the group.
            base.OnDeletion();
            try {
                for (int i = 0; i < FangIDs.Count; i++) {
                    var res = SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().FirstOrDefault(x => x.GetId() == FangIDs[i]);
                    if (res != null) { SCViewModel.SketchDataObjekt.Dbrh.DeleteRecord(res); }
                }
            } catch (Exception ex) {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Gets the propinfotype of this db object
        /// </summary>
        /// <returns>REC_RAUCHFANGGRUPPE</returns>
        public override StaticPropInfo GetPropInfoType() {
            return StaticPropInfo.REC_RAUCHFANGGRUPPE;
        }

        /// <summary>
        /// Gets the dummy propinfotype of what this record represents
        /// </summary>
        /// <returns>DUMMY_RAUCHFANGGRUPPE</returns>
        public override StaticPropInfo GetDummyPropInfoType() {
            return StaticPropInfo.DUMMY_RAUCHFANGGRUPPE;
        }

        /// <summary>
        /// Gets the meaningful dummy name of this object
        /// </summary>
        /// <returns>name</returns>
        public override string GetMeaningfulName() {
            return SCDummyRauchfangGruppeRecord.MEANINGFULNAME;
        }

        /// <summary>
        /// Gets the menupropinfo dummy type for this object
        /// </summary>
        /// <returns></returns>
        public override StaticPropInfo GetMenuPropInfoType() {
            return SCDummyRauchfangGruppeRecord.MENUID;
        }
    }
}
