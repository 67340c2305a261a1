namespace WNInterfaces
{
    /// <summary>
    /// Sort order of the object list.
    /// </summary>
    public enum SortOption
    {
    }
}
