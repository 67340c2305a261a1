/*
 * Holds the slider range and tick step that SCSlideable copies in its constructors, while the init
 * value goes to the base dummy. The values are stored as given, unchecked.
 */
using Newtonsoft.Json;
using SketchChim.SCProperties.InitValues;

namespace SketchChim.SCProperties
{
    public class SCSlideableDummy : SCPropertyDummy
    {
        public float Minimum { get; set; }
        public float Maximum { get; set; }
        public float Ticks { get; set; }

        public SCSlideableDummy(float min, float max, float ticks, ISCInitValue init) : base(init)
        {
            Minimum = min;
            Maximum = max;
            Ticks = ticks;
        }

    
    }
}
