namespace LorleVel
{
    /// <summary>
    /// State of a transfer channel.
    /// </summary>
    public enum ChannelStatus
    {
    }
}
