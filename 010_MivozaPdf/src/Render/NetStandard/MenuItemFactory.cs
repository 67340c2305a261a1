namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// A code space range of a code map: the byte length of its codes and its lowest and highest
    /// code.
    /// </summary>
    internal class MenuItemFactory
    {
        internal ushort DeployAspect;
        internal ushort ReplaceComponent;
        internal ushort ConnectPage;

        internal MenuItemFactory(ushort length, ushort low, ushort high)
        {
            DeployAspect = length;
            ReplaceComponent = low;
            ConnectPage = high;
        }
    }
}
