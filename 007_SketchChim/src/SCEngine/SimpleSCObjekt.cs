using Newtonsoft.Json;
using SCRecords.EntityEnhanced;

namespace MhEntityFramework
{
    /// <summary>
    /// The customer object a sketch belongs to, copied from the database record so that it can
    /// be saved with the sketch and used without the database.
    /// </summary>
    public class SimpleSCObjekt
    {
        public int? Id { get; set; }

        public string Nummer { get; set; }

        public string Strasse { get; set; }

        public string Plz { get; set; }

        public string Ort { get; set; }

        [JsonConstructor]
        public SimpleSCObjekt()
        {
        }

        public SimpleSCObjekt(SCObjekt objekt)
        {
            Id = objekt.Id;
            Nummer = objekt.Nummer;
            Strasse = objekt.Strasse;
            Plz = objekt.Plz;
            Ort = objekt.Ort;
        }
    }
}
