namespace LorleVel
{
    /// <summary>
    /// The result of a transfer.
    /// </summary>
    public enum SucessModes
    {
        /// <summary>
        /// Download completed sucessfully.
        /// </summary>
        Completed,
        /// <summary>
        /// Download was suspended by the user.
        /// </summary>
        Suspended,
        /// <summary>
        /// Download completed with errors.
        /// </summary>
        Error,
    }
}
