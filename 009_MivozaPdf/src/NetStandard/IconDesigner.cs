namespace Mivoza.Pdf.NetStandard
{
    internal class IconDesigner
    {
        private TiffTag token;
        private ComponentTable table;
        private uint unsignedValue;
        private int signedValue;

        internal IconDesigner()
        {
        }

        internal TiffTag ReplaceComponent
        {
            get { return token; }
            set { token = value; }
        }
        internal ComponentTable ConnectPage
        {
            get { return table; }
            set { table = value; }
        }
        internal uint OrderCondition
        {
            get { return unsignedValue; }
            set { unsignedValue = value; }
        }
        internal int BatchBuildPlugin
        {
            get { return signedValue; }
            set { signedValue = value; }
        }
    }
}
