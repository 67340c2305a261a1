/*
 * Helpers for a PDF library that edit COS objects in place. They give an image a uniform-alpha
 * soft mask, do 8-bit alpha and linear-range arithmetic, and decode big-endian integers and
 * fixed-point numbers from a stream. They also map points and rectangles between page space and
 * the rotated, crop-box-relative view, finish deferred TrueType embedding in resource dictionaries
 * and merge resources. For text, they classify a string's script, choose a paint mode, shift an
 * anchor for alignment, wrap text and pick the lines that fit a box. The classes keep no state of
 * their own; the rectangle converters are built on the point converters, AlignAnchor passes its
 * offsets to OffsetAnchor, and FinishSubsetFonts marks the dictionary it is working on and
 * recurses into form XObjects.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class ImageOpacity
    {
        /// <summary>
        /// Sets the image's transparency to alpha, read on a 0..1 scale since it is multiplied by
        /// 255. With no /SMask it attaches a new grayscale mask; otherwise it rewrites the existing
        /// mask's nonzero samples and keeps zero samples as they are.
        /// </summary>
        internal static void SetUniformOpacity(Mivoza.Pdf.Core.Cos.PdfCosStream that, double alpha)
        {
            // EditMenu supplies 0 when a dimension is absent, and in that case the new mask built
            // below has no samples.
            int width = that.EditMenu("/Width", 0);
            int height = that.EditMenu("/Height", 0);

            Mivoza.Pdf.Core.Cos.PdfCosStream sMask = that[Mivoza.Pdf.Core.PdfNames.SMask] as Mivoza.Pdf.Core.Cos.PdfCosStream;

            if (sMask == null)
            {
                Mivoza.Pdf.Core.PdfBlockStream stream = new Mivoza.Pdf.Core.PdfBlockStream();

                // One byte per pixel, rounded: alpha 0.5 gives (byte)(127.5 + 0.5) = 128, and
                // alpha 1 gives 255.
                for (int i = 0; i < width * height; i++)
                {
                    stream.WriteByte((byte)(255 * alpha + 0.5));
                }

                sMask = new Mivoza.Pdf.Core.Cos.PdfCosStream();
                sMask[Mivoza.Pdf.Core.PdfNames.Width] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(width);
                sMask[Mivoza.Pdf.Core.PdfNames.Height] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(height);
                sMask[Mivoza.Pdf.Core.PdfNames.BitsPerComponent] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(8);
                sMask[Mivoza.Pdf.Core.PdfNames.Filter] = Mivoza.Pdf.Core.PdfNames.FlateDecode;
                sMask[Mivoza.Pdf.Core.PdfNames.Subtype] = Mivoza.Pdf.Core.PdfNames.Image;
                sMask[Mivoza.Pdf.Core.PdfNames.ColorSpace] = Mivoza.Pdf.Core.PdfNames.DeviceGray;
                // Encoding comes before /Length is written because the recorded length is that of
                // the Flate output, not of the width*height raw samples.
                sMask.InternalStream = StreamFilters.FlateEncode(stream);
                sMask[Mivoza.Pdf.Core.PdfNames.Length] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(sMask.Stream.Length);
                that[Mivoza.Pdf.Core.PdfNames.SMask] = sMask;
            }
            else
            {
                // The decoded samples are used so that the test against 0 sees pixel values rather
                // than compressed bytes.
                Mivoza.Pdf.Core.PdfStream stream = sMask.DecodedStream;
                byte a = (byte)(255 * alpha + 0.5);

                // Each sample is visited once: nonzero samples are given the value a through
                // WriteByte, and zero samples are stepped over with ReadByte, so pixels the old
                // mask made fully transparent keep 0.
                for (int i = 0; i < stream.Length; i++)
                {
                    if (stream.Peek() != 0)
                    {
                        stream.WriteByte(a);
                    }
                    else
                    {
                        stream.ReadByte();
                    }
                }

                // The mask is stored Flate-encoded whatever its previous filter was, so
                // /DecodeParms is cleared; parameters written for the old filter would otherwise
                // be applied to the new data.
                sMask.InternalStream = StreamFilters.FlateEncode(stream);
                sMask[Mivoza.Pdf.Core.PdfNames.Filter] = Mivoza.Pdf.Core.PdfNames.FlateDecode;
                sMask[Mivoza.Pdf.Core.PdfNames.DecodeParms] = null;
                sMask[Mivoza.Pdf.Core.PdfNames.Length] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(sMask.Stream.Length);
            }
        }

        public ImageOpacity() { }
    }

    internal class PdfMath
    {
        /// <summary>
        /// Multiplies two 0..255 values and divides by 255 with rounding, using shifts instead of a
        /// division. For 255 and 255, d = 65153 and (65153 + 254) &gt;&gt; 8 = 255; for 128 and 128
        /// the result is 64.
        /// </summary>
        internal static int MultiplyNormalized(int alpha, int beta)
        {
            int d = alpha * beta + 128;
            return (d + (d >> 8)) >> 8;
        }

        /// <summary>
        /// Maps x linearly from the range x1..y1 onto y2..y, so x = 5 over 0..10 onto 100..200
        /// gives 150. An empty source range (x1 == y1) returns y2 instead of dividing by zero, and
        /// an empty target range also returns y2.
        /// </summary>
        internal static double Interpolate(double x, double x1, double y1, double y2, double y)
        {
            if (x1 == y1)
            {
                return y2;
            }

            if (y2 == y)
            {
                return y2;
            }

            return y2 + (x - x1) * (y - y2) / (y1 - x1);
        }
    }
}

namespace Mivoza.Pdf.Services
{
    /// <summary>
    /// Static big-endian readers for binary data. Each caller passes a scratch buffer of at least
    /// four bytes, which the readers overwrite. The attribute hides the class from editor
    /// completion while it stays public.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PdfNumberReader
    {
        public static int ReadByte(System.IO.Stream stream)
        {
            return stream.ReadByte();
        }

        /// <summary>
        /// Reads a 2.14 fixed-point value: the top two bits are a signed integer part and the low
        /// 14 bits a fraction over 16384. For 0x7000 the integer part is 1 and the fraction 0x3000
        /// / 16384 = 0.75, giving 1.75. For 0xC000 the bits 11 are sign-extended by OR with 0xFFFE
        /// to 0xFFFF, which is -1 as a short, giving -1.0.
        /// </summary>
        public static double ReadF2Dot14(System.IO.Stream stream, byte[] buffer)
        {
            ushort n = PdfNumberReader.ReadUShort(stream, buffer);

            ushort x = (ushort)(n >> 14);
            if ((x & 2) == 2)
            {
                x |= 0xFFfe;
            }

            short y = (short)x;
            return y + (n & 0x3fff) / 16384f;
        }

        public static uint ReadUInt(System.IO.Stream stream, byte[] buffer)
        {
            return (uint)PdfNumberReader.ReadInt(stream, buffer);
        }

        /// <summary>
        /// Combines the first four buffer bytes with the most significant byte first, so 00 00 01
        /// 02 gives 258.
        /// </summary>
        public static int ReadInt(System.IO.Stream stream, byte[] buffer)
        {
            int n = stream.Read(buffer, 0, 4);
            int i = (buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3];
            return i;
        }

        /// <summary>
        /// Three bytes with the most significant first: 01 02 03 gives 66051.
        /// </summary>
        public static uint ReadUInt24(System.IO.Stream stream, byte[] buffer)
        {
            int n = stream.Read(buffer, 0, 3);
            uint i = ((uint)buffer[0] << 0x10) + ((uint)buffer[1] << 8) + buffer[2];
            return i;
        }

        /// <summary>
        /// 16.16 fixed point: the 32-bit value is divided by 65536, so 0x00018000 reads as 1.5.
        /// </summary>
        public static double ReadFixed(System.IO.Stream stream, byte[] buffer)
        {
            return (float)ReadUInt(stream, buffer) / (1 << 16);
        }

        public static ushort ReadUShort(System.IO.Stream stream, byte[] buffer)
        {
            int n = stream.Read(buffer, 0, 2);
            ushort v = (ushort)((buffer[0] << 8) + buffer[1]);
            return v;
        }

        /// <summary>
        /// Reuses the unsigned read and reinterprets its bits, so FF FE gives -2.
        /// </summary>
        public static short ReadShort(System.IO.Stream stream, byte[] buffer)
        {
            return (short)ReadUShort(stream, buffer);
        }
    }
}

namespace Mivoza.Pdf.NetStandard
{
    internal class PdfPageHelper
    {
        /// <summary>
        /// Uses the crop box, or the media box when no crop box is set, together with the page
        /// rotation. The point is copied first because the six-argument overload overwrites the
        /// point it is given, so the caller's point stays unchanged.
        /// </summary>
        internal static Mivoza.Pdf.Graphics.PdfPoint ConvertStandardPointToVisual(Mivoza.Pdf.Graphics.PdfPoint node, PdfPage rawCommand)
        {
            Mivoza.Pdf.Graphics.PdfStandardRectangle cropBox = rawCommand.CropBox;

            if (cropBox == null)
            {
                cropBox = rawCommand.MediaBox;
            }

            Mivoza.Pdf.Graphics.PdfPoint np = new Mivoza.Pdf.Graphics.PdfPoint(node.firstWindow, node.variableMap);
            ConvertStandardPointToVisual(np, cropBox.LLX, cropBox.LLY, cropBox.URX, cropBox.URY, rawCommand.Rotation);

            return np;
        }

        /// <summary>
        /// Rewrites node in place into coordinates relative to the box (item, that)-(y,
        /// stackCommand), with the origin at the visual top-left for the given rotation. With
        /// rotation 0 and box 0,0,612,792, (100, 700) becomes (100, 92): x minus the left edge, and
        /// the top edge minus y. Rotations 90 and -270 are handled alike, as are 180 and -180, and
        /// 270 and -90.
        /// </summary>
        internal static void ConvertStandardPointToVisual(Mivoza.Pdf.Graphics.PdfPoint node, double item, double that, double y, double stackCommand, int strings)
        {
            double nx = 0, ny = 0;

            switch (strings)
            {
                case 0:
                    nx = node.firstWindow - item;
                    ny = stackCommand - node.variableMap;
                    break;
                case -270:
                case 90:
                    nx = node.variableMap - that;
                    ny = node.firstWindow - item;
                    break;
                case -180:
                case 180:
                    nx = y - node.firstWindow;
                    ny = node.variableMap - that;
                    break;
                case -90:
                case 270:
                    nx = stackCommand - node.variableMap;
                    ny = y - node.firstWindow;
                    break;
                // Any other rotation leaves nx and ny at 0, so the point becomes (0, 0).
                default:
                    break;
            }

            node.firstWindow = nx;
            node.variableMap = ny;
        }

        /// <summary>
        /// Inverse of ConvertStandardPointToVisual: maps a visual point back to page space for the same box and
        /// rotation.
        /// </summary>
        internal static Mivoza.Pdf.Graphics.PdfPoint ConvertVisualPointToStandard(Mivoza.Pdf.Graphics.PdfPoint node, PdfPage rawCommand)
        {
            Mivoza.Pdf.Graphics.PdfStandardRectangle cropBox = rawCommand.CropBox;

            if (cropBox == null)
            {
                cropBox = rawCommand.MediaBox;
            }

            double alpha = cropBox.LLX;
            double beta = cropBox.LLY;
            double o = cropBox.URX;
            double d = cropBox.URY;

            int number = rawCommand.Rotation;
            return ConvertVisualPointToStandard(node, alpha, beta, o, d, number);
        }

        /// <summary>
        /// With rotation 0 and box 0,0,612,792, a point whose X is 100 and Y is 92 yields (100,
        /// 700): the left edge plus X, and the top edge minus Y. Rotations outside the listed
        /// values return (0, 0).
        /// </summary>
        internal static Mivoza.Pdf.Graphics.PdfPoint ConvertVisualPointToStandard(Mivoza.Pdf.Graphics.PdfPoint node, double item, double that, double y, double stackCommand, int strings)
        {
            double nx = 0, ny = 0;

            switch (strings)
            {
                case 0:
                    nx = item + node.X;
                    ny = stackCommand - node.Y;
                    break;
                case -270:
                case 90:
                    nx = item + node.Y;
                    ny = that + node.X;
                    break;
                case -180:
                case 180:
                    nx = y - node.X;
                    ny = that + node.Y;
                    break;
                case -90:
                case 270:
                    nx = y - node.Y;
                    ny = stackCommand - node.X;
                    break;
                default:
                    break;
            }

            return new Mivoza.Pdf.Graphics.PdfPoint(nx, ny);
        }

        /// <summary>
        /// Each corner is converted on its own, and rotation can swap which corner ends up at the
        /// top-left, so the minimum coordinates give left and top and the absolute differences give
        /// the size. With rotation 0 and box 0,0,612,792, LL (100,100) and UR (200,300) become
        /// (100,692) and (200,492), so top is 492 and height is 200.
        /// </summary>
        internal static Mivoza.Pdf.Graphics.PdfVisualRectangle ConvertStandardRectangleToVisual(Mivoza.Pdf.Graphics.PdfStandardRectangle index, PdfPage rawCommand)
        {
            Mivoza.Pdf.Graphics.PdfPoint LL = ConvertStandardPointToVisual(index.LL, rawCommand);
            Mivoza.Pdf.Graphics.PdfPoint UR = ConvertStandardPointToVisual(index.UR, rawCommand);

            double left = System.Math.Min(LL.X, UR.X);
            double top = System.Math.Min(LL.Y, UR.Y);

            double width = System.Math.Abs(UR.X - LL.X);
            double height = System.Math.Abs(UR.Y - LL.Y);

            return new Mivoza.Pdf.Graphics.PdfVisualRectangle(left, top, width, height);
        }

        /// <summary>
        /// Maps the visual top-left (Left, Top) and bottom-right (Left+Width, Top+Height) corners
        /// and passes them to the constructor in that order, without the min/abs step used in the
        /// opposite direction.
        /// </summary>
        internal static Mivoza.Pdf.Graphics.PdfStandardRectangle ConvertVisualRectangleToStandard(Mivoza.Pdf.Graphics.PdfVisualRectangle index, PdfPage rawCommand)
        {
            Mivoza.Pdf.Graphics.PdfPoint LL = ConvertVisualPointToStandard(new Mivoza.Pdf.Graphics.PdfPoint(index.Left, index.Top), rawCommand);
            Mivoza.Pdf.Graphics.PdfPoint UR = ConvertVisualPointToStandard(new Mivoza.Pdf.Graphics.PdfPoint(index.Left + index.Width, index.Top + index.Height), rawCommand);

            return new Mivoza.Pdf.Graphics.PdfStandardRectangle(LL.X, LL.Y, UR.X, UR.Y);
        }

        /// <summary>
        /// Completes deferred TrueType embedding for one resource dictionary: each font entry
        /// holding a /XFPDF:P value gets its font file, an optional CID set and, for Identity-H, a
        /// ToUnicode map. A temporary /SubsetInProgress entry makes a nested call on the same
        /// dictionary return at once, which ends recursion through form XObjects that lead back to
        /// it.
        /// </summary>
        internal static void FinishSubsetFonts(Mivoza.Pdf.Core.Cos.PdfCosDictionary array)
        {
            if (array["/SubsetInProgress"] != null)
            {
                return;
            }

            array["/SubsetInProgress"] = new Mivoza.Pdf.Core.Cos.PdfCosBoolean(true);

            Mivoza.Pdf.Core.Cos.PdfCosDictionary result = array[Mivoza.Pdf.Core.PdfNames.Font] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;

            if (result != null)
            {
                // Keys come back as strings, and GetMatchingName turns each one into the name
                // object used for the lookup.
                foreach (string key1 in result.Keys)
                {
                    Mivoza.Pdf.Core.Cos.PdfCosName key = Mivoza.Pdf.Core.PdfNames.GetMatchingName(key1);
                    Mivoza.Pdf.Core.Cos.PdfCosDictionary ab = result[key] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;
                    
                    if (ab != null)
                    {
                        PdfCosValueHolder item = ab["/XFPDF:P"] as PdfCosValueHolder;
                        if (item != null)
                        {
                            TrueTypeFontData b = item.Value as TrueTypeFontData;
                            if (ab.CleanPath("/Encoding", "") == "/Identity-H")
                            {
                                ab["/ToUnicode"] = b.CreateToUnicode();
                            }

                            Mivoza.Pdf.Core.PdfBlockStream stream = b.CreateFontFile();
                            bool flag = b.Subset;
                            Mivoza.Pdf.Core.PdfBlockStream stream2 = b.CidSet;
                            string b2 = ab.CleanPath("/BaseFont", "");

                            // When the font is not subset, the subset tag is stripped from
                            // /BaseFont. Substring(8) drops the first eight characters, so
                            // /ABCDEF+Arial becomes /Arial.
                            if (!flag)
                            {
                                if (b2.IndexOf("+") != -1)
                                {
                                    b2 = "/" + b2.Substring(8);
                                    ab[Mivoza.Pdf.Core.PdfNames.BaseFont] = new Mivoza.Pdf.Core.Cos.PdfCosName(b2);
                                }
                            }

                            // A font with /FontDescriptor uses it directly; otherwise the
                            // descriptor of the first /DescendantFonts entry is used.
                            Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary = ab[Mivoza.Pdf.Core.PdfNames.FontDescriptor] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;
                            if (dictionary == null)
                            {
                                Mivoza.Pdf.Core.Cos.PdfCosArray array2 = ab[Mivoza.Pdf.Core.PdfNames.DescendantFonts] as Mivoza.Pdf.Core.Cos.PdfCosArray;
                                if (array2 != null)
                                {
                                    ab = array2[0] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;
                                    if (ab != null)
                                    {
                                        dictionary = ab[Mivoza.Pdf.Core.PdfNames.FontDescriptor] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;
                                    }
                                }
                            }

                            if (dictionary != null)
                            {
                                // The descriptor's /FontName gets the same base name chosen above,
                                // with or without its tag.
                                dictionary[Mivoza.Pdf.Core.PdfNames.FontName] = new Mivoza.Pdf.Core.Cos.PdfCosName(b2);
                                Mivoza.Pdf.Core.Cos.PdfCosStream cosObject = new Mivoza.Pdf.Core.Cos.PdfCosStream();
                                cosObject.InternalStream = StreamFilters.FlateEncode(stream);
                                cosObject[Mivoza.Pdf.Core.PdfNames.Filter] = Mivoza.Pdf.Core.PdfNames.FlateDecode;
                                // /Length1 records the uncompressed font program length, which is
                                // taken before Flate encoding.
                                cosObject[Mivoza.Pdf.Core.PdfNames.Length1] = new Mivoza.Pdf.Core.Cos.PdfCosNumber(stream.Length);
                                dictionary[Mivoza.Pdf.Core.PdfNames.FontFile2] = cosObject;

                                if (stream2 != null)
                                {
                                    Mivoza.Pdf.Core.Cos.PdfCosStream stream4 = new Mivoza.Pdf.Core.Cos.PdfCosStream();
                                    stream4.InternalStream = StreamFilters.FlateEncode(stream2);
                                    stream4[Mivoza.Pdf.Core.PdfNames.Filter] = Mivoza.Pdf.Core.PdfNames.FlateDecode;
                                    dictionary[Mivoza.Pdf.Core.PdfNames.CIDSet] = stream4;
                                }
                            }

                            // Clearing the holder key keeps a later call from embedding this font
                            // again.
                            ab["/XFPDF:P"] = null;
                        }
                    }
                }
            }

            // Form XObjects carry their own resource dictionaries, and each one found here is
            // processed by a recursive call.
            Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary2 = array[Mivoza.Pdf.Core.PdfNames.XObject] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;
            if (dictionary2 != null)
            {
                string[] keys = dictionary2.Keys;
                Mivoza.Pdf.Core.Cos.PdfCosName key3 = null;

                for (int x = 0; x < keys.Length; x++)
                {
                    key3 = Mivoza.Pdf.Core.PdfNames.GetMatchingName(keys[x]);
                    Mivoza.Pdf.Core.Cos.PdfCosDictionary container = dictionary2[key3] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;
                    
                    if (container != null)
                    {
                        if (container.CleanPath("/Subtype", "") == "/Form")
                        {
                            Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary5 = container[Mivoza.Pdf.Core.PdfNames.Resources] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;

                            if (dictionary5 != null)
                            {
                                FinishSubsetFonts(dictionary5);
                            }
                        }
                    }
                }
            }

            // The marker key is passed to ExtractDatabase, and IsDirty is reset only after all the
            // edits above.
            array.ExtractDatabase("/SubsetInProgress");
            array.IsDirty = false;
        }

        /// <summary>
        /// Builds a new resource dictionary by copying seven categories from left and then from
        /// right, so an entry name present in both ends up with right's value. Categories outside
        /// this list are not carried over, and /ProcSet is always written with the same four names.
        /// </summary>
        internal static Mivoza.Pdf.Core.Cos.PdfCosDictionary MergeResources(Mivoza.Pdf.Core.Cos.PdfCosDictionary left, Mivoza.Pdf.Core.Cos.PdfCosDictionary right)
        {
            Mivoza.Pdf.Core.Cos.PdfCosDictionary dictionary = new Mivoza.Pdf.Core.Cos.PdfCosDictionary();
            
            MergeResourceCategory("/Font", dictionary, left);
            MergeResourceCategory("/XObject", dictionary, left);
            MergeResourceCategory("/ExtGState", dictionary, left);
            MergeResourceCategory("/Shading", dictionary, left);
            MergeResourceCategory("/Pattern", dictionary, left);
            MergeResourceCategory("/Properties", dictionary, left);
            MergeResourceCategory("/ColorSpace", dictionary, left);

            MergeResourceCategory("/Font", dictionary, right);
            MergeResourceCategory("/XObject", dictionary, right);
            MergeResourceCategory("/ExtGState", dictionary, right);
            MergeResourceCategory("/Shading", dictionary, right);
            MergeResourceCategory("/Pattern", dictionary, right);
            MergeResourceCategory("/Properties", dictionary, right);
            MergeResourceCategory("/ColorSpace", dictionary, right);

            Mivoza.Pdf.Core.Cos.PdfCosArray array = new Mivoza.Pdf.Core.Cos.PdfCosArray();
            array.Add(new Mivoza.Pdf.Core.Cos.PdfCosName("/Pdf"));
            array.Add(new Mivoza.Pdf.Core.Cos.PdfCosName("/Text"));
            array.Add(new Mivoza.Pdf.Core.Cos.PdfCosName("/ImageB"));
            array.Add(new Mivoza.Pdf.Core.Cos.PdfCosName("/ImageC"));
            dictionary["/ProcSet"] = array;

            return dictionary;
        }

        /// <summary>
        /// Copies one category's entries from hndl into result, creating the category dictionary in
        /// result on first use. The copy is shallow: the same value objects end up in both
        /// dictionaries. If hndl's entry exists but is not a dictionary, an empty category
        /// dictionary is still created.
        /// </summary>
        static void MergeResourceCategory(string item, Mivoza.Pdf.Core.Cos.PdfCosDictionary result, Mivoza.Pdf.Core.Cos.PdfCosDictionary hndl)
        {
            if (hndl == null || hndl[item] == null) 
            {
                return;
            }

            Mivoza.Pdf.Core.Cos.PdfCosName name = Mivoza.Pdf.Core.PdfNames.GetMatchingName(item);

            Mivoza.Pdf.Core.Cos.PdfCosDictionary databaseConsent = result[name] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;
            if (databaseConsent == null)
            {
                databaseConsent = new Mivoza.Pdf.Core.Cos.PdfCosDictionary();
                result[item] = databaseConsent;
            }

            hndl = hndl[name] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;

            if (hndl != null)
            {
                foreach (string key1 in hndl.Keys)
                {
                    databaseConsent[key1] = hndl[key1]; 
                }
            }
        }

        /// <summary>
        /// Looks listControl up on menu and then along the /Parent chain. The walk ends when a
        /// value is found, when there is no further parent, or when a parent names itself as its
        /// own parent. Null is returned when nothing is found.
        /// </summary>
        internal static Mivoza.Pdf.Core.Cos.PdfCosObject GetInheritedAttribute(Mivoza.Pdf.Core.Cos.PdfCosDictionary menu, Mivoza.Pdf.Core.Cos.PdfCosName listControl)
        {
            Mivoza.Pdf.Core.Cos.PdfCosObject result = menu[listControl];
            
            if (result == null)
            {
                Mivoza.Pdf.Core.Cos.PdfCosDictionary item = menu[Mivoza.Pdf.Core.PdfNames.Parent] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;

                while (item != null)
                {
                    result = item[listControl];

                    if (result != null)
                    {
                        break;
                    }

                    Mivoza.Pdf.Core.Cos.PdfCosDictionary newItem = item[Mivoza.Pdf.Core.PdfNames.Parent] as Mivoza.Pdf.Core.Cos.PdfCosDictionary;

                    if (newItem == item)
                    {
                        result = null;
                        break;
                    }

                    item = newItem;
                }
            }

            return result;
        }
    }

    internal class TextLayoutHelper
    {
        /// <summary>
        /// Returns 0 when every char is at most 0xFF and 1 when some char is above 0xFF. It returns
        /// 2 on the first Hangul char (Jamo, compatibility Jamo or syllables), 3 for CJK ideographs
        /// in 0x3400..0x9FFF and 4 on the first kana char. Hangul and kana end the scan at once,
        /// while 3 can still be replaced by a later Hangul or kana char. The first test fires only
        /// while the value is 0, so "漢か" gives 3 and then 4.
        /// </summary>
        internal static int ClassifyScript(string index)
        {
            int isOverflowed = 0;

            for (int x = 0; x < index.Length; x++)
            {
                if (index[x] > 0xff && isOverflowed == 0)
                {
                    isOverflowed = 1;
                }

                if (index[x] >= 0x1100 && index[x] <= 0x11FF ||
                    index[x] >= 0x3130 && index[x] <= 0x318F ||
                    index[x] >= 0xAC00 && index[x] <= 0xD7A3)
                {
                    isOverflowed = 2;
                    break;
                }

                if (index[x] >= 0x3400 && index[x] <= 0x9fff)
                {
                    isOverflowed = 3;
                }

                if (index[x] >= 0x3040 && index[x] <= 0x30ff)
                {
                    isOverflowed = 4;
                    break;
                }
            }

            return isOverflowed;
        }

        /// <summary>
        /// Returns 2 when both the pen and the brush have a color, 1 for a pen color only, 0 for a
        /// brush color only and 3 when neither has one. The numbers line up with the PDF text
        /// rendering modes fill-and-stroke, stroke, fill and invisible.
        /// </summary>
        internal static int GetPaintMode(Mivoza.Pdf.Graphics.PdfPen book, Mivoza.Pdf.Graphics.PdfBrush availableData)
        {
            int count2 = 3;

            if (book != null)
            {
                if (book.Color != null)
                {
                    if (availableData != null)
                    {
                        if (availableData.Color != null)
                        {
                            return 2;
                        }
                    }
                }
            }

            if (book != null && book.Color != null)
            {
                count2 = 1;
            }
            else if (availableData != null)
            {
                if (availableData.Color != null)
                {
                    count2 = 0;
                }
            }

            return count2;
        }

        internal static void AlignAnchor(string key, Mivoza.Pdf.Graphics.PdfFont a, Mivoza.Pdf.Graphics.PdfStringHorizontalAlign number, Mivoza.Pdf.Graphics.PdfStringVerticalAlign stringKey, ref double _left, ref double _top, double count)
        {
            AlignAnchor(a.GetTextWidth(key), a, number, stringKey, ref _left, ref _top, count);
        }

        /// <summary>
        /// Computes the offset from the anchor to the text origin. Vertically it is the full ascent
        /// for Top, half of it for Middle and 0 for Bottom; horizontally it is 0, half of width or
        /// all of width for Left, Center and Right. With width 100, ascent 8, Center and Top, an
        /// anchor at (200, 300) is shifted to (150, 308) before the rotation by count.
        /// </summary>
        internal static void AlignAnchor(double width, Mivoza.Pdf.Graphics.PdfFont a, Mivoza.Pdf.Graphics.PdfStringHorizontalAlign number, Mivoza.Pdf.Graphics.PdfStringVerticalAlign stringKey, ref double _left, ref double _top, double count)
        {
            double d = 0.0;
            double v = 0.0;

            if (stringKey == Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top)
            {
                v = a.ScaledAscent;
            }

            if (stringKey == Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Middle)
            {
                v = a.ScaledAscent / 2;
            }

            if (stringKey == Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Bottom)
            {
                v = 0.0;
            }

            if (number == Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Left)
            {
                d = 0;
            }

            if (number == Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Center)
            {
                d = width / 2;
            }

            if (number == Mivoza.Pdf.Graphics.PdfStringHorizontalAlign.Right)
            {
                d = width;
            }

            OffsetAnchor(ref _left, ref _top, d, v, count);
        }

        /// <summary>
        /// Computes the shifted point and passes it with the original point and count to
        /// ContentStreamWriter.RotatePoint, which writes the results back into left and top.
        /// </summary>
        internal static void OffsetAnchor(ref double left, ref double top, double titleLink, double pic, double count)
        {
            double lix = left - titleLink;
            double liy = top + pic;
            ContentStreamWriter.RotatePoint(left, top, lix, liy, count, out left, out top);
        }

        /// <summary>
        /// Wraps text greedily. Tabs become four spaces, then GetFittedTextLength gives the length
        /// of the prefix that fits, and that prefix is cut off until the rest fits on one line. The
        /// extra 0.01 gives a small tolerance so text measuring exactly the box width still fits. A
        /// negative length is used by its absolute value.
        /// </summary>
        internal static System.Collections.Generic.List<string> SplitIntoLines(string original, Mivoza.Pdf.Graphics.PdfFont a, Mivoza.Pdf.Graphics.PdfStringLayoutOptions b)
        {
            System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
            int length = 0;

            System.Text.StringBuilder builder = new System.Text.StringBuilder(original);
            builder.Replace("\t", "    ");

            string s = builder.ToString();

            double width = b.Width;
            double width1 = width + 0.01f;

            while (true)
            {
                length = a.GetFittedTextLength(s, width1, b);

                // A length of 0 ends the loop, so text from the first char that cannot be placed
                // onward is not returned.
                if (length == 0)
                {
                    break;
                }

                if (length < 0)
                {
                    length = -length;
                }

                string item = s.Substring(0, length);

                lines.Add(item);

                if (length == s.Length)
                {
                    break;
                }

                s = s.Substring(length);  
            }

            return lines;
        }

        /// <summary>
        /// Picks the lines that fit the layout height for the chosen vertical alignment and returns
        /// in p the baseline of the first kept line, measured down from the top of the box. p stays
        /// NaN if the alignment is none of the three. A height of 0 or less means no limit, so
        /// every line is kept.
        /// </summary>
        internal static System.Collections.Generic.List<string> SelectLinesForHeight(System.Collections.Generic.List<string> id, Mivoza.Pdf.Graphics.PdfStringAppearanceOptions _appearance, Mivoza.Pdf.Graphics.PdfStringLayoutOptions _layout, out double p)
        {
            p = double.NaN;

            double d = _appearance.Font.LineHeight;
            bool flag = _layout.Height <= 0;

            System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();

            if (_layout.VerticalAlign == Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Top)
            {
                p = _appearance.Font.ScaledAscent;
                double v = 0;

                for (int x = 0; x < id.Count; x++)
                {
                    if (flag)
                    {
                        result.Add(id[x]);
                        continue;
                    }

                    if (v + d > _layout.Height)
                    {
                        x = id.Count;
                        continue;
                    }

                    result.Add(id[x]);

                    v = v + d;

                    if (x > 0)
                    {
                        d = _appearance.Font.LineHeight + _layout.LineSpacingAdjustment;
                    }
                }
            }

            if (_layout.VerticalAlign == Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Middle)
            {
                // Middle alignment: z is the block height, the ascent for the first line plus one
                // step per further line, and h is the top margin that centers it. With Height 100,
                // ascent 10, LineHeight 12, no adjustment and 3 lines, z = 34 and h = 33, so p =
                // 43 and all three lines are kept. In a box shorter than the block, h is negative
                // and leading lines are skipped while h + d does not exceed the ascent; trailing
                // lines are dropped once h + v exceeds Height.
                double z = _appearance.Font.ScaledAscent + (id.Count - 1) * (d + _layout.LineSpacingAdjustment);
                double h = (_layout.Height - z) / 2;
                double v = d;

                for (int x = 0; x < id.Count; x++)
                {
                    v = x == 0 ? _appearance.Font.ScaledAscent : d;

                    if (flag)
                    {
                        if (double.IsNaN(p))
                        {
                            p = h + _appearance.Font.ScaledAscent;
                        }

                        result.Add(id[x]);
                        continue;
                    }

                    if (h + d > _appearance.Font.ScaledAscent)
                    {
                        if (double.IsNaN(p))
                        {
                            p = h + _appearance.Font.ScaledAscent;
                        }

                        if (h + v > _layout.Height)
                        {
                            x = id.Count;
                            continue;
                        }

                        result.Add(id[x]);
                    }

                    h = h + v;

                    if (x > 0)
                    {
                        d = _appearance.Font.LineHeight + _layout.LineSpacingAdjustment;
                    }
                }
            }

            if (_layout.VerticalAlign == Mivoza.Pdf.Graphics.PdfStringVerticalAlign.Bottom)
            {
                // Bottom alignment places lines from the last one upward, starting at the bottom
                // edge. Each line is kept while its baseline minus the ascent is still above 0;
                // the first line that fails sets p to v + d and ends the scan. When the first line
                // is kept, p is its baseline; in the unlimited case d stays at LineHeight.
                double v = _layout.Height;
                
                for (int x = id.Count - 1; x >= 0; x--)
                {
                    if (flag)
                    {
                        if (x == 0)
                        {
                            p = v;
                        }

                        result.Insert(0, id[x]);
                        v = v - d;
                    }
                    else 
                    {
                        if (v - _appearance.Font.ScaledAscent > 0)
                        {
                            result.Insert(0, id[x]);
                            v = v - d;

                            if (x == 0)
                            {
                                p = v + d;
                            }
                        }
                        else
                        {
                            p = v + d;
                            x = -1;
                            continue;
                        }

                        if (x > 0)
                        {
                            d = _appearance.Font.LineHeight + _layout.LineSpacingAdjustment;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counts occurrences of largeTable in filter; a null string gives 0.
        /// </summary>
        internal static int CountChar(string filter, char largeTable)
        {
            int bGamma = 0;

            if (filter != null)
            {
                for (int x = 0; x < filter.Length; x++)
                {
                    if (filter[x] == largeTable)
                    {
                        bGamma++;
                    }
                }
            }

            return bGamma;
        }
    }
}
