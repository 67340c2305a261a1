namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// An encoded QR code symbol: its modules row by row, 0 for a dark module and 1 for a light
    /// one, without a quiet zone.
    /// </summary>
    internal class QrCodeMatrix
    {
        private sbyte[][] modules;

        internal QrCodeMatrix(sbyte[][] modules)
        {
            this.modules = modules;
        }

        /// <summary>
        /// The number of module rows (the symbol height).
        /// </summary>
        internal int GetHeight()
        {
            return modules.Length;
        }

        /// <summary>
        /// The number of module columns (the symbol width).
        /// </summary>
        internal int GetWidth()
        {
            return modules.Length > 0 ? modules[0].Length : 0;
        }

        /// <summary>
        /// The modules, [row][column], 0 dark and 1 light.
        /// </summary>
        internal sbyte[][] GetModules()
        {
            return modules;
        }
    }
}
