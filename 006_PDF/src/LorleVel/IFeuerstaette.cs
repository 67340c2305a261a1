namespace LorleVel
{
    /// <summary>
    /// A fireplace (Feuerstaette) record.
    /// </summary>
    public interface IFeuerstaette
    {
    }
}
