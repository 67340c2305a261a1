/*
 * Fills a drawn record's link properties (Gebäude, Rauchfang, Rauchfanggruppe, Stockwerk) with the
 * Bezeichnung of a matching record shown in the view of the same type. Assign chooses which links
 * apply from the record's properties and the view type. Assign<T> then searches that view's shown
 * records of type T, matching by the picker's text when no point is given or by position when one
 * is. The match goes into the picker's text or the property value; if nothing matches, the
 * property is cleared.
 */
using BraneRa;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Comparer;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using System;
using System.Linq;

namespace SketchChim.SCEngine
{
    public static class Assigner
    {
        /// <summary>
        /// Each link is checked on its own, so one record can get several. Rauchfanggruppe is set
        /// only in the Grundriss view and Stockwerk only in the Aufriss view.
        /// </summary>
        public static void Assign(ISCDrawRecord record, SCPoint point, ViewType vt)
        {
            // HIER DIE ZUORDNUNGSVERFAHREN EINSTELLEN
            if (record.GetProperty("Gebäude") != null)
            {
                var ad = ASSIGNDISTANCE.DIRECT;
                // Kehrtürchen and Putztürchen find their building by the NEAREST mode; other
                // records use DIRECT.
                if (record is SCKehrtuerchen || record is SCPutztuerchen)
                    ad = ASSIGNDISTANCE.NEAREST;

                Assign<SCGebaeudeRecord>(record, "Gebäude", "Bezeichnung", point, ad);
            }

            if (record.GetProperty("Rauchfang") != null)
                Assign<SCRauchfangRecord>(record, "Rauchfang", "Bezeichnung", point, ASSIGNDISTANCE.NEAREST);

            if (vt == ViewType.Grundriss && record.GetProperty("Rauchfanggruppe") != null)
                Assign<SCRauchfangGruppeRecord>(record, "Rauchfanggruppe", "Bezeichnung", point, ASSIGNDISTANCE.DIRECT);

            if (vt == ViewType.Aufriss && record.GetProperty("Stockwerk") != null)
                Assign<SCStockwerkRecord>(record, "Stockwerk", "Bezeichnung", point, ASSIGNDISTANCE.NEAREST);
        }

        private static void Assign<T>(ISCDrawRecord rec, string assign1, string assign2, SCPoint point, ASSIGNDISTANCE ad)
        {
            var prop = rec.GetProperty(assign1);

            var picker = prop as SCPicker;
            // With a picker but no point there is nothing to search by position, so the picker
            // only refreshes its choices.
            if (picker != null && point == null)
            {
                picker.RefreshPicker();
                return;
            }

            string val = picker != null ? picker.Chosen?.Text : (string)rec.GetProperty(assign1).Value;

            // Uses the painted view whose type equals the record's current view type; without one,
            // nothing is assigned.
            var v = SketchDataObjekt.Dbrh.Views.OfType<ISCPaintedViewData>().FirstOrDefault(x => x.ViewType == rec.CurrentViewProperty()?.VType);
            if (v == null)
                return;

            bool found = false;
            try
            {

                foreach (T otherRec in v.GetShownRecordsOfType<T>())
                {
                    var otherRecrd = otherRec as ISCDrawRecord;
                    try
                    {
                        // In the zero mode with a point, the record must be the nearest T to that
                        // point. Without a point, its Bezeichnung must match the picker.
                        if (ad == 0)
                        {
                            if (!((SCPE.StrComparePicker(otherRecrd.GetProperty(assign2), picker) || point != null) && (point == null || (object)v.GetNearestRecord<T>(point) == (object)otherRecrd)))
                                continue;
                        }
                        else if (ad == ASSIGNDISTANCE.DIRECT)
                        {
                            // DIRECT needs a matching Bezeichnung when no point is given, or that
                            // the point belongs to the record. A mode that is neither zero nor
                            // DIRECT skips both checks, so the first shown record is taken.
                            if ((!SCPE.StrComparePicker(otherRecrd.GetProperty(assign2), picker) && point == null) ||
                                (point != null && !otherRecrd.BelongsTo(point)))
                                continue;
                        }

                        found = true;

                        if (picker != null)
                        {
                            // Picker-backed properties get the text; others get the value.
                            picker.Refresh = true;
                            picker.Text = otherRecrd.GetProperty(assign2).Value.ToString();
                        }
                        else
                            rec.GetProperty(assign1).Value = otherRecrd.GetProperty(assign2).Value;

                        break;

                    }
                    catch (Exception ex)
                    {
                        // A failure on one record is logged, and the search goes on with the next
                        // record.
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                    }
                }

                if (found)
                    return;

                // No match clears the link.
                rec.GetProperty(assign1).Value = "";
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }

            // Reached only when no match was found or an exception was logged. A successful match
            // returns earlier.
            v.BoundingBoxesCorrect = false;
        }
    }
}
