namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Strategy of the flate encoder; the default value is the default strategy.
    /// </summary>
    internal enum FlateStrategy
    {
        Default = 0,
    }
}
