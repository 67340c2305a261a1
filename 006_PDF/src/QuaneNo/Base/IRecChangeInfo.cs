using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// A record whose changes are logged with its object number and a change text.
    /// </summary>
    public interface IRecChangeInfo : IRecId
    {
        string Objekt { get; }
        string GetChangeInfo();
    }
}
