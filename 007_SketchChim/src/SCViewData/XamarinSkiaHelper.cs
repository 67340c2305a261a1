/*
 * Adapts the drawing engine to Xamarin.Forms. It repaints the main SKCanvasView and named property
 * canvases, reports the device scaling factor, checks connectivity, pops navigation pages and
 * supplies app names and an OAuth redirect URI. The main surface comes from the two-argument
 * constructor or from InitSkia, and both set SizeFactor to 1.
 */
using BraneRa;
using SketchChim.FileSync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using CloudLibrary;
using Xamarin.Essentials;

namespace SketchChim.SCViewData
{
    public class XamarinSkiaHelper : SCBPlatformAdatper, ISCPlatformAdapter
    {
        public Dictionary<string, object> PropertySurfaces { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Stays null after the parameterless constructor until InitSkia runs; Repaint tolerates
        /// that through the null-conditional call.
        /// </summary>
        private SKCanvasView surface;

        public XamarinSkiaHelper()
        {
        }

        public XamarinSkiaHelper(SKCanvasView surface, ISCFileHelper helper) : base(helper)
        {
            this.surface = surface;
            SizeFactor = 1;
        }

        public override void Repaint()
        {
            // Invalidation is posted to the main thread, so the caller returns at once. Any
            // exception occurs later on that thread, which is why it is caught and logged inside
            // the lambda.
            Device.BeginInvokeOnMainThread(() => {
                try
                {
                    surface?.InvalidateSurface();
                }
                catch (Exception e)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(e);
                }
            });
        }

        public float GetDpi()
        {
            // The scale is Xamarin.Forms' device scaling factor (Xamarin.Essentials' display info
            // is not read: it throws where Essentials has no display, as on the desktop).
            return (float)Device.Info.ScalingFactor;
        }

        public override void RepaintProperties(string name)
        {
            try
            {
                // Unknown names do nothing. A stored value that is not an SKCanvasView fails the
                // cast, and that exception is logged instead of thrown.
                if (PropertySurfaces != null && PropertySurfaces.ContainsKey(name))
                {
                    ((SKCanvasView)PropertySurfaces[name])?.InvalidateSurface();
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        public async Task ClosePage(Object page)
        {
            // The page argument is not used; whatever page is on top of the main page's navigation
            // stack is popped.
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
        }

        public void InitFileHelper(ISCFileHelper iscfh)
        {
            FileHelper = iscfh;
        }

        public void InitSkia(Object skia)
        {
            surface = (SKCanvasView)skia;
            SizeFactor = 1;
        }

        public bool CheckInternet()
        {
            try
            {
                // Only full Internet access returns true, so local or constrained access counts as
                // offline.
                if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                    return true;
                return false;
            }
            catch (NotImplementedInReferenceAssemblyException)
            {
                // Where Xamarin.Essentials has no connectivity (its reference assembly, as on the
                // desktop): a network interface that is up counts.
                return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
            }
        }

        public string GetPlatformAppName()
        {
            return AppInfo.Name;
        }

        public string GetAppName()
        {
            return "SketchChim";
        }
        public string GetRedirectUri(CloudType ct)
        {
            switch (ct)
            {
                // Only Google Drive has a redirect URI; every other cloud type throws.
                case CloudType.GoogleDrive:
                    return "beldadex.sketchchim:/android_oauth2redirect";
                default:
                    throw new NotImplementedException();
            }
        }

    }
}
