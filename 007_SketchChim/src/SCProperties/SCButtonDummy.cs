using Newtonsoft.Json;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    /// <summary>
    /// Template of a button property: the button's title, and as initial value the name of the
    /// action the owning record runs when it is pressed.
    /// </summary>
    public class SCButtonDummy : SCPropertyDummy
    {
        public string Title { get; set; }

        [JsonConstructor]
        public SCButtonDummy() : base()
        {
        }

        public SCButtonDummy(string title, ISCInitValue action) : base(action)
        {
            Title = title;
        }
    }
}
