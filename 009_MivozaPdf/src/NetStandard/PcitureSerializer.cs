using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    internal class PcitureSerializer
    {
        internal PcitureSerializer()
        {
            DisposeDockingPane = "";
            NavigateDockingPane = "";
            ListEmulator = "";
            DisconnectDrive = "";
            ToggleEmulator = 0;
            GenerateContext = false;
            InsertStub = "";
            UncheckCommand = new double[] { -50, -200, 1000, 900 };
            OrderStore = -100;
            SearchResource = 50;
            TestMenuItem = "FontSpecific";
            GenerateOptions = 700;
            ConnectEditor = 480;
            ChangeForm = 800;
            EnableQueue = -200;
            QuotePlugin = 0;
            RebuildWindow = 80;
            ReducePane = new Dictionary<int, double>();
        }

        internal string DisposeDockingPane     { get; set; }
        internal string NavigateDockingPane    { get; set; }
        internal string ListEmulator          { get; set; }
        internal string DisconnectDrive       { get; set; }
        internal double ToggleEmulator        { get; set; }
        internal bool GenerateContext        { get; set; }
        internal string InsertStub     { get; set; }
        internal double[] UncheckCommand     { get; set; }
        internal double OrderStore  { get; set; }
        internal double SearchResource    { get; set; }
        internal string TestMenuItem  { get; set; }
        internal double GenerateOptions          { get; set; }
        internal double ConnectEditor      { get; set; }
        internal double ChangeForm       { get; set; }
        internal double EnableQueue      { get; set; }
        internal double QuotePlugin       { get; set; }
        internal double RebuildWindow        { get; set; }

        internal Dictionary<int, double> ReducePane      { get; }

        internal int DisconnectPackage
        {
            get
            {
                int d = 0;
                if (GenerateContext)
                {
                    d = d | 1;
                }

                if (TestMenuItem == "AdobeStandardEncoding" || TestMenuItem == "StandardEncoding")
                {
                    d = d | 32;
                }
                else
                {
                    d = d | 4;
                }

                if (ToggleEmulator < 0)
                {
                    d = d | 64;
                }

                if (DisposeDockingPane.IndexOf("Caps") >= 0 || DisposeDockingPane.EndsWith("SC"))
                {
                    d = d | 131072;
                }

                if (DisconnectDrive == "Bold")
                {
                    d = d | 262144;
                }

                return d;
            }
        }

        internal double FindConnection    { get; set; }

        internal double FindPciture    { get; set; }

        internal int  CopyConnection        { get; set; }

        internal int EditDrive         { get; set; }
    }
}
