namespace LorleVel
{
    /// <summary>
    /// A data module that IDataModulProvider creates and hands out by name.
    /// </summary>
    public interface IDataModul
    {
    }
}
