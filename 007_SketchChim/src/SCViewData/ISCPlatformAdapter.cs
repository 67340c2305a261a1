/*
 * Abstracts the platform a sketch runs on: the file helper, property surfaces keyed by name,
 * special paints keyed by PAINT, and zoom and size values. Its calls repaint, set up Skia and the
 * file helper, and check connectivity. Others fetch app names, cloud redirect URIs, DPI and
 * paints, or close a page.
 */
using CloudLibrary;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SketchChim.SCViewData
{
    public interface ISCPlatformAdapter
    {
        ISCFileHelper FileHelper { get; }
        Dictionary<string, object> PropertySurfaces { get; set; }
        Dictionary<PAINT, SpecialSKPaint> SpecialPaints { get; set; }
        float Zoom { get; set; }
        /// <summary>
        /// Nullable, so an unset start size stays distinct from zero.
        /// </summary>
        float? Startsize { get; set; }
        float SizeFactor { get; set; }
        void Repaint();
        void InitSkia(object skia);
        void InitFileHelper(ISCFileHelper iscfh);
        bool CheckInternet();
        string GetAppName();
        string GetPlatformAppName();
        string GetRedirectUri(CloudType ct);
        void RepaintProperties(string name);
        float GetDpi();
        SpecialSKPaint GetPaint(PAINT paintID);
        Task ClosePage(object page);
    }
}
