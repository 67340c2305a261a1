namespace LorleVel
{
    /// <summary>
    /// A record shown in lists of an object: id, short and long text.
    /// </summary>
    public interface IRecObjekt
    {
        int RecId();
        string Kurz();
        string Lang();
    }
}
