namespace MeldaVex.DBConnection
{
    /// <summary>
    /// A data item with an Id.
    /// </summary>
    public interface IDiID
    {
        int? Id { get; set; }
    }
}
