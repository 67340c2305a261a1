using System;
using System.Linq;
using Newtonsoft.Json;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// A value type a property may have, with its display label.
    /// </summary>
    public class MType
    {
        [JsonIgnore]
        public Type SytemType
        {
            // Stored by serializer name, as SCProperty stores its Typ.
            get => typString == null ? null : TypeNameSerializationBinder.RecordSerializerDictionary.FirstOrDefault(x => x.Value == typString).Key;
            set => TypeNameSerializationBinder.RecordSerializerDictionary.TryGetValue(value, out typString);
        }

        [JsonProperty]
        private string typString;

        public string Text { get; set; }

        [JsonConstructor]
        public MType()
        {
        }

        public MType(Type type, string text)
        {
            SytemType = type;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
