/*
 * Models a cleanout door (Kehrtürchen) record, drawn in the elevation as a 50 by 50 resource image
 * attached to its chosen chimney. The chimney picked in "Rauchfang" acts as database owner and
 * supplies the shared "Kehrtürchen" and "Gebäude" properties. These are reloaded both when the
 * chimney changes and in LoadBeforeDraw. ReconstructAufriss places the image at half the chimney's
 * width and at a height derived from the chosen floor's place among the available floors.
 * Interpret turns values such as "EG" or "1. OG" for the name "LAGEKEHRTUER" into "E", "I" or
 * "II".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SketchChim.Records;
using SketchChim.SCDrawables.Paths;
using SketchChim.Transformations;
using SketchChim.Menus;
using BraneRa;
using Mivoza.Pdf;
using SketchChim.FileSync;
using static BraneRa.MhLogEntry;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using SketchChim.SCDrawables.Images;
using Newtonsoft.Json;

namespace SketchChim.Records
{
    public class SCKehrtuerchen : SCBaseDrawRecord
    {
        /// <summary>
        /// Chosen chimney, re-read on each access; null when there is no "Rauchfang" picker or no
        /// choice.
        /// </summary>
        SCRauchfangRecord fang
        {
            get
            {
                return (SCRauchfangRecord)GetPicker("Rauchfang")?.GetChosenRec(true);
            }
        }
        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                if (propname == "Value")
                {
                    // Copies the chimney's "Kehrtürchen" and "Gebäude" values into this record's
                    // shared properties. With no chimney, null sources are passed to Load.
                    if (prop.Name.ToString() == "Rauchfang")
                    {
                        (GetProperty("Kehrtürchen") as SCSharedProperty)?.Load(fang?.GetProperty("Kehrtürchen"), fang);
                        (GetProperty("Gebäude") as SCSharedProperty)?.Load(fang?.GetProperty("Gebäude"), fang);
                        SCViewModel.SketchDataObjekt.Dbrh.Redraw = true; // Triggert einen Redraw, der schlussendlich die Partnervariable ReconstructCanvas = true setzt
                    }
                    // Runs on every value change, with false where the fireplace and connector
                    // records pass true.
                    SCViewModel.SketchDataObjekt.Dbrh.PrepareMoveObjects(false); // Bewege alle Aufrisse nach oben, dann nach links, bis sie einander nicht mehr überlappen.
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
            base.OnPropertyChanged(prop, propname);
        }

        protected override void Initialize()
        {
            try
            {
                base.Initialize();
                if (AufrissVP != null)
                {
                    if (AufrissVP.GetContainer() == null)
                    {
                        // Image from the app resources, 50 by 50, clickable everywhere, with
                        // transparent fill and the chimney's ground-plan border paint.
                        var imageData = new SCImageDrawableData(Id, new SCFileInfo(FILETYPE.FROMRESOURCES, "Kehrtürchen.png"), 50, 50, ViewType.Aufriss, CLICKTYPE.All, null, null, PAINT.TRANSPARENT_FILL, PAINT.FANG_BORDER_GRUNDRISS);
                        AufrissVP.SetContainer(new SCCAKehrtuerchen(ViewType.Aufriss, imageData), this);
                    }
                }
                // Called on every initialization, also when a container already existed.
                SCViewModel.SketchDataObjekt.Dbrh.PrepareMoveObjects(false); // Bewege alle Aufrisse nach oben, dann nach links, bis sie einander nicht mehr überlappen.
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }



        /// <summary>
        /// Both early returns come before base.ReconstructAufriss, so dragging or no pending
        /// request also skips the base reconstruction. Any return inside the try leaves
        /// ReconstructRequested set, so the placement is retried on the next reconstruction.
        /// </summary>
        protected override void ReconstructAufriss(ISCVisibleMenu selectedMenu)
        {
            if (GetsDragged)
            {
                return;
            }
            if (!AufrissVP.ReconstructRequested)
            {
                return;
            }
            base.ReconstructAufriss(selectedMenu);

            try
            {
                if (fang == null || GetProperty("Stockwerk") == null)
                {
                    return;
                }
                // The reset comes before the floor checks, so a return for missing floors leaves
                // the door untranslated.
                AufrissVP?.ResetLokalTransformation();
                SCStockwerkRecord chosenStock = GetPicker("Stockwerk").GetChosenRec(true) as SCStockwerkRecord;
                IEnumerable<ISCDrawRecord> optStocks;
                optStocks = GetPicker("Stockwerk").GetAvailableRecs();
                int? count = optStocks?.Count();
                if (count == null || optStocks == null || !optStocks.Any())
                {
                    return;
                }

                float height = 0;
                if (chosenStock != null)
                {
                    // Floors earlier in the available list get larger offsets. With floor height
                    // 300, three floors and own height 50, index 0 gives 900 + stroke - 100 = 800
                    // + stroke, and index 2 gives 200 + stroke. Without a chosen floor, height
                    // stays 0.
                    height = SCStockwerkRecord.GetStockwerkhoehe() * (count.Value - optStocks.IndexOf(chosenStock)) + DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.GEBAEUDE_BORDER_GRUNDRISS).StrokeWidth - GetSize(ViewType.Aufriss).Height * 2;
                }


                // The horizontal offset is half the width of the chimney's elevation container.
                var fangContainer = fang.ViewProperties?.FirstOrDefault(x => x.VType == ViewType.Aufriss)?.GetContainer();
                float wide = fangContainer.GetSize(ViewType.Auto).Width;
                AddToLokalTranslation(new SCPoint(wide * 0.5f, height), ViewType.Aufriss);
                AufrissVP.ReconstructRequested = false;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }

        protected override void InitProperties()
        {
            base.InitProperties();
            //Datenbank Eintrag, sowie die Einträge der anderen Viewtypen werden bereits in der Basisklasse erzeugt
            // Kehrtuerchen hat keine eigenenen Eigenschaften
        }

        /// <summary>
        /// Creates a new record from the dummy's view properties under the cleanout-door record
        /// type.
        /// </summary>
        public SCKehrtuerchen(int? id) : base(SCDummyKehrtuerchen.VIEWPROPERTIES, StaticPropInfo.REC_KEHRTUERCHEN, id)
        {
        }
        public override List<string> GetParentOrderAufriss()
        {
            return new List<string>() { "Rauchfang", "Gebäude" };
        }

        /// <summary>
        /// Reloads the shared properties from the chosen chimney after loading, so they match the
        /// chimney before drawing.
        /// </summary>
        public override void LoadBeforeDraw()
        {
            try
            {
                base.LoadBeforeDraw();
                var chosenrec = ((SCPicker)GetProperty("Rauchfang")).GetChosenRec(true);
                (GetProperty("Kehrtürchen") as SCSharedProperty)?.Load(chosenrec?.GetProperty("Kehrtürchen"), chosenrec);
                (GetProperty("Gebäude") as SCSharedProperty)?.Load(chosenrec?.GetProperty("Gebäude"), chosenrec);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// The chosen chimney owns this record; null when none is chosen.
        /// </summary>
        public override SCBaseRecord GetDBOwner()
        {
            try
            {
                return fang;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
                return null;
            }
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_KEHRTUERCHEN;
        }
        public override string GetMeaningfulName()
        {
            return SCDummyKehrtuerchen.MEANINGFULNAME;
        }


        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_KEHRTUERCHEN;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyKehrtuerchen.MENUID;
        }

        /// <summary>
        /// Only "LAGEKEHRTUER", compared after ToUpper, is translated. Its value is upper-cased and
        /// stripped of dots and spaces, so "1. og" becomes "1OG" and then "I". Any other name or
        /// value, a null value, or an exception such as a null name returns the value unchanged.
        /// </summary>
        public static string Interpret(string name, string value)
        {
            try
            {
                name = name.ToUpper();
                if (name == "LAGEKEHRTUER")
                {
                    string cnvrt = value?.ToUpper().Replace(".", "").Replace(" ", "");
                    if (cnvrt == "EG")
                    {
                        return "E";
                    }
                    else if (cnvrt == "1OG")
                    {
                        return "I";
                    }
                    else if (cnvrt == "2OG")
                    {
                        return "II";
                    }
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
            return value;
        }
    }
}
