namespace LorleVel
{
    /// <summary>
    /// A party (Partei) of an object.
    /// </summary>
    public interface IPartei
    {
    }
}
