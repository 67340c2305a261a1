namespace LorleVel
{
    /// <summary>
    /// A mobile device's configuration with its own settings.
    /// </summary>
    public interface IAndroidConfiguration : IConfiguration
    {
        ISettings AndroidSettings { get; }
    }
}
