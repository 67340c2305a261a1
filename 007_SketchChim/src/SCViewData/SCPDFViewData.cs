/*
 * Supplies the data for a PDF view, which has no zoom, a fixed paint order of four dummy records
 * and a synchronized collection of shown records. Readers get a locked snapshot of that
 * collection, optionally filtered by type.
 */
using Newtonsoft.Json;
using SketchChim.Records;
using System.Collections.Generic;
using System.Linq;

namespace SketchChim.SCViewData
{
    public class SCPDFViewData : Menus.SCMFanOut, ISCMainViewData
    {
        public Zoom Zoom
        {
            // Always null, so callers must cope with this view having no zoom object.
            get { return null; }
        }
        [JsonIgnore]
        protected SynchronizedCollection<ISCDrawRecord> shownRecords;
        [JsonIgnore]
        public static List<ISCDrawRecord> PAINTORDER = new List<ISCDrawRecord>() {
            new SCDummyGebaeudeRecord(), new SCDummyRauchfangGruppeRecord(), new SCDummyRauchfangRecord(), new SCDummyFeuerstaetteRecord() };
        [JsonIgnore]
        public List<ISCDrawRecord> PaintOrder
        {
            get { return PAINTORDER; }
        }

        public ViewType ViewType 
        {
            get { return ViewType.PDF; }
        }

        [JsonIgnore]
        public SynchronizedCollection<ISCDrawRecord> ShownRecords
        {
            get
            {
                // Filled lazily on first read with the same objects as the paint order; setting
                // null makes the next read refill it.
                if (shownRecords == null)
                {
                    shownRecords = new SynchronizedCollection<ISCDrawRecord>();
                    foreach (ISCDrawRecord r in PaintOrder)
                    {
                        shownRecords.Add(r);
                    }
                }
                return shownRecords;
            }
            set { shownRecords = value; }
        }

        /// <summary>
        /// This view has no zoom, so there is nothing to follow.
        /// </summary>
        public void OnZoom()
        {
        }

        public IEnumerable<T> GetShownRecordsOfType<T>()
        {
            // OfType drops entries that are not T, nulls included.
            return GetShownRecords().OfType<T>();
        }

        public T GetShownRecordOfType<T>()
        {
            // Yields default(T), null for reference types, when nothing matches.
            return GetShownRecordsOfType<T>().FirstOrDefault();
        }

        public IEnumerable<ISCDrawRecord> GetShownRecords()
        {
            lock (ShownRecords.SyncRoot)
            {
                // The copy is taken under the collection's lock, so later changes do not show in
                // the returned list.
                return ShownRecords.ToList();
            }
        }
    }
}
