using System.Threading.Tasks;
using CloudLibrary;
using SketchChim.SCDrawables.Images;
using SkiaSharp;

namespace SketchChim.FileSync
{
    /// <summary>
    /// Loads the app's files: images and bitmaps from the resources, the object's folder, the
    /// cloud or a URL, into the receivers that wait for them.
    /// </summary>
    public interface ISCFileHelper
    {
        void SetObjektPath(string objektnr);
        SKBitmap GetBitmap(string file, int? width, int? height);
        object GetImage(SCImage image, int? width = null, int? height = null);
        void LoadFileAsync(ISCFileReceiver sci, ICloudConnect icc = null);
        Task LoadFile(ISCFileReceiver sci, ICloudConnect icc);
    }
}
