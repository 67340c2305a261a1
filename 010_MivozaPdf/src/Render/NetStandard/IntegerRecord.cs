/*
 * Holds nine integer fields in a plain mutable record with a parameterless constructor and no
 * behaviour of its own.
 */
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class IntegerRecord
    {
        internal int First;
        internal int Second;
        internal int Third;
        internal int Fourth;
        internal int Fifth;
        internal int Sixth;
        internal int Seventh;
        internal int Eighth;
        internal int Ninth;

        internal IntegerRecord()
        {
        }
    }
}
