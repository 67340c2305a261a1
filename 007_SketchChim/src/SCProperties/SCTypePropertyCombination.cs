/*
 * One step in a chain of PropertyConnectors that walks from a record to related records. The link
 * is made by matching property values: a candidate record of type Typ2 matches when its Propname2
 * value equals the current record's Propname1 value. Candidates are all sketch records, or only
 * those shown in the view of type Vt. The last connector in the chain returns every match. An
 * earlier connector passes its first match on to the next connector's GetNextRecs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SketchChim.Records;
using MeldaVex;
using MeldaVex.DBConnection;
using static System.Linq.Enumerable;
using SketchChim.SCViewData;
using Newtonsoft.Json;
using SketchChim.SCEngine;

namespace SketchChim.SCProperties
{
    public class SCTypePropertyCombination : PropertyConnector
    {
        public string Propname1 { get; set; }

        [JsonIgnore]
        public Type Typ2 {
            // Reverse lookup from the stored name, which gives null when no entry has that name.
            // Setting null is ignored. A type missing from the dictionary sets the stored name to
            // null, because TryGetValue resets its out argument.
            get { return TypeNameSerializationBinder.RecordSerializerDictionary.FirstOrDefault(x => x.Value == typ2String).Key; }
            set{ if(value != null) TypeNameSerializationBinder.RecordSerializerDictionary.TryGetValue(value, out typ2String); }
        }

        /// <summary>
        /// Only the type's serializer name is saved, and Typ2 is rebuilt from it.
        /// </summary>
        [JsonProperty]
        private string typ2String;
        public string Propname2 { get; set; }
        public ViewType? Vt { get; set; }

        public SCTypePropertyCombination(string name1, Type typ2, string name2, ViewType? vt = null)
        {
            Propname1 = name1;
            Typ2 = typ2;
            Propname2 = name2;
            Vt = vt;
        }

        public override IEnumerable<ISCDrawRecord> GetNextRecs(List<PropertyConnector> connectors, ISCDrawRecord curRec)
        {
            IEnumerable<ISCDrawRecord> recs;
            // Without a view type, every record of the sketch is a candidate. Otherwise only the
            // records shown in the first view of that type are candidates, and there are none if
            // no such view exists.
            if (Vt == null)
                recs = SCViewModel.SketchDataObjekt.GetRecordsAsList();
            else
            {
                recs = (SCViewModel.SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x.ViewType == Vt)?.GetShownRecords());
                
            }
            if (recs == null||curRec == null)
                return new List<ISCDrawRecord>();
            

            // The position in the chain decides the mode. The last connector returns every match,
            // and earlier connectors forward one record.
            var index = connectors.IndexOf(this);

            if (index >= connectors.Count - 1)
            {
                // A non-string value throws here because nothing catches it. Two null values count
                // as equal.
                recs = recs.Where(x => SCBaseDrawRecord.IsOfType(x.GetType(), Typ2) &&
                    (string) x.GetProperty(Propname2)?.Value == (string) curRec?.GetProperty(Propname1)?.Value).ToList();

            }
            else
            {
                // Only the first match is forwarded, and the next connector receives null if
                // nothing matches. For example, in the chain [A, B], A picks one record and B
                // returns every record that matches it.
                recs =  connectors[index + 1].GetNextRecs(connectors, recs.Where(x => SCBaseDrawRecord.IsOfType(x.GetType(), Typ2) &&
                     (string)x.GetProperty(Propname2)?.Value == (string)curRec?.GetProperty(Propname1)?.Value).FirstOrDefault());
                    
            }

            // At the end of a chain, SCStockwerkRecord results are ordered by the value of their
            // Reihenfolge property.
            if (index >= connectors.Count - 1 && Typ2 == typeof(SketchChim.Records.SCStockwerkRecord))
                recs = recs.OrderBy(x => ((SketchChim.Records.SCStockwerkRecord)x).GetProperty("Reihenfolge").Value).ToList();

            return recs;
        }
    }
}
