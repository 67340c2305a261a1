namespace Mivoza.Pdf.Render.NetStandard
{
    internal class PcitureLoader
    {
        internal double firstWindow;
        internal double variableMap;
        internal double[] idInitialized;

        internal PcitureLoader()
        {
            // Fixed capacity of 32 entries.
            this.idInitialized = new double[32];
        }
    }
}
