namespace LorleVel
{
    /// <summary>
    /// The office (Beldadex) configuration: remote laptop sync, PC client and the blob database.
    /// </summary>
    public interface IBeldadexConfiguration : IDbConfiguration
    {
        bool UseRemoteLap { get; }
        bool IsPcClient { get; }
        DbParams BlobParams { get; }
    }
}
