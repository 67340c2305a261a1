/*
 * A PropertyConnector step that selects records by type, using ownership rather than property
 * values. The last connector in a chain returns all records of SearchTyp, taken from the view of
 * type Vt or from the whole sketch. An earlier connector forwards the first SearchTyp record owned
 * by the current record. Like Typ2 elsewhere, SearchTyp is stored as its serializer name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SketchChim.Records;
using MeldaVex;
using MeldaVex.DBConnection;
using static System.String;
using static System.Linq.Enumerable;
using SketchChim.SCViewData;
using Newtonsoft.Json;

namespace SketchChim.SCProperties
{
    public class SCViewTypeConnector : PropertyConnector
    {
        [JsonIgnore]
        public Type SearchTyp {
            // Uses First, so a stored name with no matching entry throws instead of giving null.
            get => TypeNameSerializationBinder.RecordSerializerDictionary.First(x => x.Value == searchtypString)
                    .Key;
            set => TypeNameSerializationBinder.RecordSerializerDictionary.TryGetValue(value, out searchtypString);
        }

        public ViewType? Vt { get; set; }

        /// <summary>
        /// Serialized in place of SearchTyp, and filled by Newtonsoft through the parameterless
        /// constructor.
        /// </summary>
        [JsonProperty]
        private string searchtypString;

        public SCViewTypeConnector(ViewType? vt, Type typ)
        {
            Vt = vt;
            
            SearchTyp = typ;
        }

        [JsonConstructor]
        public SCViewTypeConnector()
        {
            
        }

        public override IEnumerable<ISCDrawRecord> GetNextRecs(List<PropertyConnector> connectors, ISCDrawRecord curRec)
        {
            // When this connector is not last, it forwards the first SearchTyp record whose DB
            // owner is curRec. The next connector receives null when no such record exists.
            int ind = connectors.IndexOf(this);
            // As the last connector, curRec is ignored. The result is a lazily filtered sequence,
            // or null when the view or Dbrh is missing.
            if (ind >= connectors.Count - 1)
            {
                if (Vt != null)
                    return SCViewModel.SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x.ViewType == Vt)?.GetShownRecords()?.Where(x => SCBaseDrawRecord.IsOfType(x.GetType(), SearchTyp));
                else
                    return SCViewModel.SketchDataObjekt.Dbrh?.GetRecordsAsList().Where(x => SCBaseDrawRecord.IsOfType(x.GetType(), SearchTyp));

            }
            else
                return connectors[ind + 1].GetNextRecs(connectors, SCViewModel.SketchDataObjekt.Dbrh?.GetRecordsAsList().Where(x => SCBaseDrawRecord.IsOfType(x.GetType(), SearchTyp))?.FirstOrDefault(x => x.GetDBOwner() == curRec));
        }

        
    }
}
