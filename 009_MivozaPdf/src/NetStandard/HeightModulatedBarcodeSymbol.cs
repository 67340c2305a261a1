/*
 * Measures a symbol as one module per element plus a one-module gap between neighbours, ignoring
 * the stored widths; 5 elements give 2·5 − 1 = 9.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class HeightModulatedBarcodeSymbol : BarcodeSymbol
    {
        internal HeightModulatedBarcodeSymbol() : base() { }

        internal HeightModulatedBarcodeSymbol(char symbol, int value, byte[] bars) : base(symbol, value, bars) { }

        internal override double GetWidth(double wideBarRatio)
        {
            double width = 0;
            if (m_Bars != null)
                width = 2 * m_Bars.Length - 1;

            return width;
        }
    }
}
