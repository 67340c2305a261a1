/*
 * Models the connecting piece between a fireplace and its chimney in the elevation, drawn as a
 * path in an SCCVerbindungsstueck container. The fireplace chosen in "Feuerstätte" owns the record
 * and supplies the shared "Brennstoffart" value. Through its own "Rauchfang" picker, it also
 * supplies the chimney the path leads to. On each requested reconstruction, the path is rebuilt
 * from the current horizontal positions of fireplace and chimney, and the paint comes from the
 * fireplace's fuel code. Without a chimney, a fireplace or a known fuel, the piece is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using Xamarin.Forms;
using SketchChim.Records;
using SketchChim.SCDrawables.Paths;
using SketchChim.Transformations;
using SketchChim.Menus;
using BraneRa;
using Mivoza.Pdf;
using SketchChim.FileSync;
using static BraneRa.MhLogEntry;
using SketchChim.SCEngine;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using SketchChim.SCProperties;
using Newtonsoft.Json;

namespace SketchChim.Records
{
    public class SCVerbindungsstueck : SCBaseDrawRecord
    {
        /// <summary>
        /// Chosen fireplace, re-read on each access; null when none is chosen.
        /// </summary>
        SCFeuerstaetteRecord feuer
        {
            get
            {
                return (SCFeuerstaetteRecord)GetPicker("Feuerstätte")?.GetChosenRec(true);
            }
        }

        /// <summary>
        /// Elevation container cast to the connector container type; null without an elevation view
        /// or container.
        /// </summary>
        SCCVerbindungsstueck aufrissContainer
        {
            get
            {
                return (SCCVerbindungsstueck)AufrissVP?.GetContainer();
            }
        }
        /// <summary>
        /// Returns with ReconstructRequested still set when no container exists or when the piece
        /// is hidden, so it is re-evaluated on the next reconstruction.
        /// </summary>
        protected override void ReconstructAufriss(ISCVisibleMenu selectedMenu)
        {
            if (!AufrissVP.ReconstructRequested)
            {
                return;
            }
            var viewPropertyAufriss = ViewProperties?.FirstOrDefault(x => x.VType == ViewType.Aufriss);
            if (aufrissContainer == null)
            {
                return;
            }
            viewPropertyAufriss.ResetLokalTransformation();
            var chosenfang = (feuer?.GetPicker("Rauchfang")?.GetChosenRec(true));
            PAINT paint = GetPaint();
            // A missing chimney, fireplace or recognised fuel hides the piece instead of drawing a
            // path.
            if (paint == PAINT.NONE || chosenfang == null || feuer == null)
            {
                SetInvisibility(ViewType.Aufriss, true);
                return;
            }
            // The path starts at the origin and runs 40 units along negative y before turning
            // horizontal.
            List<SCPoint> path = new List<SCPoint>()
            {
                new SCPoint(0,0),
                new SCPoint(0,-40)
            };
            float halfWidth = 0.5f * -feuer.GetSize(ViewType.Aufriss).Width;
            float feuerX = feuer.AufrissVP.GetTransformationMatrix()?.TransX ?? 0;
            float fangX = chosenfang.AufrissVP.GetTransformationMatrix()?.TransX ?? 0;
            // Take fireplace width 60, fireplace TransX 300, chimney TransX 100 and brick stroke
            // 10. The end x is then -30 - (300 - 100 - 5) = -225. After the later shift by half
            // the fireplace width (+30), it lies 195 left of the fireplace's TransX, which is half
            // a brick stroke short of the chimney's TransX.
            path.Add(new SCPoint(halfWidth - (feuerX - fangX - DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.FANG_DUMMY_BRICKWALL_FILL_AUFRISS).StrokeWidth * 0.5f), -40));
            aufrissContainer.SetPath(path);


            // Applies the fuel paint on every reconstruction, so it replaces whatever
            // BrennstoffartChange set earlier.
            SetPaint(paint);
            // Horizontal soll das Verbindungsstück mittig zur Feuerstätte stehen
            AddToLokalTranslation(new SCPoint(feuer.GetSize(ViewType.Aufriss).Width * 0.5f, 0), ViewType.Aufriss);
            SetInvisibility(ViewType.Aufriss, false);
            AufrissVP.ReconstructRequested = false;
        }

        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                if (propname == "Value")
                {
                    // On a new fireplace, its fuel value is copied into this record's shared
                    // "Brennstoffart".
                    if (prop.Name.ToString() == "Feuerstätte")
                    {
                        (GetProperty("Brennstoffart") as SCSharedProperty)?.Load(feuer?.GetProperty("Brennstoffart"), feuer);
                    }
                    // Runs on every value change of this record.
                    SCViewModel.SketchDataObjekt.Dbrh.PrepareMoveObjects(true); // Bewege alle Aufrisse nach oben, dann nach links, bis sie einander nicht mehr überlappen.
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
            base.OnPropertyChanged(prop, propname);
        }

        /// <summary>
        /// Same fuel-code mapping as SCFeuerstaetteRecord.BrennstoffartChange. With no fireplace,
        /// the value is null and the result is PAINT.NONE.
        /// </summary>
        protected PAINT GetPaint()
        {
            PAINT paint = PAINT.NONE;
            string value = (string)feuer?.GetPicker("Brennstoffart").Chosen.Value;
            if (value == "F")
            {
                paint = PAINT.VERBINDUNGSSTUECK_FEST_BORDER_AUFRISS;
            }
            else if (value == "G")
            {
                paint = PAINT.VERBINDUNGSSTUECK_GAS_BORDER_AUFRISS;
            }
            else if (value == "-")
            {
                paint = PAINT.VERBINDUNGSSTUECK_BORDER_AUFRISS;
            }
            else if (value == "Ö")
            {
                paint = PAINT.VERBINDUNGSSTUECK_OEL_BORDER_AUFRISS;
            }
            return paint;
        }

        protected override void Initialize()
        {
            base.Initialize();
            try
            {
                if (AufrissVP == null)
                {
                    return;
                }
                if (AufrissVP.GetContainer() == null)
                {
                    //Hier muss davon ausgegangen werden, dass der DummyRecord keinen Container zugewiesen bekommt
                    SCPathDrawableData drawableHandler = new SCPathDrawableData(ViewType.Aufriss, PAINT.VERBINDUNGSSTUECK_BORDER_AUFRISS, CLICKTYPE.Border);
                    // Starts with the plain connector paint; the fuel-specific paint replaces it
                    // on reconstruction or through SetPaint.
                    AufrissVP.SetContainer(new SCCVerbindungsstueck(ViewType.Aufriss, drawableHandler), this);
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }


        public SCVerbindungsstueck(int? id) : base(SCDummyVerbindungsstueckRecord.VIEWPROPERTIES, StaticPropInfo.REC_VERBINDUNGSSTUECK, id)
        {
        }

        /// <summary>
        /// Parameterless constructor used by Json.NET deserialization.
        /// </summary>
        [JsonConstructor]
        public SCVerbindungsstueck() : base() { }

        /// <summary>
        /// The chosen fireplace is the owner; SCFeuerstaetteRecord.BrennstoffartChange relies on
        /// this to find its connector.
        /// </summary>
        public override SCBaseRecord GetDBOwner()
        {
            try
            {
                return feuer;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
                return null;
            }
        }

        public override List<string> GetParentOrderAufriss()
        {
            return new List<string>() { "Feuerstätte", "Gebäude" };
        }

        /// <summary>
        /// Forwards straight to the elevation container; the fireplace calls it when its fuel
        /// changes.
        /// </summary>
        public void SetPaint(PAINT paint)
        {
            aufrissContainer.SetPaint(paint);
        }

        /// <summary>
        /// Reloads the shared fuel value from the fireplace after loading.
        /// </summary>
        public override void LoadBeforeDraw()
        {
            base.LoadBeforeDraw();

            (GetProperty("Brennstoffart") as SCSharedProperty)?.Load(feuer?.GetProperty("Brennstoffart"), feuer);
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_VERBINDUNGSSTUECK;
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_VERBINDUNGSSTUECK;
        }
        public override string GetMeaningfulName()
        {
            return SCDummyVerbindungsstueckRecord.MEANINGFULNAME;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyVerbindungsstueckRecord.MENUID;
        }
    }
}
