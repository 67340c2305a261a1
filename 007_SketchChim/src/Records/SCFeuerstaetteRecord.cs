/*
 * Models a fireplace record in the elevation (Aufriss) view. It owns an SCCAFeuerstaette
 * container, keeps the paint of its connecting piece in step with the chosen fuel type, and places
 * itself beside its chosen chimney on its chosen floor. Changing the floor or the chimney creates
 * a matching SCVerbindungsstueck when none refers to this fireplace by its "Bezeichnung". Deleting
 * the fireplace deletes that connector. Fuel changes and LoadBeforeDraw both run
 * BrennstoffartChange, which passes the fuel to the container and the paint to the connector owned
 * by this fireplace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SketchChim;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using Mivoza.Pdf.Annotations;
using SketchChim.Transformations;
using System.Reflection;
using SketchChim.FileSync;
using Mivoza.Pdf;
using Mivoza.Pdf.Content;
using SketchChim.SCProperties;
using SketchChim.Menus;

namespace SketchChim.Records
{
    public class SCFeuerstaetteRecord : SCBaseDBRecord
    {
        /// <summary>
        /// Serialized with the record. Initialize creates it only when the elevation view has no
        /// container yet, and BrennstoffartChange uses it null-safely.
        /// </summary>
        [JsonProperty]
        SCCAFeuerstaette feuercontainer;
        /// <summary>
        /// Last paint derived from the fuel code; serialized, and handed to the connector by
        /// BrennstoffartChange.
        /// </summary>
        [JsonProperty]
        PAINT verbindungsstueckPaint;
        /// <summary>
        /// Looked up anew on every access: the first connector whose "Feuerstätte" picker matches
        /// this record's "Bezeichnung" under StrComparePicker, or null when none matches.
        /// </summary>
        SCVerbindungsstueck scvb
        {
            get
            {
                return (SCVerbindungsstueck)SCViewModel.SketchDataObjekt.GetRecordsOfType(StaticPropInfo.REC_VERBINDUNGSSTUECK)
                    .FirstOrDefault(x => SCProperties.Comparer.SCPE.StrComparePicker(GetProperty("Bezeichnung"), x.GetPicker("Feuerstätte")));
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The container is created only once; a view that already has one keeps it, and
            // feuercontainer is then left as it was.
            if (AufrissVP != null)
            {
                if (AufrissVP.GetContainer() == null)
                {
                    feuercontainer = new SCCAFeuerstaette(ViewType.Aufriss);
                    AufrissVP.SetContainer(feuercontainer, this);
                }
            }
        }

        protected override void OnPropertyChanged(SCProperties.SCProperty prop, string propname)
        {
            try
            {
                // Only value changes react here; base.OnPropertyChanged runs afterwards in every
                // case, even after a logged exception.
                if (propname == "Value")
                {
                    if (prop.Name.ToString() == "Brennstoffart")
                    {
                        BrennstoffartChange();
                    }
                    if (prop.Name.ToString() == "Stockwerk" || prop.Name.ToString() == "Rauchfang")
                    {
                        // A connector is created only when none names this fireplace yet, so
                        // repeated floor or chimney changes add no duplicates.
                        if (scvb == null)
                        {
                            // Wir positionieren die Feuerstätte. Dabei wird wiederum ein bug vermieden.
                            SCViewModel.SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
                            // Local variable that shadows the scvb property; the property is not
                            // changed by this assignment.
                            SCVerbindungsstueck scvb = new SCVerbindungsstueck(null); // und fügen das Verbindungsstück hinzu.
                            scvb.InitRecord();
                            SCViewModel.SketchDataObjekt.Dbrh.PopLoadType();
                            // Writing this fireplace's "Bezeichnung" into the connector's
                            // "Feuerstätte" is what lets the scvb lookup find it from now on.
                            scvb.GetProperty("Feuerstätte").Value = GetProperty("Bezeichnung").Value;
                        }
                    }
                    // Runs for every value change, not only floor or chimney, and after any new
                    // connector exists.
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
        /// Maps the chosen fuel code to a connector paint: "F", "G", "-" and "Ö" each get their own
        /// paint. Anything else, including a missing picker or no choice, gives PAINT.NONE.
        /// SCVerbindungsstueck.GetPaint repeats this mapping and applies it on every
        /// reconstruction, so both must change together.
        /// </summary>
        protected void BrennstoffartChange()
        {
            try
            {
                string value = (string)GetPicker("Brennstoffart")?.Chosen?.Value;
                if (value == "F")
                {
                    verbindungsstueckPaint = PAINT.VERBINDUNGSSTUECK_FEST_BORDER_AUFRISS;
                }
                else if (value == "G")
                {
                    verbindungsstueckPaint = PAINT.VERBINDUNGSSTUECK_GAS_BORDER_AUFRISS;
                }
                else if (value == "-")
                {
                    verbindungsstueckPaint = PAINT.VERBINDUNGSSTUECK_BORDER_AUFRISS;
                }
                else if (value == "Ö")
                {
                    verbindungsstueckPaint = PAINT.VERBINDUNGSSTUECK_OEL_BORDER_AUFRISS;
                }
                else
                {
                    verbindungsstueckPaint = PAINT.NONE;
                }
                // The container receives the raw fuel code, not the paint.
                feuercontainer?.ChangeBrennstoff(value);
                // The connector is found here through GetDBOwner, which for SCVerbindungsstueck is
                // its chosen fireplace. This differs from the name match that scvb uses.
                SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCVerbindungsstueck>().FirstOrDefault(x => x.GetDBOwner() == this)?.SetPaint(verbindungsstueckPaint);

                // A full redraw is requested only when the fuel had no previous value, for example
                // on the first choice.
                if (String.IsNullOrEmpty((string)GetProperty("Brennstoffart").GetOldValue()))
                {
                    SCViewModel.SketchDataObjekt.Dbrh.Redraw = true;
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }



        /// <summary>
        /// Places the fireplace sideways from its chimney and vertically relative to its floor. It
        /// returns with ReconstructRequested still set when no reconstruction is pending or while
        /// the record is dragged. The flag is cleared only after the placement runs without an
        /// exception.
        /// </summary>
        protected override void ReconstructAufriss(ISCVisibleMenu selectedMenu)
        {
            try
            {
                if (!AufrissVP.ReconstructRequested)
                {
                    return;
                }
                // Vereinfachung: Das Bauteil wird als starr im Verbund mit dem Verbindungsstück gesehen. So muss das Berechnen der Größe des Bauteil beim Aufbau nur einmal ausgeführt werden
                // Der Aufbau des Raumes wird dabei ähnlich zum Aufbau des Aufrisses verfahren. Im Grunde werden die Größen der Elemente einfach aufaddiert
                if (GetsDragged)
                {
                    return;
                }
                SCStockwerkRecord recstock = (SCStockwerkRecord)GetPicker("Stockwerk").GetChosenRec(true);
                SCRauchfangRecord recfang = (SCRauchfangRecord)GetPicker("Rauchfang").GetChosenRec(true);
                // With a chimney but no floor, the first available floor is chosen in the picker.
                if (recfang != null && recstock == null) // oben ist true natürlich gegeben, weil die Beziehung 1:n lautet!
                {
                    IEnumerable<ISCDrawRecord> modelmenge;
                    modelmenge = GetPicker("Stockwerk")?.GetAvailableRecs();
                    if (modelmenge != null && modelmenge.Any())
                    {
                        GetPicker("Stockwerk").SetChosenRec(modelmenge.FirstOrDefault(), "Id");
                    }
                }

                // Position of this fireplace among all fireplaces sharing the same floor and
                // chimney, in record-list order, via the Xamarin.Forms.Internals IndexOf
                // extension. It lines them up side by side below.
                int? index = SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCFeuerstaetteRecord>()?.Where(x => x.GetPicker("Stockwerk").GetChosenRec(true) == recstock && x.GetPicker("Rauchfang").GetChosenRec(true) == recfang).IndexOf(this);

                //Referenzpunkt ist der Rauchfang
                float translateSidewards = 0;


                // Without a chimney, but with a dummy-type entry in the container's
                // transformations, the sideways offset stays zero.
                if (recfang == null && AufrissVP.GetContainer().GetTransformationDictionary().ContainsKey(GetDummyPropInfoType()))
                {
                    translateSidewards = 0; // Es wird überhaupt keine vertikale Referenz gesetzt, wenn die Feuerstätte an ein Verbindungsstück zum gleichen Rauchfang geknüpft ist
                }
                else
                if (recfang != null)
                {
                    // Example: chimney width 40, wall 10, chimney TransX 100, index 1 and own
                    // width 60 give 80 + 10 + 100 + 1 * 110 = 300. Each further fireplace on the
                    // same floor and chimney moves one own width plus 50 further. The chimney's
                    // TransX is truncated to int.
                    translateSidewards = recfang.GetSize(ViewType.Aufriss).Width * 2 + recfang.CurrentWallWidth + (int)(recfang.AufrissVP?.GetContainer()?.GetLokalTransformation()?.GetTransformationMatrix().TransX ?? 0) + (index ?? 0) * (GetSize(ViewType.Aufriss).Width + 50);
                }

                //Referenzpunkt ist das Stockwerk
                float translateUpwards = 0;
                if (recstock != null)
                {
                    // For example, floor height 300 and own height 60 give an offset of 240.
                    translateUpwards = recstock.GetSize(ViewType.Aufriss).Height - GetSize(ViewType.Aufriss).Height;
                }

                // When both offsets are zero, the previous local transformation is kept rather
                // than reset.
                if (translateUpwards != 0 || translateSidewards != 0)
                {
                    // Zurücksetzen
                    AufrissVP?.ResetLokalTransformation();
                    AddToLokalTranslation(new SCPoint(translateSidewards, translateUpwards), ViewType.Aufriss);
                }
                AufrissVP.ReconstructRequested = false;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }


        /// <summary>
        /// Parameterless constructor used by Json.NET deserialization.
        /// </summary>
        [JsonConstructor]
        public SCFeuerstaetteRecord() : base() { }
        /// <summary>
        /// Creates a new record from the dummy's view properties under the fireplace record type.
        /// </summary>
        public SCFeuerstaetteRecord(int? id) : base(SCDummyFeuerstaetteRecord.VIEWPROPERTIES, StaticPropInfo.REC_FEUERSTAETTE, id)
        {
        }
        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_FEUERSTAETTE;
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_FEUERSTAETTE;
        }
        public override string GetMeaningfulName()
        {
            return SCDummyFeuerstaetteRecord.MEANINGFULNAME;
        }

        public override void OnDeletion()
        {
            base.OnDeletion();
            // Runs after the base deletion; the connector is found by the name lookup of scvb.
            SCViewModel.SketchDataObjekt.Dbrh.DeleteRecord(scvb);
        }

        public override List<string> GetParentOrderAufriss()
        {
            return new List<string>() { "Stockwerk", "Gebäude" };
        }

        /// <summary>
        /// Reapplies the fuel after loading, so container and connector show the stored fuel before
        /// the first draw.
        /// </summary>
        public override void LoadBeforeDraw()
        {
            try
            {
                base.LoadBeforeDraw();
                BrennstoffartChange();
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyFeuerstaetteRecord.MENUID;
        }

        /// <summary>
        /// German feminine definite article for this record's meaningful name.
        /// </summary>
        public override string GetMeaningfulArtikel()
        {
            return "die";
        }
    }
}
