namespace LorleVel
{
    /// <summary>
    /// A record that belongs to an object, named by its object number.
    /// </summary>
    public interface IRecObjekt
    {
        string Objekt { get; }
    }
}
