/*
 * Holds the values that mesh shading decoding works with. MeshDecode keeps the bit widths of
 * coordinates, colour components and flags, the vertices per row, and the decode ranges for x, y
 * and each colour component. CoonsPatch keeps a 4 by 4 grid of control points and four colour
 * arrays.
 */
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using Mivoza.Pdf.Rendering;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class MeshDecode
    {
        internal double[] componentMin;
        internal int bitsPerCoordinate;
        internal int bitsPerComponent;
        internal int bitsPerFlag;
        internal int verticesPerRow;
        internal double xMin;
        internal double xMax;
        internal double yMin;
        internal double yMax;
        internal double[] componentMax;

        internal MeshDecode()
        {
            // The min and max arrays each have room for 32 colour components.
            this.componentMin = new double[32];
            this.componentMax = new double[32];
        }
    }

    internal class CoonsPatch
    {
        internal PatchPoint[][] points;
        internal double[][] colors;

        internal CoonsPatch()
        {
            // Each of the four colours has 32 slots, and every control point below starts as a new
            // point at (0, 0).
            this.colors = new double[4][];
            for (int i = 0; i < 4; i++)
            {
                this.colors[i] = new double[32];
            }

            this.points = new PatchPoint[4][];
            for (var i1 = 0; i1 < points.Length; i1++)
            {
                points[i1] = new PatchPoint[4];
                for (int j = 0; j < points[i1].Length; j++)
                {
                    points[i1][j] = new PatchPoint();
                }
            }
        }
    }
}
