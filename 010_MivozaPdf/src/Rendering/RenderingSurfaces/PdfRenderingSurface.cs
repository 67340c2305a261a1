/*
 * Holds the state shared by every rendering surface and the coordinate arithmetic around it. The
 * pixel buffer is pixelWidth × pixelHeight and sits at Bounds in page space, together with a
 * surface type, a channel count, a color space and the group flags isolated, knockout and alpha.
 * Subclasses own the actual array and supply Initialize, pixel and span access, cloning and output
 * streams; most base virtuals either do nothing or throw NotSupportedException. Pixel and span
 * access take coordinates relative to the buffer, while CreateCompatibleSurface and GrowToInclude
 * work in Bounds coordinates and convert by subtracting Bounds.X1/Y1. GrowToInclude swaps the
 * buffer through SetBitmap and then updates Bounds and the pixel size together.
 */
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Render.NetStandard;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
    public abstract class PdfRenderingSurface
    {
        protected PdfRenderingSurfaceType type;
        /// <summary>
        /// Buffer dimensions in pixels; pixelWidth is the row stride in each subclass's index math
        /// (y * pixelWidth + x).
        /// </summary>
        internal int pixelWidth;
        internal int pixelHeight;
        protected int channelCount;
        /// <summary>
        /// Placement in page space; subclasses create it as (x, y, x + width, y + height), and
        /// SetLocation and GrowToInclude keep its extent equal to pixelWidth × pixelHeight.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public BoundingBox Bounds;
        /// <summary>
        /// Set only by the RGBA byte surface in these files, to the same array as its bitmap field.
        /// </summary>
        protected object rawBitmap;
        protected PdfColorSpace colorSpace;
        protected bool hasAlphaChannel;
        private bool isIsolated;
        private bool isKnockout;
        private double alpha;

        protected PdfRenderingSurface()
        {
        }

        public PdfRenderingSurfaceType Type => type;

        /// <summary>
        /// Groups the surface types by how a pixel is stored: one packed int, four bytes, or three
        /// or one bytes. Every listed case overwrites the initial value, and any other type throws
        /// NotSupportedException.
        /// </summary>
        internal SurfaceStorageLayout StorageLayout
        {
            get
            {
                SurfaceStorageLayout resolver = SurfaceStorageLayout.ThreeOrOneBytePixels;
                switch (type)
                {
                    case PdfRenderingSurfaceType.ArgbInt:
                    case PdfRenderingSurfaceType.RgbaInt:
                    case PdfRenderingSurfaceType.BgraInt:
                        resolver = SurfaceStorageLayout.PackedIntPixels;
                        break;
                    case PdfRenderingSurfaceType.ArgbByte:
                    case PdfRenderingSurfaceType.RgbaByte:
                    case PdfRenderingSurfaceType.BgraByte:
                        resolver = SurfaceStorageLayout.FourBytePixels;
                        break;
                    case PdfRenderingSurfaceType.RgbByte:
                    case PdfRenderingSurfaceType.BgrByte:
                    case PdfRenderingSurfaceType.GrayscaleByte:
                    case PdfRenderingSurfaceType.BlackWhiteByte:
                        resolver = SurfaceStorageLayout.ThreeOrOneBytePixels;
                        break;
                    default:
                        throw new System.NotSupportedException();
                }

                return resolver;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int X => Bounds.X1;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Y => Bounds.Y1;

        public int Width => pixelWidth;

        public int Height => pixelHeight;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int ChannelCount
        {
            get => channelCount;
            internal set => channelCount = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual PdfColorSpace ColorSpace
        {
            get => colorSpace;
            set => colorSpace = value;
        }

        internal bool HasAlphaChannel => hasAlphaChannel;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsIsolated
        {
            get => isIsolated;
            set => isIsolated = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsKnockout
        {
            get => isKnockout;
            set => isKnockout = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Alpha
        {
            get => alpha;
            set => alpha = value;
        }

        /// <summary>
        /// Rebuilds the buffer at the origin through Initialize, which allocates a new zeroed
        /// array, so existing pixels are dropped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetSize(int width, int height)
        {
            Initialize(0, 0, width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetLocation(int x, int y)
        {
            // X2 and Y2 are moved first because they need the old X1/Y1 to keep the width and
            // height; e.g. Bounds (2,3)-(12,8) moved to (5,5) becomes (5,5)-(15,10).
            Bounds.X2 = x + (Bounds.X2 - Bounds.X1);
            Bounds.Y2 = y + (Bounds.Y2 - Bounds.Y1);

            Bounds.X1 = x;
            Bounds.Y1 = y;
        }

        /// <summary>
        /// Subclass hook that allocates the buffer and sets size, type and Bounds; the base version
        /// does nothing.
        /// </summary>
        internal virtual void Initialize(int x, int y, int width, int height)
        {
        }

        internal virtual void ShowActivator()
        {
        }

        /// <summary>
        /// Bounds, size, type and blend flags are copied, but the pixel array is the one
        /// CreateSurfaceSharingBitmap hands over, so both surfaces share memory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface ShallowClone()
        {
            PdfRenderingSurface result = CreateSurfaceSharingBitmap();

            // The surface from CreateSurfaceSharingBitmap is built at 0×0, so these copies are
            // what give the clone its real bounds and size.
            result.Bounds.X1 = Bounds.X1;
            result.Bounds.Y1 = Bounds.Y1;
            result.Bounds.X2 = Bounds.X2;
            result.Bounds.Y2 = Bounds.Y2;

            result.pixelWidth = pixelWidth;
            result.pixelHeight = pixelHeight;
            result.type = type;
            result.channelCount = channelCount;
            result.colorSpace = colorSpace;
            result.hasAlphaChannel = hasAlphaChannel;
            result.isIsolated = isIsolated;
            result.isKnockout = isKnockout;
            result.alpha = alpha;
            return result;
        }

        /// <summary>
        /// Subclasses return a 0×0 surface of their own type whose buffer field is replaced by this
        /// surface's array.
        /// </summary>
        internal virtual PdfRenderingSurface CreateSurfaceSharingBitmap()
        {
            throw new System.NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height)
        {
            return CreateCompatibleSurface(x, y, width, height, false);
        }

        /// <summary>
        /// The region is given in Bounds coordinates, not buffer coordinates; with copyData the
        /// subclasses copy it out row by row and it must lie inside Bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            throw new System.NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Clear(int color)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
        }

        /// <summary>
        /// Subclasses fill color from colorOffset and return their channelCount; the base writes
        /// nothing and returns -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            return -1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            throw new System.NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            throw new System.NotSupportedException();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetNthPixel(int pixelIndex, byte[] color, int colorOffset)
        {
            // The index is row-major over pixelWidth: with width 100, index 250 gives x 50, y 2. A
            // width of 0 makes the modulo throw DivideByZeroException.
            int x = pixelIndex % pixelWidth;
            int y = pixelIndex / pixelWidth;
            return GetPixel(x, y, color, colorOffset);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void GetNthPixels(int pixelIndex, int width, byte[] color, int colorOffset)
        {
            // Same row-major split; GetSpan then reads width pixels from that start.
            int x = pixelIndex % pixelWidth;
            int y = pixelIndex / pixelWidth;
            GetSpan(x, y, width, color, colorOffset);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetNthPixel(int pixelIndex, byte[] color, int colorOffset)
        {
            int x = pixelIndex % pixelWidth;
            int y = pixelIndex / pixelWidth;
            SetPixel(x, y, color, colorOffset);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetNthPixels(int pixelIndex, int width, byte[] color, int colorOffset)
        {
            int x = pixelIndex % pixelWidth;
            int y = pixelIndex / pixelWidth;
            SetSpan(x, y, width, color, colorOffset);
        }

        internal virtual void WriteBitmap(Stream stream)
        {
        }

        /// <summary>
        /// The base returns null; the RGB, RGBA byte and RGBA int surfaces return a reader over
        /// their buffer.
        /// </summary>
        internal virtual RgbaPixelStream GetRgbaStream() => null;

        internal virtual SurfacePixelStream GetEncoderStream() => null;

        /// <summary>
        /// Subclasses compare the size needed for width × height with the current array length, so
        /// a smaller size can reuse a larger buffer.
        /// </summary>
        internal virtual bool CanHold(int width, int height) => throw new System.NotSupportedException();

        internal virtual void SetBitmap(object newBitmap)
        {
        }

        /// <summary>
        /// Enlarges the buffer to cover both Bounds and area, keeping existing pixels at the same
        /// page position; e.g. Bounds (10,10)-(20,20) grown by (5,5)-(15,15) gives a 15×15 buffer
        /// with the old 10×10 block copied to offset (5,5). Nothing changes if the union equals
        /// Bounds.
        /// </summary>
        internal void GrowToInclude(BoundingBox area)
        {
            BoundingBox bounds = BoundingBox.Union(Bounds, area);
            if (!BoundingBox.AreEqual(bounds, Bounds))
            {
                // Byte surfaces size the new array at channelCount bytes per pixel; any surface
                // not implementing IByteBitmapSurface is handled as IIntBitmapSurface.
                if (this is IByteBitmapSurface bitmap)
                {
                    byte[] newBitmap = new byte[bounds.Width * bounds.Height * channelCount];
                    CopyBitmap(newBitmap, bounds, bitmap.Bitmap, Bounds, channelCount);
                    SetBitmap(newBitmap);
                }
                else
                {
                    IIntBitmapSurface bitmapInt = this as IIntBitmapSurface;
                    int[] newBitmap = new int[bounds.Width * bounds.Height];
                    CopyBitmap(newBitmap, bounds, bitmapInt.Bitmap, Bounds);
                    SetBitmap(newBitmap);
                }

                // Bounds and the size are replaced only after the copy, because the CopyBitmap
                // calls read the old Bounds to place the source.
                Bounds = bounds;

                pixelWidth = bounds.Width;
                pixelHeight = bounds.Height;
            }
        }

        /// <summary>
        /// Copies each source row to the offset of the source's top-left corner inside
        /// destinationBounds; destination rows have a stride of destinationBounds.Width, source
        /// rows are packed at sourceBounds.Width, and the source must lie inside the destination.
        /// </summary>
        private void CopyBitmap(byte[] destination, BoundingBox destinationBounds, byte[] source,
            BoundingBox sourceBounds, int bytesPerPixel)
        {
            int x = (sourceBounds.X1 - destinationBounds.X1);
            int y = (sourceBounds.Y1 - destinationBounds.Y1);
            int stride = destinationBounds.Width;
            int w = sourceBounds.Width * bytesPerPixel;
            for (int i = 0, h = sourceBounds.Height; i < h; i++)
            {
                System.Buffer.BlockCopy(source, i * w, destination, ((i + y) * stride + x) * bytesPerPixel, w);
            }
        }

        private void CopyBitmap(int[] destination, BoundingBox destinationBounds, int[] source,
            BoundingBox sourceBounds)
        {
            int x = (sourceBounds.X1 - destinationBounds.X1);
            int y = (sourceBounds.Y1 - destinationBounds.Y1);
            int stride = destinationBounds.Width;
            int w = sourceBounds.Width;
            for (int i = 0, h = sourceBounds.Height; i < h; i++)
            {
                // Buffer.BlockCopy counts bytes, so int offsets and lengths are multiplied by 4.
                System.Buffer.BlockCopy(source, i * w * 4, destination, ((i + y) * stride + x) * 4, w * 4);
            }
        }
    }
}
