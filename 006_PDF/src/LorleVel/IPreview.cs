namespace LorleVel
{
    /// <summary>
    /// Das Image-Objekt bei Vollbildansicht
    /// </summary>
    public interface IPreview : ISelectable
    {
        /// <summary>
        /// Untyped, so callers cast it to the platform image type.
        /// </summary>
        object Preview { get; }
    }
}
