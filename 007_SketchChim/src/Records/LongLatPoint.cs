/*
 * Plain holder pairing a longitude and a latitude as two public doubles.
 */
namespace SketchChim.Records
{
    public class LongLatPoint
    {
        public double longitude, latitude;

        public LongLatPoint()
        {
        }
    }
}
