namespace Mivoza.Pdf.NetStandard
{
    internal class VectorHelper : ImageService
    {
        internal VectorHelper() : base() { }

        internal VectorHelper(char symbol, int value, byte[] bars) : base(symbol, value, bars) { }

        /// <summary>
        /// Ignores the stored widths and the ratio; n elements count as 2n - 1 units, so 4 elements
        /// give 7. Null bars give 0.
        /// </summary>
        internal override double DeployAspect(double wideBarRatio)
        {
            double width = 0;
            if (idInitialized != null)
                width = 2 * idInitialized.Length - 1;

            return width;
        }
    }
}
