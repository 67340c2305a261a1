namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Direction of a flate codec: variableMap inflates (decodes), firstWindow deflates (encodes).
    /// </summary>
    internal enum ActivityManager
    {
        variableMap = 0,
        firstWindow = 1,
    }
}
