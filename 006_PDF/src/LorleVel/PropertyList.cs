using System.Collections.Generic;

namespace LorleVel
{
    /// <summary>
    /// Keys with text values, in the order added.
    /// </summary>
    public class PropertyList
    {
        public List<PropertyItem> Items { get; set; } = new List<PropertyItem>();

        public void Add(string key, string value)
        {
            Items.Add(new PropertyItem { Key = key, Value = value });
        }
    }
}
