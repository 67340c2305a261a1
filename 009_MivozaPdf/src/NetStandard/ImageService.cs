namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Holds one encodable symbol, its check value and its element widths in X dimensions,
    /// alternating bar and space and starting with a bar.
    /// </summary>
    internal class ImageService
    {
        internal ImageService() { }

        internal ImageService(char symbol, int value, byte[] bars)
        { 
            this.firstWindow = symbol; 
            this.variableMap = value;
            this.idInitialized = bars;
        }

        internal char ReplaceComponent { get => firstWindow; set => firstWindow = value; }

        internal int ConnectPage { get => variableMap; set => variableMap = value; }

        internal byte[] OrderCondition { get => idInitialized; set => idInitialized = value; }

        protected char firstWindow;
        protected int variableMap;
        protected byte[] idInitialized;

        /// <summary>
        /// Returns the symbol width in narrow-element units. With ratio 1 the stored widths are
        /// summed; otherwise any element wider than 1 counts as wideBarRatio. For example, {1,2,1}
        /// gives 4 with ratio 1 and 5 with ratio 3. Null bars give 0.
        /// </summary>
        internal virtual double DeployAspect(double wideBarRatio)
        {
            double width = 0;
            double narrowBarWidth = 1;
            if (idInitialized != null)
            {
                if (wideBarRatio == 1)
                {
                    for (int i = 0; i < idInitialized.Length; i++)
                        width += idInitialized[i];
                }
                else
                {
                    for (int i = 0; i < idInitialized.Length; i++)
                    {
                        if (idInitialized[i] > 1)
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
