/*
 * Three BaseFileReceiver variants that fill loadedFile from a stream or an embedded resource and
 * report success as a bool. ImageFileReceiver wraps the resource name in a temporary SCImage and
 * passes it to helper.GetImage together with the requested width and height. SkiaImageFileReceiver
 * decodes bitmaps or SVGs with SkiaSharp and reports the pixel size to its IImageFileWatcher
 * owner. StringFileReceiver reads the whole stream as text and has no resource source, so
 * GetAssemblyFileStream always returns false.
 */
using BraneRa;
using SketchChim.Menus;
using SketchChim.SCProperties;
using SketchChim.SCViewModel;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using System;
using System.Reflection;
using LorleVel;

namespace SketchChim.SCDrawables.Images
{
   public class ImageFileReceiver : BaseFileReceiver
    {
        /// <summary>
        /// Optional target size, passed unchanged to helper.GetImage.
        /// </summary>
        protected int? width;
        protected int? height;
        protected IImageFileWatcher owner { get { return (IImageFileWatcher)watcher; } }
       public  ImageFileReceiver(int? width = null, int? height = null) :base()
        {
            this.width = width;
            this.height = height;
        }
        public override bool GetAssemblyFileStream(string file)
        {
            // Sizes of -1 and ViewType.None are used here: this data only carries the resource
            // file, with Error.png as its fallback, for a throwaway SCImage.
            var imageData = new SCImageDrawableData(new FileSync.SCFileInfo(FileSync.FILETYPE.FROMRESOURCES, file), -1, -1,SCViewData.ViewType.None, SCViewData.CLICKTYPE.None, null, new FileSync.SCFileInfo(FileSync.FILETYPE.FROMRESOURCES, "Error.png"));
            var img = new SCImage(SCViewData.ViewType.None, imageData);
            img.GetAssemblyFileStream(file);
            // If helper is null the result is null, and the method returns false.
            loadedFile = helper?.GetImage(img,width,height);
            if (loadedFile == null)
                return false;
            return true;
        }
    }
    public class SkiaImageFileReceiver : BaseFileReceiver
    {
        public SkiaImageFileReceiver() : base()
        {

        }
        protected IImageFileWatcher owner { get { return (IImageFileWatcher)watcher; } }

        public override bool FillFileContainer(System.IO.Stream file, FileSync.FILETYPE from)
        {
            // Any other FILETYPE is rejected without the stream being read.
            if (from == FileSync.FILETYPE.FROMFILE || from == FileSync.FILETYPE.FROMRESOURCES || from == FileSync.FILETYPE.FROMURL || from == FileSync.FILETYPE.JUSTSTREAM)
            {
                using (SKManagedStream manStream = new SKManagedStream(file))
                {
                    // Decode returns null for data it cannot decode. The method still returns true
                    // in that case; the owner's size is only updated when decoding succeeds and an
                    // owner is set.
                    loadedFile = SKBitmap.Decode(manStream);
                    if (loadedFile != null && owner != null)
                        owner.Size = new SCSize(((SKBitmap)loadedFile).Width, ((SKBitmap)loadedFile).Height);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        public override bool GetAssemblyFileStream(string file)
        {
            try
            {
                // Resource names get the prefix "SketchChim.SCDrawables.Images.", so for example
                // "Error.png" is looked up as "SketchChim.SCDrawables.Images.Error.png".
                using (System.IO.Stream stream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream("SketchChim.SCDrawables.Images." + file))
                {
                    if (System.IO.Path.GetExtension(file) == ".svg")
                    {
                        loadedFile = new SKSvg();
                        ((SKSvg)loadedFile).Load(stream);
                        // Size comes from the picture's cull rectangle. owner is used here without
                        // a null check, so a null watcher raises an exception that the catch turns
                        // into false.
                        owner.Size = new SCSize(((SKSvg)loadedFile).Picture.CullRect.Width, ((SKSvg)loadedFile).Picture.CullRect.Height);
                    }
                    else
                    {
                        // The result of FillFileContainer is ignored; after the stream is opened,
                        // the method returns true.
                        this.FillFileContainer(stream, FileSync.FILETYPE.FROMRESOURCES);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowError(ex);
                return false;
            }
        }
    }
    public class StringFileReceiver : BaseFileReceiver
    {
        public StringFileReceiver() : base()
        {
        }
        public override bool FillFileContainer(System.IO.Stream file, FileSync.FILETYPE from = FileSync.FILETYPE.FROMURL)
        {
            try
            {
                var sr = new System.IO.StreamReader(file);
                loadedFile  = sr.ReadToEnd();
            }
            catch (Exception ex)
            {
                ErrorLogger.ShowError(ex);
                return false;
            }
            // ReadToEnd returns an empty string for an empty stream, so empty input counts as
            // success.
            if (loadedFile == null)
                return false;
             return true;
        }

        public override bool GetAssemblyFileStream(string file)
        {
            return false;
        }
    }
}
