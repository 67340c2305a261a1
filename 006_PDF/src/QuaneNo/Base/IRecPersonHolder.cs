using LorleVel;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// IRecId is checked before HolderRecord is sent to the server. The
    /// Exporter looks for 0-records. Instead of deleting the entity is kept but
    /// the id is set to  0. Other fields are cleared excpet data source field, e.g. NR for Objekt_NR.
    /// </summary>
    public interface IRecPersonHolder : IRecId
    {
        EPerson SPerson { get; set; }
        EAdresse SAdresse { get; set; }
        EOrt SOrt { get; set; }

        /// <summary>
        /// Sets the person id separately from this holder's own Id.
        /// </summary>
        void SetPersonId(int? id);
    }



}
