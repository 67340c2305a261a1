/*
 * Identified record contract adding a Telinfo value and telephone text.
 */
namespace MeldaVex.DBConnection
{
    public interface IRecTe : IRecId
    {
        int? Telinfo { get; set; }
        string Telefon { get; set; }
    }
}
