/*
 * Decodes a JPEG 2000 codestream, bare or inside a JP2 file, into interleaved 8-bit samples in a
 * PdfBlockStream. Decode builds a chain where each stage wraps the one before it: bitstream
 * reader, entropy decoder, ROI descaler, dequantizer, inverse wavelet and sample converter. For
 * JP2 files it adds four colour stages built from one colour specification. The chain is then read
 * tile by tile and row by row, and each row is converted to bytes and written at its place in the
 * output. ReplaceComponent supplies the option set.
 */
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.NetStandard
{
    internal class JpxDecoder
	{
		/// <summary>
		/// Both times start equal, so DecodeTime is zero before any decode. A decode that throws
		/// updates only startTime.
		/// </summary>
		private System.DateTime	startTime = new System.DateTime(100);
		private System.DateTime	endTime = new System.DateTime(100);
		public JpxDecoder()
		{			
		}

		internal System.TimeSpan DecodeTime
		{
			get
			{				
				return this.endTime - this.startTime;
			}
		}

		internal void Decode(System.IO.Stream input, PdfBlockStream output)
		{					
			this.startTime = System.DateTime.Now;
			
			Jp2InputReader	inputReader			= new Jp2StreamReader(input);					
			Jp2DecoderParameters			parameters			= new Jp2DecoderParameters(this.ReplaceComponent());			
			Jp2FileFormatReader			fileFormat		= new Jp2FileFormatReader(inputReader);							
			Jp2HeaderInfo		headerInfo	= new Jp2HeaderInfo();

			fileFormat.ReadFileFormat();
			// The reader is moved to fileFormat.codestreamPosition only when the file-format check set
			// isJp2File.
			if (fileFormat.isJp2File)
			{
				inputReader.QuotePlugin(fileFormat.codestreamPosition);
			}									

			Jp2MainHeader	header;
			

			try 
			{
				// A truncated codestream raises EndOfStreamException, which is rethrown wrapped
				// with a message.
				header = new Jp2MainHeader(inputReader, parameters, headerInfo);
			} 
			catch (System.IO.EndOfStreamException	e)
			{
				throw new System.Exception("Codestream too short or bad header, unable to decode.", e);
			}					

			int						numComponents = header.ComponentCount;
			Jp2DecoderSpecs				decoderSpec	= header.DecoderSpec;
			int[]						bitDepths		= new int[numComponents];
			Jp2BitstreamReader				bitstreamReader = null;
			Jp2EntropyDecoder				entropyDecoder = null;
			Jp2RoiDescaler				roiDescaler = null;
			Jp2Dequantizer			dequantizer					= null;
			Jp2InverseWavelet					inverseWavelet = null;

			for (int componentIndex = 0; componentIndex < numComponents; componentIndex++)
			{
				bitDepths[componentIndex] = header.GetBitDepth(componentIndex);
			}			
		
			try
			{
				// Each stage below wraps its construction errors in an Exception that names the
				// stage and keeps the original as the inner exception.
				bitstreamReader = Jp2BitstreamReader.Create(inputReader, header, parameters, decoderSpec, false, headerInfo);
			}
			catch (System.IO.IOException ex)
			{
				throw new System.Exception("Error while reading bit stream header or parsing packets.", ex);
			}
			catch (System.ArgumentException ex)
			{
				throw new System.Exception("Cannot instantiate bit stream reader.", ex);
			}			

			try
			{
				entropyDecoder = header.CreateEntropyDecoder(bitstreamReader,	parameters);
			}
			catch (System.ArgumentException ex)
			{
				throw new System.Exception("Cannot instantiate entropy decoder.", ex);
			}

			try
			{
				roiDescaler = header.CreateRoiDescaler(entropyDecoder, parameters, decoderSpec);
			}
			catch (System.ArgumentException ex)
			{
				throw new System.Exception("Cannot instantiate roi de-scaler.", ex);
			}

			try
			{
				dequantizer = header.CreateDequantizer(roiDescaler, bitDepths, decoderSpec);
			}
			catch (System.ArgumentException ex)
			{
				throw new System.Exception("Cannot instantiate dequantizer.", ex);
			}

			try
			{
				inverseWavelet = Jp2InverseWavelet.Create(dequantizer, decoderSpec);
			}
			catch (System.ArgumentException ex)
			{
				throw new System.Exception("Cannot instantiate inverse wavelet transform.", ex);
			}

			// The inverse wavelet is set to the resolution level the bitstream reader reports.
			int	resolution	= bitstreamReader.resolutionLevel;
			inverseWavelet.ResolutionLevel = resolution;		

			AspectHelper	image	= new AspectHelper(new Jp2SampleConverter(inverseWavelet, 0), decoderSpec, bitDepths, parameters);
			ComponentOptions source = image;

			// Colour-space stages are added only when isJp2File is set and "nocolorspace" is
			// "Off", which is the default from ReplaceComponent.
			if(fileFormat.isJp2File)
			{
				if (parameters.Get("nocolorspace").Equals("Off"))
				{
					try
					{					
						Jp2ColorSpecification localCMAP	= new Jp2ColorSpecification(inputReader, header, parameters);													
						ComponentOptions localComponentTransformer			= header.FindTextFile(image, localCMAP);
						ComponentOptions localInverseComponentTransformer	= header.FormatOutline(localComponentTransformer, localCMAP);
						ComponentOptions localDequantizedData				= header.CheckDirectory(localInverseComponentTransformer, localCMAP);
						source				= header.ViewQueue(localDequantizedData, localCMAP);
					}
					catch (System.Exception)
					{
						throw new System.Exception();
					}
				}
			}

			// If the colour chain yields null, the image without colour stages is used.
			if (source == null)
			{
				source = image;
			}

			int	channels	= source.ComponentCount;

			// sampleHeight is the channel count and serves as bytes per pixel, since each channel
			// becomes one byte.
			int sampleHeight = channels;

			// Row stride in bytes; checked turns overflow into OverflowException instead of
			// wrapping. Example: width 1000 and 3 channels give 3000, and height 800 sizes the
			// output at 2,400,000 bytes.
			int offsetMultiplier	= checked(source.ImageWidth * sampleHeight);

			output.SetLength(checked(offsetMultiplier * source.ImageHeight));

			// Tiles are visited one row of tiles at a time, left to right, and tileIndex counts
			// them in that order from 0 to across × down − 1.
			Jp2TileCount tiles = source.GetTileCount(null);			
			int	tileIndex = 0;
						
			for (int tileY = 0; tileY < tiles.down; tileY++)
			{								
				for (int tileX = 0; tileX < tiles.across; tileX++)
				{	
					source.SetTile(tileX, tileY);

					// numTiles serves as the number of rows in this tile and bufferHeight as the
					// number of pixels per row, as the indexing below shows.
					int numTiles			= source.DisconnectFile(tileIndex, 0);
					int bufferHeight		= source.UnregisterStub(tileIndex, 0);
					// Each offset is a value minus a rounded-up quotient, for example 100 −
					// ceil(10 / 4 = 2.5 → 3) = 97; together they place the tile's first row in the
					// output.
					int tileOffsetX	= source.PrintQueue(0) - (int) System.Math.Ceiling(((float) source.ChangeActivity / (float) source.RebuildResource(0)));						
					int tileOffsetY	= source.FormatConnection(0) - (int) System.Math.Ceiling(((float) source.FindActivity / (float) source.AllocateToolbox(0)));
					
					Jp2IntDataBlock[] sis			= new Jp2IntDataBlock[channels];
					int[]		offsets			= new int[channels];
					int[]		maximums		= new int[channels];
					int[]		minimums		= new int[channels];


					for (int c = 0; c < channels; c++)
					{
						sis[c]			= new Jp2IntDataBlock();
						// Shift binds looser than subtraction, so this is 1 << (depth − 1). All
						// three values come from component 0's depth and fraction bits. For depth
						// 8 the offset is 128 and the maximum is 255.
						offsets[c]		= (1 << source.GetBitDepth(0) - 1);
						maximums[c]		= (1 << source.GetBitDepth(0)) - 1;
						minimums[c]		= source.GetFractionBits(0);
					}					

					// Holds one output row of this tile: bufferHeight pixels of sampleHeight bytes
					// each. It is reused for every row.
					byte[]	lineBuffer	= new byte[checked(bufferHeight * sampleHeight)];
					
					for (int tileCounter = 0; tileCounter < numTiles; tileCounter++)
					{
						for (int componentCounter = channels - 1; componentCounter >= 0; componentCounter--)
						{							
							// Each component's block is reset with the current row number
							// tileCounter and the row width bufferHeight before GetSamples fills
							// it.
							sis[componentCounter].rootCancel				= 0;
							sis[componentCounter].currentQuery			= tileCounter;
							sis[componentCounter].sessionHeader		= bufferHeight;
							sis[componentCounter].windowDisposed			= 1;						
						
							var debug = source.GetSamples(sis[componentCounter], componentCounter);
						}
						
												
						int[] myComponent								= new int[channels];

						for (int componentCounter = channels - 1; componentCounter >= 0; componentCounter--)
						{
							// Indexes start at the block's last sample (nameCollection +
							// bufferHeight − 1) and count down, matching lineNumInTile running
							// from the last pixel to the first.
							myComponent[componentCounter] = sis[componentCounter].nameCollection + bufferHeight - 1;
						}
						
						for (int lineNumInTile = bufferHeight - 1; lineNumInTile >= 0; lineNumInTile--)
						{																					
							int[] narrowedComponent = new int[channels];
							for (int componentCounter = channels - 1; componentCounter >= 0; componentCounter--)
							{								
								// Drops the fraction bits, adds the level offset and clamps to
								// 0..maximum. For depth 8 with 0 fraction bits, −128 becomes 0,
								// 127 becomes 255, and −200 gives −72, which clamps to 0.
								narrowedComponent[componentCounter] = (int) (sis[componentCounter].managerDisposed[myComponent[componentCounter]--] >> minimums[componentCounter]) + offsets[componentCounter];									
								narrowedComponent[componentCounter] = (narrowedComponent[componentCounter] < 0) ? 0 : ((narrowedComponent[componentCounter] > maximums[componentCounter]) ? maximums[componentCounter] : narrowedComponent[componentCounter]);
								
								if (source.GetBitDepth(componentCounter) != 8)
								{									
									// Components that are not 8-bit are rescaled by value /
									// 2^depth × 255. For depth 12, 4095 gives 254.94, which rounds
									// to 255. For depth 1, 1 gives 127.5, which rounds to even
									// 128.
									narrowedComponent[componentCounter] = (int) System.Math.Round(((double) narrowedComponent[componentCounter]) / (System.Math.Pow(2, source.GetBitDepth(componentCounter))) * 255);																	
								}
							}																				
							int offsetPB = lineNumInTile * sampleHeight;
							// Only 1, 3 and 4 channels store bytes; any other count leaves
							// lineBuffer unchanged.
							switch (channels)
							{
								case 1:
									lineBuffer[offsetPB] = (byte)narrowedComponent[0];
									break;
								case 3:
									lineBuffer[offsetPB] = (byte)narrowedComponent[0];
									lineBuffer[offsetPB + 1] = (byte)narrowedComponent[1];
									lineBuffer[offsetPB + 2] = (byte)narrowedComponent[2];
									break;
								case 4:
									lineBuffer[offsetPB] = (byte)narrowedComponent[0];
									lineBuffer[offsetPB + 1] = (byte)narrowedComponent[1];
									lineBuffer[offsetPB + 2] = (byte)narrowedComponent[2];
									lineBuffer[offsetPB + 3] = (byte)narrowedComponent[3];
									break;
							}
						}

						// Byte offset of the row, computed as long: (tileOffsetY + tileCounter) ×
						// stride + tileOffsetX × bytes per pixel. Rows that would start before 0
						// or run past the output are skipped.
						long	index			= ((long)(tileOffsetY + tileCounter)) * offsetMultiplier + (long) tileOffsetX * sampleHeight;

                        if (index >= 0 && index + lineBuffer.Length <= output.Length)
                        {
                            output.Position = index;
                            output.Write(lineBuffer, 0, lineBuffer.Length);
                        }
					}

					tileIndex++;
				} 
			}

			this.endTime = System.DateTime.Now;
		}

		/// <summary>
		/// Builds a new option set on each call; Decode wraps it in a Jp2DecoderParameters.
		/// </summary>
		internal Jp2DecoderParameters ReplaceComponent()
		{
			// These are the default options. "nocolorspace" set to "Off" enables the colour-space
			// path in Decode.
			Jp2DecoderParameters	defaults	= new Jp2DecoderParameters();
			defaults.Add("Cverber",			"on");
			defaults.Add("Cer",				"on");			
			defaults.Add("Rno_roi",			null);
			defaults.Add("IcolorSpacedebug",	null);
			defaults.Add("res",				"5");
			defaults.Add("rate",				"-1");			
			defaults.Add("nbytes",			"-1");			
			defaults.Add("parsing",			"on");
			defaults.Add("ncb_quit",			"-1");
			defaults.Add("l_quit",			"-1");
			defaults.Add("poc_quit",			"Off");
			defaults.Add("m_quit",			"-1");
			defaults.Add("one_tp",			"Off");
			defaults.Add("comp_transf",		"on");
			defaults.Add("cdstr_info",		"Off");
			defaults.Add("nocolorspace",		"Off");
			defaults.Add("colorspace_debug",	"Off");
			return defaults;
		}

	}
}
