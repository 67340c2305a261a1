namespace LorleVel
{
    /// <summary>
    /// One key and its text value.
    /// </summary>
    public class PropertyItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
