using System.IO;
using System.Reflection;

using SkiaSharp;


namespace SketchChim.SCViewData
{
    /// <summary>
    /// A static image that can be placed into a sketchchim drawing
    /// </summary>
    public class SCStaticViewImage
    {
        public string File { get; set; }

        public SKBitmap Bitmap { get; set; }

        /// <summary>
        /// Creates the image and loads it from the embedded resources.
        /// </summary>
        /// <param name="file"></param>
        public SCStaticViewImage(string file)
        {
            // A null file leaves both File and Bitmap null. An empty string is stored in File but
            // nothing is loaded, so Bitmap stays null.
            if (file == null) return;
            File = file;
            if (!string.IsNullOrEmpty(File))
            {
                LoadLocalImage();
            }
        }
        
        /// <summary>
        /// Loads the embedded image, or the error image if it cannot be found
        /// </summary>
        public void LoadLocalImage()
        {
            // File is appended to this namespace prefix as is, so it must carry the extension, as
            // in "Error.png".
            var resName = "SketchChim.SCDrawables.Images." + File;
            var ass = GetType().GetTypeInfo().Assembly;
            using (var st = ass.GetManifestResourceStream(resName))
            {
                // A missing resource gives a null stream, and the fallback image is decoded in its
                // place.
                if (st == null)
                {
                    using (var skm = new SKManagedStream(ass.GetManifestResourceStream("SketchChim.SCDrawables.Images.Error.png")))
                    {
                        Bitmap = SKBitmap.Decode(skm);
                    }
                }
                else
                {
                    using (var skm = new SKManagedStream(st))
                    {
                        Bitmap = SKBitmap.Decode(skm);
                    }
                }
            }
        }


    }
}
