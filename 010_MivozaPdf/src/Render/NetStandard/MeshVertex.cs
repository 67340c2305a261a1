/*
 * A mesh vertex: its position and a colour array with room for 32 components.
 */
namespace Mivoza.Pdf.Render.NetStandard
{
    internal class MeshVertex
    {
        internal double x;
        internal double y;
        internal double[] color;

        internal MeshVertex()
        {
            this.color = new double[32];
        }
    }
}
