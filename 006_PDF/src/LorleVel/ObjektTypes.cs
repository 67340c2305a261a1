namespace LorleVel
{
    /// <summary>
    /// Kinds of object a data module hands out through GetObject.
    /// </summary>
    public enum ObjektTypes
    {
        Bitmap = 1
    }
}
