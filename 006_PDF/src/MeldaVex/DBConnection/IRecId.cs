using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MeldaVex.DBConnection
{
    /// <summary>
    /// This is the pure interface, no change tracker settings. When changing
    /// the SCID property the Int Id property must also be changed to the same.
    /// </summary>
    public interface IRecId : IRecBase
    {
        /// <summary>
        /// Nullable int, matching the int? SCID it must be kept equal to.
        /// </summary>
        int? Id { get; set; }
    }
}
