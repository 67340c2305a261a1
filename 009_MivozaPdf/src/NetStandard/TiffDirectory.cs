/*
 * Converts one parsed TIFF image directory into a PDF image XObject, driven by tag entries kept in
 * a dictionary. ReadImageData, ReadColorMap, InsertStub and UncheckCommand use the shared reader
 * to load the strips, tiles, palette and the RegisterOptions and ShowActivator arrays.
 * CreateImageStream then stores photometric, compression and samples per pixel in fields, and
 * BuildImageStream emits the image dictionary, its data and an optional SMask. When deferData is
 * set, no pixel data is loaded: WriteImageData and WriteAlphaData are hooked as save-time
 * callbacks that reread the strips and stream zlib output through the save context's security
 * handler, using the fields CreateImageStream set. A non-null ShowActivator array makes the
 * uncompressed, Deflate and LZW paths split four-byte pixels into colour and alpha.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Mivoza.Pdf.Imaging.Tiff;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Filters;

namespace Mivoza.Pdf.NetStandard
{
	/// <summary />
	internal class TiffDirectory
	{
		/// <summary>
		/// When true, BuildImageStream loads no pixel data and instead returns a source stream
		/// whose save-time callbacks read the strips from the reader's base stream.
		/// </summary>
		private bool deferData;
		/// <summary>
		/// These three are set by CreateImageStream and read again by the deferred write callbacks,
		/// so CreateImageStream must run before the document is saved.
		/// </summary>
		private TiffCompression compression;
		private TiffPhotometric photometric;
		private int samplesPerPixel;
		/// <summary>
		/// Every read method seeks this reader's BaseStream to absolute offsets, so its position
		/// after any call carries no meaning for callers.
		/// </summary>
		private StreamDataReader reader;
		private Dictionary<TiffTag, TiffEntry> entries;
		/// <summary>
		/// Filled by ReadStripOffsetsAndCounts; null signals that the strip tables were absent, out
		/// of range or of unequal length.
		/// </summary>
		private uint[] stripOffsets;
		private uint[] stripByteCounts;
		/// <summary>
		/// Raw, still-compressed strip and tile bytes in table order, filled by ReadStrips and
		/// ReadTiles.
		/// </summary>
		private List<byte[]> strips;
		private List<byte[]> tiles;
		/// <summary>
		/// Palette as interleaved R,G,B bytes already scaled to 0..255, filled by ReadColorMap.
		/// </summary>
		private byte[] colorMap;
		/// <summary>
		/// Backs RegisterOptions, whose first element BuildImageStream uses as BitsPerComponent and
		/// whose length the LZW path uses as Colors.
		/// </summary>
		private uint[] containerInstance;
		/// <summary>
		/// Backs ShowActivator; when non-null, pixels are handled as four bytes with alpha last,
		/// and an SMask is produced.
		/// </summary>
		private uint[] managerDisposed;
		/// <summary />
		internal TiffDirectory(StreamDataReader reader, bool deferData)
		{
			this.reader = reader;
			this.deferData = deferData;
			entries = new Dictionary<TiffTag, TiffEntry>();
			strips = new List<byte[]>();
			tiles = new List<byte[]>();
		}

		/// <summary />
		internal Dictionary<TiffTag, TiffEntry> Entries
		{
			get { return entries; }
		}

        internal List<byte[]> Strips
		{
            get { return strips; }
		}

        internal List<byte[]> Tiles
		{
            get { return tiles; }
		}

        internal byte[] ColorMap
		{
            get { return colorMap; }
			set { colorMap = value; }
		}

        internal uint[] RegisterOptions
		{
            get { return containerInstance; }
            set { containerInstance = value; }
		}

        internal uint[] ShowActivator
		{
            get { return managerDisposed; }
            set { managerDisposed = value; }
		}

		/// <summary />
		internal int Width
		{
			// This accessor and the next three return -1 when the tag is absent, so an absent tag
			// differs from a stored zero.
			get
			{
				int result = -1;
				if(this.Entries.ContainsKey(TiffTag.ImageWidth))
				{
					result = (int)this.Entries[TiffTag.ImageWidth].Value;
				}
				return result;
			}
		}

		/// <summary />
		internal int Height
		{
			get
			{
				int result = -1;
				if(this.Entries.ContainsKey(TiffTag.ImageLength))
				{
					result = (int)this.Entries[TiffTag.ImageLength].Value;
				}
				return result;
			}
		}

		/// <summary />
		internal int BitsPerSample
		{
			get
			{
				int result = -1;
				if(this.Entries.ContainsKey(TiffTag.BitsPerSample))
				{
					result = (int)this.Entries[TiffTag.BitsPerSample].Value;
				}
				return result;
			}
		}

		/// <summary />
		internal int PlanarConfiguration
		{
			get
			{
				int result = -1;
				if(this.Entries.ContainsKey(TiffTag.PlanarConfiguration))
				{
					result = (int)this.Entries[TiffTag.PlanarConfiguration].Value;
				}
				return result;
			}
		}

		/// <summary />
		internal void ReadImageData()
		{
			// Tiles take precedence when both TileWidth and TileLength exist. Strips are read only
			// when both strip tables exist; otherwise nothing is loaded, and Strips and Tiles stay
			// empty.
			if(this.Entries.ContainsKey(TiffTag.TileWidth) && this.Entries.ContainsKey(TiffTag.TileLength))
			{
				this.ReadTiles();
				return;
			}

			if(this.Entries.ContainsKey(TiffTag.StripOffsets))
			{
				if(this.Entries.ContainsKey(TiffTag.StripByteCounts))
				{
					this.ReadStrips();
					return;
				}
			}
		}

		/// <summary />
		internal void ReadTiles()
		{
			// A TIFF entry with a single value stores it inline, so Value is the offset itself;
			// with more values, Value points at an array of Short or Long values read here.
			if(this.Entries.ContainsKey(TiffTag.TileOffsets))
			{
				if(this.Entries.ContainsKey(TiffTag.TileByteCounts))
				{
					TiffEntry pointers = this.Entries[TiffTag.TileOffsets];
					// Range check on the offset array before seeking; on failure the method
					// returns with no tiles added.
					if(pointers.Count > 1 && !this.FitsInStream(pointers.Value, pointers.Count))
					{
						return;
					}
					uint[] tileOffsets = new uint[pointers.Count];
					if(tileOffsets.Length == 1)
					{
						tileOffsets[0] = pointers.Value;
					}
					else
					{
						this.reader.BaseStream.Seek(pointers.Value, SeekOrigin.Begin);
						for(int index = 0; index < tileOffsets.Length; index++)
						{
							if(pointers.FieldType == TiffFieldKind.Long)
							{
								tileOffsets[index] = this.reader.ReadUInt32();
							}
							else
							{
								tileOffsets[index] = this.reader.ReadUInt16();
							}
						}
					}

					TiffEntry counts = this.Entries[TiffTag.TileByteCounts];
					if(counts.Count > 1 && !this.FitsInStream(counts.Value, counts.Count))
					{
						return;
					}
					uint[] tileByteCounts = new uint[counts.Count];
					if(tileByteCounts.Length == 1)
					{
						tileByteCounts[0] = counts.Value;
					}
					else
					{
						this.reader.BaseStream.Seek(counts.Value, SeekOrigin.Begin);
						for(int index = 0; index < tileByteCounts.Length; index++)
						{
							if(counts.FieldType == TiffFieldKind.Long)
							{
								tileByteCounts[index] = this.reader.ReadUInt32();
							}
							else
							{
								tileByteCounts[index] = this.reader.ReadUInt16();
							}
						}
					}

					// Tables of unequal length abort the method before any tile is read.
					if(tileByteCounts.Length != tileOffsets.Length)
					{
						return;
					}

					// Tiles are read in table order; the first out-of-range or short read stops
					// the loop, and tiles already added stay in the list.
					for(int index = 0; index < tileOffsets.Length; index++)
					{
						if(!this.FitsInStream(tileOffsets[index], tileByteCounts[index]))
						{
							return;
						}
						byte[] tile = new byte[(int)tileByteCounts[index]];
						this.reader.BaseStream.Seek(tileOffsets[index], SeekOrigin.Begin);
						if(this.reader.BaseStream.Read(tile, 0, tile.Length) != tile.Length)
						{
							return;
						}
						this.tiles.Add(tile);
					}
				}
			}
		}

        /// <summary />
        private void ReadStripOffsetsAndCounts()
        {
            // Uses the same inline-or-array layout as ReadTiles, but reports failure by setting
            // stripOffsets to null, which ReadStrips and both write callbacks test.
            if (this.Entries.ContainsKey(TiffTag.StripOffsets))
            {
                if (this.Entries.ContainsKey(TiffTag.StripByteCounts))
                {
                    TiffEntry pointers = this.Entries[TiffTag.StripOffsets];
                    if (pointers.Count > 1 && !this.FitsInStream(pointers.Value, pointers.Count))
                    {
                        this.stripOffsets = null;
                        return;
                    }
                    this.stripOffsets = new uint[pointers.Count];
                    if (stripOffsets.Length == 1)
                    {
                        stripOffsets[0] = pointers.Value;
                    }
                    else
                    {
                        this.reader.BaseStream.Seek(pointers.Value, SeekOrigin.Begin);
                        for (int index = 0; index < this.stripOffsets.Length; index++)
                        {
                            if (pointers.FieldType == TiffFieldKind.Long)
                            {
                                stripOffsets[index] = this.reader.ReadUInt32();
                            }
                            else
                            {
                                stripOffsets[index] = this.reader.ReadUInt16();
                            }
                        }
                    }

                    TiffEntry counts = this.Entries[TiffTag.StripByteCounts];
                    if (counts.Count > 1 && !this.FitsInStream(counts.Value, counts.Count))
                    {
                        this.stripOffsets = null;
                        return;
                    }
                    this.stripByteCounts = new uint[counts.Count];
                    if (stripByteCounts.Length == 1)
                    {
                        stripByteCounts[0] = counts.Value;
                    }
                    else
                    {
                        this.reader.BaseStream.Seek(counts.Value, SeekOrigin.Begin);
                        for (int index = 0; index < this.stripByteCounts.Length; index++)
                        {
                            if (counts.FieldType == TiffFieldKind.Long)
                            {
                                stripByteCounts[index] = this.reader.ReadUInt32();
                            }
                            else
                            {
                                stripByteCounts[index] = this.reader.ReadUInt16();
                            }
                        }
                    }

                    // Only stripOffsets is cleared here; stripByteCounts keeps the array just
                    // read.
                    if (this.stripByteCounts.Length != this.stripOffsets.Length)
                    {
                        this.stripOffsets = null;
                    }
                }
            }
        }

		/// <summary />
		private void ReadStrips()
		{
			// Strips are copied in table order, and the first out-of-range or short read stops the
			// loop, keeping earlier strips.
			this.ReadStripOffsetsAndCounts();
            if (this.stripOffsets != null)
			{
				for(int index = 0; index < this.stripOffsets.Length; index++)
				{
					if(!this.FitsInStream(this.stripOffsets[index], this.stripByteCounts[index]))
					{
						return;
					}
					byte[] strip = new byte[(int)this.stripByteCounts[index]];
					this.reader.BaseStream.Seek((long)this.stripOffsets[index], SeekOrigin.Begin);
					if(this.reader.BaseStream.Read(strip, 0, strip.Length) != strip.Length)
					{
						return;
					}
					this.strips.Add(strip);
				}
			}
		}

		/// <summary />
		internal void ReadColorMap()
		{
			// The ColorMap entry holds Count 16-bit values stored as all reds, then all greens,
			// then all blues. Three passes read them and interleave them into RGB triples: with
			// Count 768, length is 256, and red i lands at colorMap[3i] and green i at
			// colorMap[3i+1].
			if(this.Entries.ContainsKey(TiffTag.ColorMap))
			{
				TiffEntry pointers = this.Entries[TiffTag.ColorMap];
				// The range covers Count two-byte values and is computed as long, so a large Count
				// cannot overflow int.
				if(!this.FitsInStream(pointers.Value, (long)pointers.Count * 2))
				{
					return;
				}
				this.ColorMap = new byte[pointers.Count];
				int length = (int)pointers.Count / 3;
				this.reader.BaseStream.Seek(pointers.Value, SeekOrigin.Begin);
				for(int index = 0; index < length; index++)
				{
					Int16 data = this.reader.ReadInt16();
					// The ushort cast reinterprets the signed read as 0..65535, which is scaled to
					// 0..255 with rounding: 65535 gives 255.5, stored as 255, and 32768 gives
					// about 128.0, stored as 128.
					this.colorMap[3 * index] = (byte)((255 * (ushort)data / 65535d) + 0.5);
				}
				for(int index = 0; index < length; index++)
				{
					Int16 data = this.reader.ReadInt16();
					this.colorMap[3 * index + 1] = (byte)((255 * (ushort)data / 65535d) + 0.5);
				}
				for(int index = 0; index < length; index++)
				{
					Int16 data = this.reader.ReadInt16();
					this.colorMap[3 * index + 2] = (byte)((255 * (ushort)data / 65535d) + 0.5);
				}
			}
		}

		/// <summary />
		internal void InsertStub()
		{
			// Copies the TileOffsets values into RegisterOptions, using the inline value when
			// Count is 1. Otherwise it seeks to the array and reads Short or Long values; an
			// out-of-range array leaves RegisterOptions unchanged.
			if(this.Entries.ContainsKey(TiffTag.TileOffsets))
			{
				TiffEntry pointers = this.Entries[TiffTag.TileOffsets];
				if(pointers.Count == 1)
				{
					this.RegisterOptions = new uint[1];
					this.RegisterOptions[0] = pointers.Value;
					return;
				}

				if(!this.FitsInStream(pointers.Value, pointers.Count))
				{
					return;
				}

				this.reader.BaseStream.Seek(pointers.Value, SeekOrigin.Begin);
				this.RegisterOptions = new uint[pointers.Count];
				for(int index = 0; index < pointers.Count; index++)
				{
					if(pointers.FieldType == TiffFieldKind.Short)
					{
						RegisterOptions[index] = this.reader.ReadUInt16();
					}
					else
					{
						RegisterOptions[index] = this.reader.ReadUInt32();
					}
				}
			}
		}

		/// <summary />
		internal void UncheckCommand()
		{
			// Copies the TileByteCounts values into ShowActivator in the same way; once
			// ShowActivator is non-null, BuildImageStream and both write callbacks switch to alpha
			// handling.
			if(this.Entries.ContainsKey(TiffTag.TileByteCounts))
			{
				TiffEntry pointers = this.Entries[TiffTag.TileByteCounts];
				if(pointers.Count == 1)
				{
					this.ShowActivator = new uint[1];
					this.ShowActivator[0] = pointers.Value;
					return;
				}

				if(!this.FitsInStream(pointers.Value, pointers.Count))
				{
					return;
				}

				this.reader.BaseStream.Seek(pointers.Value, SeekOrigin.Begin);
				this.ShowActivator = new uint[pointers.Count];
				for(int index = 0; index < pointers.Count; index++)
				{
					if(pointers.FieldType == TiffFieldKind.Short)
					{
						ShowActivator[index] = this.reader.ReadUInt16();
					}
					else
					{
						ShowActivator[index] = this.reader.ReadUInt32();
					}
				}
			}
		}

		/// <summary />
		private bool FitsInStream(long offset, long length)
		{
			// Compares length against the bytes left after offset rather than adding offset and
			// length, so large values cannot overflow. With a 1000-byte stream, offset 900 and
			// length 200 fails (200 > 100), while length 100 passes.
			long available = this.reader.BaseStream.Length;
			return offset >= 0 && length >= 0 && offset <= available && length <= available - offset;
		}

		/// <summary />
		internal PdfCosStream CreateImageStream(bool ownsSource)
		{
			// Throws when PhotometricInterpretation is absent. Compression defaults to None and
			// SamplesPerPixel to 1, and all three values are kept in fields for the deferred
			// callbacks.
			TiffEntry photometricEntry = null;
			this.photometric = TiffPhotometric.WhiteIsZero;
			if(!this.Entries.ContainsKey(TiffTag.PhotometricInterpretation))
			{
				throw new TiffDecodeException("Invalid TIFF frame, unknown colorspace.");
			}
			photometricEntry = this.Entries[TiffTag.PhotometricInterpretation];
			this.photometric = (TiffPhotometric)photometricEntry.Value;
			this.compression = TiffCompression.None;
			if(this.Entries.ContainsKey(TiffTag.Compression))
			{
				TiffEntry compressionEntry = this.Entries[TiffTag.Compression];
				this.compression = (TiffCompression)compressionEntry.Value;
			}
			this.samplesPerPixel = 1;
			if(this.Entries.ContainsKey(TiffTag.SamplesPerPixel))
			{
				TiffEntry samplesPerPixelEntry = this.Entries[TiffTag.SamplesPerPixel];
				this.samplesPerPixel = (int)samplesPerPixelEntry.Value;
			}

			PdfCosStream stream = this.BuildImageStream(this.compression, this.samplesPerPixel, this.photometric, ownsSource);

			// Photometric values not listed here leave ColorSpace unset on the stream.
			switch(this.photometric)
			{
				case TiffPhotometric.WhiteIsZero:
				case TiffPhotometric.BlackIsZero:
					stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;

				case TiffPhotometric.Rgb:
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;

				case TiffPhotometric.Palette:
					// Palette images become [/Indexed /DeviceRGB hival lookup], where hival is the
					// last palette index; a 768-byte map gives 768/3 - 1 = 255.
					if(this.ColorMap != null)
					{
						// The lookup table is embedded as its own Flate-compressed stream built
						// from the interleaved RGB bytes.
						PdfCosStream internalStream = new PdfCosStream();
						internalStream[PdfNames.Filter] = PdfNames.FlateDecode;
                        internalStream.InternalStream = StreamFilters.FlateEncode(new MemoryStream(this.ColorMap));
						PdfCosArray list = new PdfCosArray();
						list.Add(PdfNames.Indexed);
						list.Add(PdfNames.DeviceRGB);
						list.Add(new PdfCosNumber((this.ColorMap.Length / 3) - 1));
						list.Add(internalStream);
                        stream[PdfNames.ColorSpace] = list;
					}
					else
					{
                        // Without a loaded palette, the index values are shown as gray levels.
                        stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					}
					break;

				case TiffPhotometric.Separated:
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
					break;
			}
			return stream;
		}

		/// <summary />
		private PdfCosStream BuildImageStream(TiffCompression compression, int samplesPerPixel, TiffPhotometric photometric, bool ownsSource)
		{
			PdfCosStream stream = null;
			if(!this.deferData)
			{
				stream = new PdfCosStream();
			}
			else
			{
                // When ShowActivator is set, ownsSource goes to the SMask source stream created
                // further down instead, so only one of the two wrappers over the same base stream
                // receives it.
                PdfCosSourceStream provider = new PdfCosSourceStream(this.reader.BaseStream,
															this.managerDisposed != null ? false : ownsSource);
                provider.WriteData += new StreamDataWriter(this.WriteImageData);
				stream = provider;
			}

			stream[PdfNames.Subtype] = PdfNames.Image;
			stream[PdfNames.Width] = new PdfCosNumber(this.Width);
			stream[PdfNames.Height] = new PdfCosNumber(this.Height);
			// BitsPerComponent comes from RegisterOptions[0]. CCITT RLE and Group 4 default to 1,
			// and any other compression without RegisterOptions throws, Group 3 included.
			if(this.RegisterOptions != null)
			{
				stream[PdfNames.BitsPerComponent] = new PdfCosNumber(this.RegisterOptions[0]);
			}
			else if(compression == TiffCompression.CcittRle || compression == TiffCompression.CcittGroup4Fax)
			{
				stream[PdfNames.BitsPerComponent] = new PdfCosNumber(1d);
			}
			else
			{
				throw new TiffDecodeException("BitsPerComponent cannot be determined for TIFF image.");
			}

			PdfBlockStream image = null;
			// The image buffer collects alpha bytes only when ShowActivator is set; SplitAlpha
			// writes into it.
			if(this.managerDisposed != null)
			{
				image = new PdfBlockStream();
			}

			PdfBlockStream attributes = new PdfBlockStream();
			// In deferred mode, the uncompressed, Deflate and LZW cases only set Filter, since
			// WriteImageData produces zlib data at save time; FlateDecode is declared whatever the
			// source compression.
			switch(compression)
			{
				case TiffCompression.None:
					if(!this.deferData)
					{
						if(this.managerDisposed != null)
						{
							// Each strip passes through SplitAlpha: colour bytes are concatenated
							// into attributes while alpha bytes accumulate in image.
							for(int index = 0; index < this.strips.Count; index++)
							{
								PdfBlockStream binaryStream = this.SplitAlpha(new MemoryStream(this.strips[index]),
																				photometric,
																				image);

								binaryStream.WriteTo(attributes);
							}
						}
						else
						{
							for(int index = 0; index < this.strips.Count; index++)
							{
								attributes.Write(this.strips[index], 0, this.strips[index].Length);
							}
						}

                        // The buffer is rewound so that FlateEncode reads it from the start.
                        attributes.Position = 0;

                        stream.InternalStream = StreamFilters.FlateEncode(attributes);
					}
                    
                    stream[PdfNames.Filter] = PdfNames.FlateDecode;
					break;

				case TiffCompression.AdobeDeflate:
				case TiffCompression.Deflate:
					if(!this.deferData)
					{
						for(int index = 0; index < this.strips.Count; index++)
						{
                            // Each Deflate strip is inflated on its own, and the results are
                            // re-deflated as a single stream.
                            PdfBlockStream packedStream = StreamFilters.FlateDecode(new MemoryStream(this.strips[index]));

							if(this.managerDisposed != null)
							{
								packedStream = this.SplitAlpha(packedStream, photometric, image);
							}

							packedStream.WriteTo(attributes);
						}
                        attributes.Position = 0;
                        stream.InternalStream = StreamFilters.FlateEncode(attributes);
					}
                    stream[PdfNames.Filter] = PdfNames.FlateDecode;
					break;

				case TiffCompression.Lzw:
					if(!this.deferData)
					{
						// These parameters are used only when samplesPerPixel is 2, to undo TIFF
						// horizontal differencing through PDF Predictor 2.
						PdfCosDictionary decodeParams = new PdfCosDictionary();
						decodeParams[PdfNames.Colors] = new PdfCosNumber(this.RegisterOptions.Length);
						decodeParams[PdfNames.BitsPerComponent] = new PdfCosNumber(this.RegisterOptions[0]);
						decodeParams[PdfNames.Columns] = stream[PdfNames.Width];
						decodeParams[PdfNames.Predictor] = new PdfCosNumber(2d);

                        LzwDecoder decodeFilter = new LzwDecoder(null);
						for(int index = 0; index < this.strips.Count; index++)
						{
							// The decoder is reinitialised for every strip because each LZW strip
							// is an independent code stream.
							decodeFilter.Initialize(null, false);
                            PdfBlockStream packedStream = decodeFilter.Decode(new MemoryStream(this.strips[index]));
							if(samplesPerPixel == 2)
							{
								PdfBlockStream unpackedStream = new PdfBlockStream();
                                StreamFilters.DecodePredictor(packedStream, decodeParams, unpackedStream);
								packedStream = unpackedStream;
							}

							if(this.managerDisposed != null)
							{
								packedStream = this.SplitAlpha(packedStream, photometric, image);
							}
							packedStream.WriteTo(attributes);
						}
                        attributes.Position = 0;
                        stream.InternalStream = StreamFilters.FlateEncode(attributes);
					}
                    stream[PdfNames.Filter] = PdfNames.FlateDecode;
					break;

				case TiffCompression.CcittGroup3Fax:
				case TiffCompression.CcittRle:
				case TiffCompression.CcittGroup4Fax:
					PdfCosDictionary parameters = new PdfCosDictionary();
					parameters[PdfNames.Columns] = new PdfCosNumber(this.Width);
					// K is 0 for RLE, 1 for Group 3 and -1 for Group 4, matching the
					// CCITTFaxDecode meanings of pure one-dimensional, mixed and pure
					// two-dimensional coding.
					parameters[PdfNames.K] = new PdfCosNumber(compression == TiffCompression.CcittRle ? 0 : compression == TiffCompression.CcittGroup3Fax ? 1 : -1);
					// WhiteIsZero data has 1 bits for black, so BlackIs1 is set for decoding.
					if(photometric == TiffPhotometric.WhiteIsZero)
					{
						parameters[PdfNames.BlackIs1] = new PdfCosBoolean(true);
					}

					if(!this.deferData)
					{
						// Group 4 data is decoded across all strips by TiffFaxDecoder; rows per
						// strip defaults to 0 and fill order to 1 when the tags are absent.
						if(compression == TiffCompression.CcittGroup4Fax)
						{
							int rowsPerStrip = 0;
							int fillOrder = 1;
							if(this.Entries.ContainsKey(TiffTag.RowsPerStrip))
							{
								rowsPerStrip = (int)this.Entries[TiffTag.RowsPerStrip].Value;
							}
							if(this.Entries.ContainsKey(TiffTag.FillOrder))
							{
								fillOrder = (int)this.Entries[TiffTag.FillOrder].Value;
							}

							TiffFaxDecoder decoder = new TiffFaxDecoder(compression,
																	this.Width,
																	this.Height,
																	rowsPerStrip,
																	this.strips,
																	fillOrder);
                            attributes = decoder.Decode();
						}
						else
						{
							// Rows is passed to the decoder for per-strip decoding with Reset
							// between strips, then removed so it does not reach the final
							// parameters.
							if(this.Entries.ContainsKey(TiffTag.RowsPerStrip))
							{
								parameters[PdfNames.Rows] = new PdfCosNumber(this.Entries[TiffTag.RowsPerStrip].Value);
							}

                            CcittDecoder decoder = new CcittDecoder(parameters);
							for(int index = 0; index < this.strips.Count; index++)
							{
								PdfBlockStream unpackedStream = new PdfBlockStream();
                                decoder.Decode(new MemoryStream(this.strips[index]), unpackedStream);
								unpackedStream.WriteTo(attributes);
                                decoder.Reset();
							}
							parameters[PdfNames.Rows] = null;
						}

						attributes.Position = 0;
                        // The decoded bitmap is re-encoded as one stream covering the whole image.
                        CcittEncoder encoder = new CcittEncoder(this.Width, this.Height, attributes);
						stream.InternalStream = encoder.Encode();
					}

                    stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
					// The final parameters describe the CcittEncoder output rather than the
					// source: K -1 and BlackIs1 false, keeping Columns from above.
					parameters[PdfNames.K] = new PdfCosNumber(-1d);
					parameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);
					stream[PdfNames.DecodeParms] = parameters;
					break;
			}

			// An SMask is attached when non-deferred SplitAlpha kept alpha bytes, or when deferred
			// data carries alpha via ShowActivator.
			if((image != null && image.Length > 0) || (this.deferData && this.managerDisposed != null))
			{
				PdfCosStream subImage = null;
				if(this.deferData)
				{
                    PdfCosSourceStream provider = new PdfCosSourceStream(this.reader.BaseStream, ownsSource);
                    provider.WriteData += new StreamDataWriter(this.WriteAlphaData);
					subImage = provider;
				}
				else
				{
					subImage = new PdfCosStream();
				}
				subImage[PdfNames.Width] = new PdfCosNumber(this.Width);
				subImage[PdfNames.Height] = new PdfCosNumber(this.Height);
				// The mask is 8-bit DeviceGray, one alpha byte per pixel.
				subImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8d);
				subImage[PdfNames.Subtype] = PdfNames.Image;

                subImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                subImage[PdfNames.Filter] = PdfNames.FlateDecode;
				if(!this.deferData)
				{
                    subImage.InternalStream = StreamFilters.FlateEncode(image);
				}
				stream[PdfNames.SMask] = subImage;
			}
			return stream;
		}

		/// <summary />
		private PdfBlockStream SplitAlpha(Stream packedStream, TiffPhotometric photometric, Stream image)
		{
			// Works one row at a time for RGB data: pbuf holds Width pixels of
			// RegisterOptions.Length bytes, and ubuf holds Width RGB triples. With width 2 and
			// four bytes per pixel, r g b a r g b a becomes r g b r g b, and both a bytes go to
			// image.
			PdfBlockStream unpackedStream = new PdfBlockStream();
			int pbufSize = 0;
			int ubufSize = 0;
			int uwidth = this.Width;
			bool bImageIs00 = false;
			if(photometric == TiffPhotometric.Rgb)
			{
				pbufSize = this.RegisterOptions.Length * uwidth;
				ubufSize = 3 * uwidth;
			}

			byte[] pbuf = new byte[pbufSize];
			byte[] ubuf = new byte[ubufSize];

			while(packedStream.Read(pbuf, 0, pbuf.Length) > 0)
			{
				for(int index = 0; index < uwidth; index++)
				{
					Array.Copy(pbuf, index * this.RegisterOptions.Length, ubuf, 3 * index, 3);
				}

				if(image != null)
				{
					for(int index = 0; index < uwidth; index++)
					{
						image.WriteByte(pbuf[4 * index + 3]);
						if(pbuf[4 * index + 3] != 255)
						{
							bImageIs00 = true;
						}
					}
				}

				unpackedStream.Write(ubuf, 0, ubuf.Length);
			}

			// When every alpha byte was 255, the mask is truncated to empty, so BuildImageStream's
			// length check skips the SMask.
			if(!bImageIs00)
			{
				image.SetLength(0);
			}

			return unpackedStream;
		}

		/// <summary />
		private void WriteImageData(Stream stream, SaveContext pointers, long position)
		{
            // Rereads the strip tables from the base stream on every call, since this runs at save
            // time.
            this.ReadStripOffsetsAndCounts();

			if(this.stripOffsets == null)
			{
				return;
			}

			byte[] readBuffer = new byte[1 << 20];
			byte[] colorBuffer = new byte[1 << 20];
			byte[] outputBuffer = new byte[5 << 20];
			MemoryStream output = new MemoryStream(outputBuffer);
			// The compressor writes into outputBuffer. Position is reset to 0 before each Write,
			// so afterwards Position counts only the compressed bytes that Write produced, and
			// those bytes are passed on.
			ZlibStreamCodec compressor = new ZlibStreamCodec(output, FlateMode.Deflate, FlateCompressionLevel.Default);
			int colorLength = 0, readLength = 0;
			switch(this.compression)
			{
				case TiffCompression.None:
					// The security handler is called as Begin, then Add per chunk, then End;
					// Finish and End on the compressor flush its tail before the last Add.
					pointers.SecurityHandler.BeginStreamData((int)position, 0);
					for(int strip = 0; strip < this.stripOffsets.Length; strip++)
					{
						stream.Seek((long)this.stripOffsets[strip], SeekOrigin.Begin);

						// SubStream limits reads to the strip's byte count, so the loop ends at
						// the strip boundary.
						SubStream reader = new SubStream(stream, this.stripByteCounts[strip]);
						readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							if(this.managerDisposed != null)
							{
								colorLength = 0;
								// Drops the fourth byte of each pixel: 8 bytes r g b a r g b a
								// yield 6 bytes r g b r g b.
								for(int index = 0; index < readLength; index += 4)
								{
									colorBuffer[colorLength++] = readBuffer[index];
									colorBuffer[colorLength++] = readBuffer[index + 1];
									colorBuffer[colorLength++] = readBuffer[index + 2];
								}
								output.Position = 0;

                                compressor.Write(colorBuffer, 0, colorLength);
								pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							}
							else
							{
								output.Position = 0;
                                compressor.Write(readBuffer, 0, readLength);
								pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							}
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}
					}

					output.Position = 0;
					compressor.Finish();
					compressor.End();
					pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
					pointers.SecurityHandler.EndStreamData(pointers.Stream);
					break;

				case TiffCompression.AdobeDeflate:
				case TiffCompression.Deflate:
					byte[] unpacked = null;
					long unpackedLength = 0;
					// The inflate target is reset before each chunk, and Buffer is read up to
					// Position, so only the bytes inflated from that chunk are used.
					PdfMemoryStream inflated = new PdfMemoryStream(128 * 65536);
					ZlibStreamCodec decompressor = new ZlibStreamCodec(inflated, FlateMode.Inflate, FlateCompressionLevel.Default);
					pointers.SecurityHandler.BeginStreamData((int)position, 0);
					for(int strip = 0; strip < this.stripOffsets.Length; strip++)
					{
						stream.Seek((long)this.stripOffsets[strip], SeekOrigin.Begin);
						SubStream reader = new SubStream(stream, this.stripByteCounts[strip]);
						readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							inflated.Position = 0;
							decompressor.Write(readBuffer, 0, readLength);
							unpacked = inflated.Buffer;
							unpackedLength = inflated.Position;
							if(this.managerDisposed != null)
							{
								colorLength = 0;
								// The index guards keep a trailing partial pixel within
								// unpackedLength.
								for(int index = 0; index < unpackedLength; index += 4)
								{
									colorBuffer[colorLength++] = unpacked[index];
									if(index + 1 < unpackedLength)
									{
										colorBuffer[colorLength++] = unpacked[index + 1];
									}
									if(index + 2 < unpackedLength)
									{
										colorBuffer[colorLength++] = unpacked[index + 2];
									}
								}
								output.Position = 0;

                                compressor.Write(colorBuffer, 0, colorLength);
								pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							}
							else
							{
								output.Position = 0;

                                compressor.Write(unpacked, 0, (int)unpackedLength);
								pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							}
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}

						// Finishing the decompressor at each strip's end flushes data still held
						// inside it.
						inflated.Position = 0;
						decompressor.Finish();
						decompressor.End();
						unpacked = inflated.Buffer;
						unpackedLength = inflated.Position;
						if(unpackedLength > 0)
						{
							if(this.managerDisposed != null)
							{
								colorLength = 0;
								for(int index = 0; index < unpackedLength; index += 4)
								{
									colorBuffer[colorLength++] = unpacked[index];
									if(index + 1 < unpackedLength)
									{
										colorBuffer[colorLength++] = unpacked[index + 1];
									}
									if(index + 2 < unpackedLength)
									{
										colorBuffer[colorLength++] = unpacked[index + 2];
									}
								}
								output.Position = 0;

                                compressor.Write(colorBuffer, 0, colorLength);
								pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							}
							else
							{
								output.Position = 0;

                                compressor.Write(unpacked, 0, (int)unpackedLength);
								pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							}
						}
					}
					output.Position = 0;
					compressor.Finish();
					compressor.End();
					pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
					pointers.SecurityHandler.EndStreamData(pointers.Stream);
					break;

				case TiffCompression.Lzw:

					// temp wraps readBuffer itself, so the decoder sees the bytes the SubStream
					// just read into that array.
					MemoryStream temp = new MemoryStream(readBuffer);
					PdfMemoryStream decoded = new PdfMemoryStream(128 * 65536);
					LzwDecoder decoder = new LzwDecoder(null, true);

					int[] previous = new int[4];
					int rowPosition = 0, sampleIndex = 0;
					int pbufSize = 1;

					// pbufSize is the sample count per pixel: 1 for gray, 3 for RGB, 4 for CMYK,
					// plus one for alpha.
					TiffPhotometric colorSpace = this.photometric;
					switch(colorSpace)
					{
						case TiffPhotometric.Rgb:
							pbufSize = 3;
							break;
						case TiffPhotometric.Separated:
							pbufSize = 4;
							break;
					}

					if(this.managerDisposed != null)
					{
						pbufSize++;
					}

					int byteWidth = this.Width;
					pointers.SecurityHandler.BeginStreamData((int)position, 0);

					for(int strip = 0; strip < this.stripOffsets.Length; strip++)
					{
						// Predictor state restarts at every strip because differencing restarts at
						// each row and each strip begins a row.
						previous[0] = previous[1] = previous[2] = previous[3] = 0;
						rowPosition = 0;
						sampleIndex = 0;

						decoder.Initialize(null, true);
						decoder.Reset();
						stream.Seek((long)this.stripOffsets[strip], SeekOrigin.Begin);

						SubStream reader = new SubStream(stream, this.stripByteCounts[strip]);
						readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							temp.Position = 0;
							decoded.Position = 0;
							decoder.ClearEndOfData();
							decoder.Decode(temp, decoded);
							unpacked = decoded.Buffer;
							unpackedLength = decoded.Position;
							if(this.samplesPerPixel == 2)
							{
								for(int index = 0; index < unpackedLength; index++)
								{
									sampleIndex = index % pbufSize;
									// Undoes horizontal differencing by adding the previous value
									// of the same sample modulo 256 ((2 << 7) is 256). For RGB,
									// deltas 10 20 30 5 5 5 become 10 20 30 15 25 35.
									unpacked[index] = (byte)((unpacked[index] + previous[sampleIndex]) % (2 << 7));
									previous[sampleIndex] = unpacked[index];
									rowPosition++;
									// A row spans Width * pbufSize bytes, and the running sums
									// clear at each row end.
									rowPosition %= byteWidth * pbufSize;
									if(rowPosition == 0)
									{
										previous[0] = previous[1] = previous[2] = previous[3] = 0;
										rowPosition = 0;
										sampleIndex = 0;
									}
								}
							}

							if(this.managerDisposed != null)
							{
								colorLength = 0;
								for(int index = 0; index < unpackedLength; index += 4)
								{
									colorBuffer[colorLength++] = unpacked[index];
									if(index + 1 < unpackedLength)
									{
										colorBuffer[colorLength++] = unpacked[index + 1];
									}
									if(index + 2 < unpackedLength)
									{
										colorBuffer[colorLength++] = unpacked[index + 2];
									}
								}
								output.Position = 0;
                                compressor.Write(colorBuffer, 0, colorLength);
								pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							}
							else
							{
								output.Position = 0;
                                compressor.Write(unpacked, 0, (int)unpackedLength);
								pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							}
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}
					}

					output.Position = 0;
					compressor.Finish();
					compressor.End();
					pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
					pointers.SecurityHandler.EndStreamData(pointers.Stream);
					break;
			}
		}

		/// <summary />
        private void WriteAlphaData(Stream stream, SaveContext pointers, long position)
		{
            // Reuses the strip tables when WriteImageData already loaded them during the same
            // save.
            if (this.stripOffsets == null)
            {
                this.ReadStripOffsetsAndCounts();
            }

            if (this.stripOffsets == null)
			{
				return;
			}

			// The alpha stream is a quarter of the pixel data, so smaller buffers are used here.
			byte[] readBuffer = new byte[65536];
			byte[] alphaBuffer = new byte[65536];
			int alphaLength = 0;
			byte[] outputBuffer = new byte[90000];
			MemoryStream output = new MemoryStream(outputBuffer);
			ZlibStreamCodec compressor = new ZlibStreamCodec(output, FlateMode.Deflate, FlateCompressionLevel.Default);
			switch(this.compression)
			{
				case TiffCompression.None:
					pointers.SecurityHandler.BeginStreamData((int)position, 0);
					for(int strip = 0; strip < this.stripOffsets.Length; strip++)
					{
						stream.Seek((long)this.stripOffsets[strip], SeekOrigin.Begin);

						SubStream reader = new SubStream(stream, this.stripByteCounts[strip]);
						int readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							alphaLength = 0;
							// Keeps only the alpha byte at offset 3 of each four-byte pixel.
							for(int index = 0; index < readLength; index += 4)
							{
								alphaBuffer[alphaLength++] = readBuffer[index + 3];
							}

							output.Position = 0;
                            compressor.Write(alphaBuffer, 0, alphaLength);
							pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}
					}
					output.Position = 0;
					compressor.Finish();
					compressor.End();
					pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
					pointers.SecurityHandler.EndStreamData(pointers.Stream);
					break;

				case TiffCompression.AdobeDeflate:
				case TiffCompression.Deflate:
					byte[] unpacked = null;
					long unpackedLength = 0;
					PdfMemoryStream inflated = new PdfMemoryStream(128 * 65536);
					ZlibStreamCodec decompressor = new ZlibStreamCodec(inflated, FlateMode.Inflate, FlateCompressionLevel.Default);
					pointers.SecurityHandler.BeginStreamData((int)position, 0);
					for(int strip = 0; strip < stripOffsets.Length; strip++)
					{
						stream.Seek((long)stripOffsets[strip], SeekOrigin.Begin);
						SubStream reader = new SubStream(stream, this.stripByteCounts[strip]);
						int readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							inflated.Position = 0;
							decompressor.Write(readBuffer, 0, readLength);
							unpacked = inflated.Buffer;
							unpackedLength = inflated.Position;
							alphaLength = 0;
							for(int index = 0; index < unpackedLength; index += 4)
							{
								// Skips a trailing partial pixel that has no alpha byte within
								// unpackedLength.
								if(index + 3 < unpackedLength)
								{
									alphaBuffer[alphaLength++] = unpacked[index + 3];
								}
							}

							output.Position = 0;
                            compressor.Write(alphaBuffer, 0, alphaLength);
							pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}

						inflated.Position = 0;
						decompressor.Finish();
						decompressor.End();
						unpacked = inflated.Buffer;
						unpackedLength = inflated.Position;
						if(unpackedLength > 0)
						{
							alphaLength = 0;
							for(int index = 0; index < unpackedLength; index += 4)
							{
								if(index + 3 < unpackedLength)
								{
									alphaBuffer[alphaLength++] = unpacked[index + 3];
								}
							}

							output.Position = 0;
                            compressor.Write(alphaBuffer, 0, alphaLength);
							pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
						}
					}

					output.Position = 0;
					compressor.Finish();
					compressor.End();
					pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
					pointers.SecurityHandler.EndStreamData(pointers.Stream);
					break;

				case TiffCompression.Lzw:
					MemoryStream input = new MemoryStream(readBuffer);
					PdfMemoryStream decoded = new PdfMemoryStream(128 * 65536);
					LzwDecoder decoder = new LzwDecoder(null, true);
					int[] origPredictor = new int[4];
					int rowPosition = 0, sampleIndex = 0;
					// sampleCount is 3 for RGB, or 4 when alpha is present, and sets the predictor
					// stride and row length.
					int sampleCount = 3;

					if(this.managerDisposed != null)
					{
						sampleCount = 4;
					}

					int byteWidth = this.Width;
					pointers.SecurityHandler.BeginStreamData((int)position, 0);

					for(int strip = 0; strip < this.stripOffsets.Length; strip++)
					{
						origPredictor[0] = origPredictor[1] = origPredictor[2] = origPredictor[3] = 0;
						rowPosition = 0;
						sampleIndex = 0;

						decoder.Initialize(null, true);
						decoder.Reset();
						stream.Seek((long)this.stripOffsets[strip], SeekOrigin.Begin);

						SubStream reader = new SubStream(stream, this.stripByteCounts[strip]);
						int readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							input.Position = 0;
							decoded.Position = 0;
							decoder.Decode(input, decoded);
							unpacked = decoded.Buffer;
							unpackedLength = decoded.Position;

							if(this.samplesPerPixel == 2)
							{
								for(int index = 0; index < unpackedLength; index++)
								{
									sampleIndex = index % sampleCount;
									// Undoes horizontal differencing exactly as in WriteImageData,
									// so the alpha bytes picked below are the true values.
									unpacked[index] = (byte)((unpacked[index] + origPredictor[sampleIndex]) % (2 << 7));
									origPredictor[sampleIndex] = unpacked[index];
									rowPosition++;
									rowPosition %= byteWidth * sampleCount;
									if(rowPosition == 0)
									{
										origPredictor[0] = origPredictor[1] = origPredictor[2] = origPredictor[3] = 0;
										rowPosition = 0;
										sampleIndex = 0;
									}
								}
							}

							alphaLength = 0;
							for(int index = 0; index < unpackedLength; index += 4)
							{
								if(index + 3 < unpackedLength)
								{
									alphaBuffer[alphaLength++] = unpacked[index + 3];
								}
							}

							output.Position = 0;
                            compressor.Write(alphaBuffer, 0, alphaLength);
							pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}
					}
					output.Position = 0;
					compressor.Finish();
					compressor.End();
					pointers.SecurityHandler.AddStreamData(outputBuffer, 0, (int)output.Position, pointers.Stream);
					pointers.SecurityHandler.EndStreamData(pointers.Stream);
					break;
			}
		}
	}
}
