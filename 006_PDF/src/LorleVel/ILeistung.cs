namespace LorleVel
{
    /// <summary>
    /// A service (Leistung) record.
    /// </summary>
    public interface ILeistung
    {
    }
}
