
/*
 * Collects shared numeric constants: a symmetric fixed-point range of plus or minus 2^20, the
 * double precision epsilon, the square root of two, single-precision pi and small integers.
 */
namespace Mivoza.Pdf.Render.NetStandard
{
    internal class RenderConstants
    {
        internal const int FixedPointMinimum = -1048576;
        internal const int FixedPointMaximum = 1048576;
        internal const double DoubleEpsilon = 2.220446049250313e-16;
        internal const double SquareRootOfTwo = 1.4142135623730951;
        internal const int ThirtyTwo = 32;
        internal const float PiSingle = 3.1415927f;
        internal const int Seventeen = 17;
        internal const int Fifteen = 15;
        internal const int TwoHundredFiftySix = 256;
    }
}
