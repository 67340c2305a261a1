namespace LorleVel
{
    /// <summary>
    /// A file a transfer channel received.
    /// </summary>
    public class FileInformation
    {
    }
}
