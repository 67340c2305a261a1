namespace LorleVel
{
    /// <summary>
    /// Transfermodes used in the dataobject FileInformation
    /// </summary>
    public enum TransferModes
    {
        /// <summary>
        /// Transfermode Download (W) from the
        /// Controller RC-Subdirectory in the folder data
        /// </summary>
        Download,
        /// <summary>
        /// Transfermode Upload (R) from the folder
        /// DataPath to the RC-Subdirectory
        /// </summary>
        Upload,
        /// <summary>
        /// Delete a file
        /// </summary>
        Delete,

        /// <summary>
        /// Move a file in another directory (also rename)
        /// </summary>
        Move,
    }
}
