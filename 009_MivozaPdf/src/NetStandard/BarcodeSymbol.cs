/*
 * Holds one encodable character, its numeric check value and its element widths, which alternate
 * bar and space starting with a bar, and measures the symbol's width in modules.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class BarcodeSymbol
    {
        internal BarcodeSymbol() { }

        internal BarcodeSymbol(char symbol, int value, byte[] bars)
        { 
            this.m_Symbol = symbol; 
            this.m_Value = value;
            this.m_Bars = bars;
        }

        internal char Symbol { get => m_Symbol; set => m_Symbol = value; }

        internal int Value { get => m_Value; set => m_Value = value; }

        internal byte[] Bars { get => m_Bars; set => m_Bars = value; }

        protected char m_Symbol;
        protected int m_Value;
        protected byte[] m_Bars;

        /// <summary>
        /// With a ratio of 1 the widths are summed, so Codabar '0' {1,1,1,1,1,2,2} gives 9.
        /// Otherwise each element wider than 1 counts as wideBarRatio and the rest count as 1, so a
        /// ratio of 3 gives 5 + 2·3 = 11. Null bars give 0.
        /// </summary>
        internal virtual double GetWidth(double wideBarRatio)
        {
            double width = 0;
            double narrowBarWidth = 1;
            if (m_Bars != null)
            {
                if (wideBarRatio == 1)
                {
                    for (int i = 0; i < m_Bars.Length; i++)
                        width += m_Bars[i];
                }
                else
                {
                    for (int i = 0; i < m_Bars.Length; i++)
                    {
                        if (m_Bars[i] > 1)
                            width += wideBarRatio * narrowBarWidth;
                        else
                            width += narrowBarWidth;
                    }
                }
            }
            return width;
        }
    }
}
