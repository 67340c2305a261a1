namespace LorleVel
{
    /// <summary>
    /// A chimney (Rauchfang) record.
    /// </summary>
    public interface IRauchfang
    {
    }
}
