/*
 * Configuration for SCSeperator. It stores the title and the colour, which defaults to black, and
 * passes the thickness to the base as a StandardInitValue rather than storing it.
 */
using Newtonsoft.Json;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    public class SCSeperatorDummy : SCPropertyDummy
    {
        /// <summary>
        /// Lets Newtonsoft create the dummy and then set Title and Color.
        /// </summary>
        [JsonConstructor]
        public SCSeperatorDummy() : base()
        {
            
        }

        public SCSeperatorDummy(string title, string color = "#000000", float thickness = 4) : base(new StandardInitValue(thickness))
        {
            Color = color;
            Title = title;
        }

        


        public string Title { get; set; }
        public string Color { get; set; }
    }
}
