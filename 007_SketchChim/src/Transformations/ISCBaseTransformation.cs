/*
 * Order choice for cloning, and the base contract yielding a Skia matrix.
 */
using SkiaSharp;

namespace SketchChim.Transformations
{
    public enum TRANSFORMATIONORDER
    {
        STANDARD = 0,
        REVERSE
    }
    public interface ISCBaseTransformation
    {
        SKMatrix GetTransformationMatrix();
    }
}
