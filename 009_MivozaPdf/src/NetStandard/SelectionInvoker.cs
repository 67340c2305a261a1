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
	internal class SelectionInvoker
	{
		private bool firstWindow;
		private TiffCompression variableMap;
		private ClientToken idInitialized;
		private int propStoreSet;
		private StreamDataReader windowDisposed;
		private Dictionary<TiffTag, IconDesigner> sessionHeader;
		private uint[] nameCollection;
		private uint[] propStoreHeader;
		private List<byte[]> activeWrapper;
		private List<byte[]> rootCancel;
		private byte[] currentQuery;
		private uint[] containerInstance;
		private uint[] managerDisposed;
		/// <summary />
		internal SelectionInvoker(StreamDataReader firstWindow, bool variableMap)
		{
			windowDisposed = firstWindow;
			this.firstWindow = variableMap;
			sessionHeader = new Dictionary<TiffTag, IconDesigner>();
			activeWrapper = new List<byte[]>();
			rootCancel = new List<byte[]>();
		}

		/// <summary />
		internal Dictionary<TiffTag, IconDesigner> ReplaceEditor
		{
			get { return sessionHeader; }
		}

        internal List<byte[]> CloneDevice
		{
            get { return activeWrapper; }
		}

        internal List<byte[]> UpdateBuilder
		{
            get { return rootCancel; }
		}

        internal byte[] ResolveDisk
		{
            get { return currentQuery; }
			set { currentQuery = value; }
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
		internal int SelectAssembly
		{
			get
			{
				int result = -1;
				if(this.ReplaceEditor.ContainsKey(TiffTag.ImageWidth))
				{
					result = (int)this.ReplaceEditor[TiffTag.ImageWidth].OrderCondition;
				}
				return result;
			}
		}

		/// <summary />
		internal int InsertStream
		{
			get
			{
				int result = -1;
				if(this.ReplaceEditor.ContainsKey(TiffTag.ImageLength))
				{
					result = (int)this.ReplaceEditor[TiffTag.ImageLength].OrderCondition;
				}
				return result;
			}
		}

		/// <summary />
		internal int UncheckRegistry
		{
			get
			{
				int result = -1;
				if(this.ReplaceEditor.ContainsKey(TiffTag.BitsPerSample))
				{
					result = (int)this.ReplaceEditor[TiffTag.BitsPerSample].OrderCondition;
				}
				return result;
			}
		}

		/// <summary />
		internal int DisposeDockingPane
		{
			get
			{
				int result = -1;
				if(this.ReplaceEditor.ContainsKey(TiffTag.PlanarConfiguration))
				{
					result = (int)this.ReplaceEditor[TiffTag.PlanarConfiguration].OrderCondition;
				}
				return result;
			}
		}

		/// <summary />
		internal void NavigateDockingPane()
		{
			if(this.ReplaceEditor.ContainsKey(TiffTag.TileWidth) && this.ReplaceEditor.ContainsKey(TiffTag.TileLength))
			{
				this.ListEmulator();
				return;
			}

			if(this.ReplaceEditor.ContainsKey(TiffTag.StripOffsets))
			{
				if(this.ReplaceEditor.ContainsKey(TiffTag.StripByteCounts))
				{
					this.ToggleEmulator();
					return;
				}
			}
		}

		/// <summary />
		internal void ListEmulator()
		{
			if(this.ReplaceEditor.ContainsKey(TiffTag.TileOffsets))
			{
				if(this.ReplaceEditor.ContainsKey(TiffTag.TileByteCounts))
				{
					IconDesigner pointers = this.ReplaceEditor[TiffTag.TileOffsets];
					if(pointers.BatchBuildPlugin > 1 && !this.FitsInStream(pointers.OrderCondition, pointers.BatchBuildPlugin))
					{
						return;
					}
					uint[] stripOffsets = new uint[pointers.BatchBuildPlugin];
					if(stripOffsets.Length == 1)
					{
						stripOffsets[0] = pointers.OrderCondition;
					}
					else
					{
						this.windowDisposed.BatchBuildPlugin.Seek(pointers.OrderCondition, SeekOrigin.Begin);
						for(int index = 0; index < stripOffsets.Length; index++)
						{
							if(pointers.ConnectPage == ComponentTable.idInitialized)
							{
								stripOffsets[index] = this.windowDisposed.ConnectPage();
							}
							else
							{
								stripOffsets[index] = this.windowDisposed.DeployAspect();
							}
						}
					}

					IconDesigner counts = this.ReplaceEditor[TiffTag.TileByteCounts];
					if(counts.BatchBuildPlugin > 1 && !this.FitsInStream(counts.OrderCondition, counts.BatchBuildPlugin))
					{
						return;
					}
					uint[] stripByteCounts = new uint[counts.BatchBuildPlugin];
					if(stripByteCounts.Length == 1)
					{
						stripByteCounts[0] = counts.OrderCondition;
					}
					else
					{
						this.windowDisposed.BatchBuildPlugin.Seek(counts.OrderCondition, SeekOrigin.Begin);
						for(int index = 0; index < stripByteCounts.Length; index++)
						{
							if(counts.ConnectPage == ComponentTable.idInitialized)
							{
								stripByteCounts[index] = this.windowDisposed.ConnectPage();
							}
							else
							{
								stripByteCounts[index] = this.windowDisposed.DeployAspect();
							}
						}
					}

					if(stripByteCounts.Length != stripOffsets.Length)
					{
						return;
					}

					for(int index = 0; index < stripOffsets.Length; index++)
					{
						if(!this.FitsInStream(stripOffsets[index], stripByteCounts[index]))
						{
							return;
						}
						byte[] strip = new byte[(int)stripByteCounts[index]];
						this.windowDisposed.BatchBuildPlugin.Seek(stripOffsets[index], SeekOrigin.Begin);
						if(this.windowDisposed.BatchBuildPlugin.Read(strip, 0, strip.Length) != strip.Length)
						{
							return;
						}
						this.rootCancel.Add(strip);
					}
				}
			}
		}

        /// <summary />
        private void DisconnectDrive()
        {
            if (this.ReplaceEditor.ContainsKey(TiffTag.StripOffsets))
            {
                if (this.ReplaceEditor.ContainsKey(TiffTag.StripByteCounts))
                {
                    IconDesigner pointers = this.ReplaceEditor[TiffTag.StripOffsets];
                    if (pointers.BatchBuildPlugin > 1 && !this.FitsInStream(pointers.OrderCondition, pointers.BatchBuildPlugin))
                    {
                        this.nameCollection = null;
                        return;
                    }
                    this.nameCollection = new uint[pointers.BatchBuildPlugin];
                    if (nameCollection.Length == 1)
                    {
                        nameCollection[0] = pointers.OrderCondition;
                    }
                    else
                    {
                        this.windowDisposed.BatchBuildPlugin.Seek(pointers.OrderCondition, SeekOrigin.Begin);
                        for (int index = 0; index < this.nameCollection.Length; index++)
                        {
                            if (pointers.ConnectPage == ComponentTable.idInitialized)
                            {
                                nameCollection[index] = this.windowDisposed.ConnectPage();
                            }
                            else
                            {
                                nameCollection[index] = this.windowDisposed.DeployAspect();
                            }
                        }
                    }

                    IconDesigner counts = this.ReplaceEditor[TiffTag.StripByteCounts];
                    if (counts.BatchBuildPlugin > 1 && !this.FitsInStream(counts.OrderCondition, counts.BatchBuildPlugin))
                    {
                        this.nameCollection = null;
                        return;
                    }
                    this.propStoreHeader = new uint[counts.BatchBuildPlugin];
                    if (propStoreHeader.Length == 1)
                    {
                        propStoreHeader[0] = counts.OrderCondition;
                    }
                    else
                    {
                        this.windowDisposed.BatchBuildPlugin.Seek(counts.OrderCondition, SeekOrigin.Begin);
                        for (int index = 0; index < this.propStoreHeader.Length; index++)
                        {
                            if (counts.ConnectPage == ComponentTable.idInitialized)
                            {
                                propStoreHeader[index] = this.windowDisposed.ConnectPage();
                            }
                            else
                            {
                                propStoreHeader[index] = this.windowDisposed.DeployAspect();
                            }
                        }
                    }

                    if (this.propStoreHeader.Length != this.nameCollection.Length)
                    {
                        this.nameCollection = null;
                    }
                }
            }
        }

		/// <summary />
		private void ToggleEmulator()
		{
			this.DisconnectDrive();
            if (this.nameCollection != null)
			{
				for(int index = 0; index < this.nameCollection.Length; index++)
				{
					if(!this.FitsInStream(this.nameCollection[index], this.propStoreHeader[index]))
					{
						return;
					}
					byte[] strip = new byte[(int)this.propStoreHeader[index]];
					this.windowDisposed.BatchBuildPlugin.Seek((long)this.nameCollection[index], SeekOrigin.Begin);
					if(this.windowDisposed.BatchBuildPlugin.Read(strip, 0, strip.Length) != strip.Length)
					{
						return;
					}
					this.activeWrapper.Add(strip);
				}
			}
		}

		/// <summary />
		internal void GenerateContext()
		{
			if(this.ReplaceEditor.ContainsKey(TiffTag.ColorMap))
			{
				IconDesigner pointers = this.ReplaceEditor[TiffTag.ColorMap];
				if(!this.FitsInStream(pointers.OrderCondition, (long)pointers.BatchBuildPlugin * 2))
				{
					return;
				}
				this.ResolveDisk = new byte[pointers.BatchBuildPlugin];
				int length = (int)pointers.BatchBuildPlugin / 3;
				this.windowDisposed.BatchBuildPlugin.Seek(pointers.OrderCondition, SeekOrigin.Begin);
				for(int index = 0; index < length; index++)
				{
					Int16 data = this.windowDisposed.InsertEditor();
					this.currentQuery[3 * index] = (byte)((255 * (ushort)data / 65535d) + 0.5);
				}
				for(int index = 0; index < length; index++)
				{
					Int16 data = this.windowDisposed.InsertEditor();
					this.currentQuery[3 * index + 1] = (byte)((255 * (ushort)data / 65535d) + 0.5);
				}
				for(int index = 0; index < length; index++)
				{
					Int16 data = this.windowDisposed.InsertEditor();
					this.currentQuery[3 * index + 2] = (byte)((255 * (ushort)data / 65535d) + 0.5);
				}
			}
		}

		/// <summary />
		internal void InsertStub()
		{
			if(this.ReplaceEditor.ContainsKey(TiffTag.TileOffsets))
			{
				IconDesigner pointers = this.ReplaceEditor[TiffTag.TileOffsets];
				if(pointers.BatchBuildPlugin == 1)
				{
					this.RegisterOptions = new uint[1];
					this.RegisterOptions[0] = pointers.OrderCondition;
					return;
				}

				if(!this.FitsInStream(pointers.OrderCondition, pointers.BatchBuildPlugin))
				{
					return;
				}

				this.windowDisposed.BatchBuildPlugin.Seek(pointers.OrderCondition, SeekOrigin.Begin);
				this.RegisterOptions = new uint[pointers.BatchBuildPlugin];
				for(int index = 0; index < pointers.BatchBuildPlugin; index++)
				{
					if(pointers.ConnectPage == ComponentTable.variableMap)
					{
						RegisterOptions[index] = this.windowDisposed.DeployAspect();
					}
					else
					{
						RegisterOptions[index] = this.windowDisposed.ConnectPage();
					}
				}
			}
		}

		/// <summary />
		internal void UncheckCommand()
		{
			if(this.ReplaceEditor.ContainsKey(TiffTag.TileByteCounts))
			{
				IconDesigner pointers = this.ReplaceEditor[TiffTag.TileByteCounts];
				if(pointers.BatchBuildPlugin == 1)
				{
					this.ShowActivator = new uint[1];
					this.ShowActivator[0] = pointers.OrderCondition;
					return;
				}

				if(!this.FitsInStream(pointers.OrderCondition, pointers.BatchBuildPlugin))
				{
					return;
				}

				this.windowDisposed.BatchBuildPlugin.Seek(pointers.OrderCondition, SeekOrigin.Begin);
				this.ShowActivator = new uint[pointers.BatchBuildPlugin];
				for(int index = 0; index < pointers.BatchBuildPlugin; index++)
				{
					if(pointers.ConnectPage == ComponentTable.variableMap)
					{
						ShowActivator[index] = this.windowDisposed.DeployAspect();
					}
					else
					{
						ShowActivator[index] = this.windowDisposed.ConnectPage();
					}
				}
			}
		}

		/// <summary />
		private bool FitsInStream(long offset, long length)
		{
			long available = this.windowDisposed.BatchBuildPlugin.Length;
			return offset >= 0 && length >= 0 && offset <= available && length <= available - offset;
		}

		/// <summary />
		internal PdfCosStream OrderStore(bool firstWindow)
		{
			IconDesigner tag = null;
			this.idInitialized = ClientToken.firstWindow;
			if(!this.ReplaceEditor.ContainsKey(TiffTag.PhotometricInterpretation))
			{
				throw new TiffDecodeException("Invalid TIFF frame, unknown colorspace.");
			}
			tag = this.ReplaceEditor[TiffTag.PhotometricInterpretation];
			this.idInitialized = (ClientToken)tag.OrderCondition;
			this.variableMap = TiffCompression.None;
			if(this.ReplaceEditor.ContainsKey(TiffTag.Compression))
			{
				IconDesigner photometric = this.ReplaceEditor[TiffTag.Compression];
				this.variableMap = (TiffCompression)photometric.OrderCondition;
			}
			this.propStoreSet = 1;
			if(this.ReplaceEditor.ContainsKey(TiffTag.SamplesPerPixel))
			{
				IconDesigner samplesPerPixel = this.ReplaceEditor[TiffTag.SamplesPerPixel];
				this.propStoreSet = (int)samplesPerPixel.OrderCondition;
			}

			PdfCosStream stream = this.SearchResource(this.variableMap, this.propStoreSet, this.idInitialized, firstWindow);

			switch(this.idInitialized)
			{
				case ClientToken.firstWindow:
				case ClientToken.variableMap:
					stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;

				case ClientToken.idInitialized:
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;

				case ClientToken.propStoreSet:
					if(this.ResolveDisk != null)
					{
						PdfCosStream internalStream = new PdfCosStream();
						internalStream[PdfNames.Filter] = PdfNames.FlateDecode;
                        internalStream.InternalStream = AddinLoader.BatchBuildPlugin(new MemoryStream(this.ResolveDisk));
						PdfCosArray list = new PdfCosArray();
						list.Add(PdfNames.Indexed);
						list.Add(PdfNames.DeviceRGB);
						list.Add(new PdfCosNumber((this.ResolveDisk.Length / 3) - 1));
						list.Add(internalStream);
                        stream[PdfNames.ColorSpace] = list;
					}
					else
					{
                        stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					}
					break;

				case ClientToken.sessionHeader:
                    stream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
					break;
			}
			return stream;
		}

		/// <summary />
		private PdfCosStream SearchResource(TiffCompression firstWindow, int variableMap, ClientToken idInitialized, bool propStoreSet)
		{
			PdfCosStream stream = null;
			if(!this.firstWindow)
			{
				stream = new PdfCosStream();
			}
			else
			{
                PartitionProvider provider = new PartitionProvider(this.windowDisposed.BatchBuildPlugin,
															this.managerDisposed != null ? false : propStoreSet);
                provider.rootCancel += new MethodScope(this.GenerateOptions);
				stream = provider;
			}

			stream[PdfNames.Subtype] = PdfNames.Image;
			stream[PdfNames.Width] = new PdfCosNumber(this.SelectAssembly);
			stream[PdfNames.Height] = new PdfCosNumber(this.InsertStream);
			if(this.RegisterOptions != null)
			{
				stream[PdfNames.BitsPerComponent] = new PdfCosNumber(this.RegisterOptions[0]);
			}
			else if(firstWindow == TiffCompression.CcittRle || firstWindow == TiffCompression.CcittGroup4Fax)
			{
				stream[PdfNames.BitsPerComponent] = new PdfCosNumber(1d);
			}
			else
			{
				throw new TiffDecodeException("BitsPerComponent cannot be determined for TIFF image.");
			}

			PdfBlockStream image = null;
			if(this.managerDisposed != null)
			{
				image = new PdfBlockStream();
			}

			PdfBlockStream attributes = new PdfBlockStream();
			switch(firstWindow)
			{
				case TiffCompression.None:
					if(!this.firstWindow)
					{
						if(this.managerDisposed != null)
						{
							for(int index = 0; index < this.activeWrapper.Count; index++)
							{
								PdfBlockStream binaryStream = this.TestMenuItem(new MemoryStream(this.activeWrapper[index]),
																				idInitialized,
																				image);

								binaryStream.WriteTo(attributes);
							}
						}
						else
						{
							for(int index = 0; index < this.activeWrapper.Count; index++)
							{
								attributes.Write(this.activeWrapper[index], 0, this.activeWrapper[index].Length);
							}
						}

                        attributes.Position = 0;

                        stream.InternalStream = AddinLoader.BatchBuildPlugin(attributes);
					}
                    
                    stream[PdfNames.Filter] = PdfNames.FlateDecode;
					break;

				case TiffCompression.AdobeDeflate:
				case TiffCompression.Deflate:
					if(!this.firstWindow)
					{
						for(int index = 0; index < this.activeWrapper.Count; index++)
						{
                            PdfBlockStream packedStream = AddinLoader.OrderCondition(new MemoryStream(this.activeWrapper[index]));

							if(this.managerDisposed != null)
							{
								packedStream = this.TestMenuItem(packedStream, idInitialized, image);
							}

							packedStream.WriteTo(attributes);
						}
                        attributes.Position = 0;
                        stream.InternalStream = AddinLoader.BatchBuildPlugin(attributes);
					}
                    stream[PdfNames.Filter] = PdfNames.FlateDecode;
					break;

				case TiffCompression.Lzw:
					if(!this.firstWindow)
					{
						PdfCosDictionary decodeParams = new PdfCosDictionary();
						decodeParams[PdfNames.Colors] = new PdfCosNumber(this.RegisterOptions.Length);
						decodeParams[PdfNames.BitsPerComponent] = new PdfCosNumber(this.RegisterOptions[0]);
						decodeParams[PdfNames.Columns] = stream[PdfNames.Width];
						decodeParams[PdfNames.Predictor] = new PdfCosNumber(2d);

                        DirectoryResolver decodeFilter = new DirectoryResolver(null);
						for(int index = 0; index < this.activeWrapper.Count; index++)
						{
							decodeFilter.BatchBuildPlugin(null, false);
                            PdfBlockStream packedStream = decodeFilter.ReplaceServer(new MemoryStream(this.activeWrapper[index]));
							if(variableMap == 2)
							{
								PdfBlockStream unpackedStream = new PdfBlockStream();
                                AddinLoader.ConnectDatabase(packedStream, decodeParams, unpackedStream);
								packedStream = unpackedStream;
							}

							if(this.managerDisposed != null)
							{
								packedStream = this.TestMenuItem(packedStream, idInitialized, image);
							}
							packedStream.WriteTo(attributes);
						}
                        attributes.Position = 0;
                        stream.InternalStream = AddinLoader.BatchBuildPlugin(attributes);
					}
                    stream[PdfNames.Filter] = PdfNames.FlateDecode;
					break;

				case TiffCompression.CcittGroup3Fax:
				case TiffCompression.CcittRle:
				case TiffCompression.CcittGroup4Fax:
					PdfCosDictionary parameters = new PdfCosDictionary();
					parameters[PdfNames.Columns] = new PdfCosNumber(this.SelectAssembly);
					parameters[PdfNames.K] = new PdfCosNumber(firstWindow == TiffCompression.CcittRle ? 0 : firstWindow == TiffCompression.CcittGroup3Fax ? 1 : -1);
					if(idInitialized == ClientToken.firstWindow)
					{
						parameters[PdfNames.BlackIs1] = new PdfCosBoolean(true);
					}

					if(!this.firstWindow)
					{
						if(firstWindow == TiffCompression.CcittGroup4Fax)
						{
							int filterAvailable = 0;
							int currentQuery = 1;
							if(this.ReplaceEditor.ContainsKey(TiffTag.RowsPerStrip))
							{
								filterAvailable = (int)this.ReplaceEditor[TiffTag.RowsPerStrip].OrderCondition;
							}
							if(this.ReplaceEditor.ContainsKey(TiffTag.FillOrder))
							{
								currentQuery = (int)this.ReplaceEditor[TiffTag.FillOrder].OrderCondition;
							}

							ActionEditor decoder = new ActionEditor(firstWindow,
																	this.SelectAssembly,
																	this.InsertStream,
																	filterAvailable,
																	this.activeWrapper,
																	currentQuery);
                            attributes = decoder.ReduceTemplate();
						}
						else
						{
							if(this.ReplaceEditor.ContainsKey(TiffTag.RowsPerStrip))
							{
								parameters[PdfNames.Rows] = new PdfCosNumber(this.ReplaceEditor[TiffTag.RowsPerStrip].OrderCondition);
							}

                            DeploymentHelper decoder = new DeploymentHelper(parameters);
							for(int index = 0; index < this.activeWrapper.Count; index++)
							{
								PdfBlockStream unpackedStream = new PdfBlockStream();
                                decoder.ShowClient(new MemoryStream(this.activeWrapper[index]), unpackedStream);
								unpackedStream.WriteTo(attributes);
                                decoder.ReducePane();
							}
							parameters[PdfNames.Rows] = null;
						}

						attributes.Position = 0;
                        CcittEncoder encoder = new CcittEncoder(this.SelectAssembly, this.InsertStream, attributes);
						stream.InternalStream = encoder.Encode();
					}

                    stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
					parameters[PdfNames.K] = new PdfCosNumber(-1d);
					parameters[PdfNames.BlackIs1] = new PdfCosBoolean(false);
					stream[PdfNames.DecodeParms] = parameters;
					break;
			}

			if((image != null && image.Length > 0) || (this.firstWindow && this.managerDisposed != null))
			{
				PdfCosStream subImage = null;
				if(this.firstWindow)
				{
                    PartitionProvider provider = new PartitionProvider(this.windowDisposed.BatchBuildPlugin, propStoreSet);
                    provider.rootCancel += new MethodScope(this.ConnectEditor);
					subImage = provider;
				}
				else
				{
					subImage = new PdfCosStream();
				}
				subImage[PdfNames.Width] = new PdfCosNumber(this.SelectAssembly);
				subImage[PdfNames.Height] = new PdfCosNumber(this.InsertStream);
				subImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8d);
				subImage[PdfNames.Subtype] = PdfNames.Image;

                subImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                subImage[PdfNames.Filter] = PdfNames.FlateDecode;
				if(!this.firstWindow)
				{
                    subImage.InternalStream = AddinLoader.BatchBuildPlugin(image);
				}
				stream[PdfNames.SMask] = subImage;
			}
			return stream;
		}

		/// <summary />
		private PdfBlockStream TestMenuItem(Stream packedStream, ClientToken idInitialized, Stream image)
		{
			PdfBlockStream unpackedStream = new PdfBlockStream();
			int pbufSize = 0;
			int ubufSize = 0;
			int uwidth = this.SelectAssembly;
			bool bImageIs00 = false;
			if(idInitialized == ClientToken.idInitialized)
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

			if(!bImageIs00)
			{
				image.SetLength(0);
			}

			return unpackedStream;
		}

		/// <summary />
		private void GenerateOptions(Stream stream, DeploymentLayout pointers, long position)
		{
            this.DisconnectDrive();

			if(this.nameCollection == null)
			{
				return;
			}

			byte[] readBuffer = new byte[1 << 20];
			byte[] colorBuffer = new byte[1 << 20];
			byte[] outputBuffer = new byte[5 << 20];
			MemoryStream output = new MemoryStream(outputBuffer);
			PcitureSettings compressor = new PcitureSettings(output, ActivityManager.firstWindow, ClientStack.activeWrapper);
			int colorLength = 0, readLength = 0;
			switch(this.variableMap)
			{
				case TiffCompression.None:
					pointers.ConnectDatabase.GenerateContext((int)position, 0);
					for(int strip = 0; strip < this.nameCollection.Length; strip++)
					{
						stream.Seek((long)this.nameCollection[strip], SeekOrigin.Begin);

						NetworkAttribute reader = new NetworkAttribute(stream, this.propStoreHeader[strip]);
						readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							if(this.managerDisposed != null)
							{
								colorLength = 0;
								for(int index = 0; index < readLength; index += 4)
								{
									colorBuffer[colorLength++] = readBuffer[index];
									colorBuffer[colorLength++] = readBuffer[index + 1];
									colorBuffer[colorLength++] = readBuffer[index + 2];
								}
								output.Position = 0;

                                compressor.RemoveSolution(colorBuffer, 0, colorLength);
								pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							}
							else
							{
								output.Position = 0;
                                compressor.RemoveSolution(readBuffer, 0, readLength);
								pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							}
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}
					}

					output.Position = 0;
					compressor.ReplaceEditor();
					compressor.CloneDevice();
					pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
					pointers.ConnectDatabase.UncheckCommand(pointers.BatchBuildPlugin);
					break;

				case TiffCompression.AdobeDeflate:
				case TiffCompression.Deflate:
					byte[] unpacked = null;
					long unpackedLength = 0;
					PdfMemoryStream inflated = new PdfMemoryStream(128 * 65536);
					PcitureSettings decompressor = new PcitureSettings(inflated, ActivityManager.variableMap, ClientStack.activeWrapper);
					pointers.ConnectDatabase.GenerateContext((int)position, 0);
					for(int strip = 0; strip < this.nameCollection.Length; strip++)
					{
						stream.Seek((long)this.nameCollection[strip], SeekOrigin.Begin);
						NetworkAttribute reader = new NetworkAttribute(stream, this.propStoreHeader[strip]);
						readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							inflated.Position = 0;
							decompressor.RemoveSolution(readBuffer, 0, readLength);
							unpacked = inflated.Buffer;
							unpackedLength = inflated.Position;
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

                                compressor.RemoveSolution(colorBuffer, 0, colorLength);
								pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							}
							else
							{
								output.Position = 0;

                                compressor.RemoveSolution(unpacked, 0, (int)unpackedLength);
								pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							}
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}

						inflated.Position = 0;
						decompressor.ReplaceEditor();
						decompressor.CloneDevice();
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

                                compressor.RemoveSolution(colorBuffer, 0, colorLength);
								pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							}
							else
							{
								output.Position = 0;

                                compressor.RemoveSolution(unpacked, 0, (int)unpackedLength);
								pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							}
						}
					}
					output.Position = 0;
					compressor.ReplaceEditor();
					compressor.CloneDevice();
					pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
					pointers.ConnectDatabase.UncheckCommand(pointers.BatchBuildPlugin);
					break;

				case TiffCompression.Lzw:

					MemoryStream temp = new MemoryStream(readBuffer);
					PdfMemoryStream decoded = new PdfMemoryStream(128 * 65536);
					DirectoryResolver decoder = new DirectoryResolver(null, true);

					int[] previous = new int[4];
					int rowPosition = 0, sampleIndex = 0;
					int pbufSize = 1;

					ClientToken colorSpace = this.idInitialized;
					switch(colorSpace)
					{
						case ClientToken.idInitialized:
							pbufSize = 3;
							break;
						case ClientToken.sessionHeader:
							pbufSize = 4;
							break;
					}

					if(this.managerDisposed != null)
					{
						pbufSize++;
					}

					int byteWidth = this.SelectAssembly;
					pointers.ConnectDatabase.GenerateContext((int)position, 0);

					for(int strip = 0; strip < this.nameCollection.Length; strip++)
					{
						previous[0] = previous[1] = previous[2] = previous[3] = 0;
						rowPosition = 0;
						sampleIndex = 0;

						decoder.BatchBuildPlugin(null, true);
						decoder.ConnectCondition();
						stream.Seek((long)this.nameCollection[strip], SeekOrigin.Begin);

						NetworkAttribute reader = new NetworkAttribute(stream, this.propStoreHeader[strip]);
						readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							temp.Position = 0;
							decoded.Position = 0;
							decoder.ConnectDatabase();
							decoder.ReplaceServer(temp, decoded);
							unpacked = decoded.Buffer;
							unpackedLength = decoded.Position;
							if(this.propStoreSet == 2)
							{
								for(int index = 0; index < unpackedLength; index++)
								{
									sampleIndex = index % pbufSize;
									unpacked[index] = (byte)((unpacked[index] + previous[sampleIndex]) % (2 << 7));
									previous[sampleIndex] = unpacked[index];
									rowPosition++;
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
                                compressor.RemoveSolution(colorBuffer, 0, colorLength);
								pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							}
							else
							{
								output.Position = 0;
                                compressor.RemoveSolution(unpacked, 0, (int)unpackedLength);
								pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							}
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}
					}

					output.Position = 0;
					compressor.ReplaceEditor();
					compressor.CloneDevice();
					pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
					pointers.ConnectDatabase.UncheckCommand(pointers.BatchBuildPlugin);
					break;
			}
		}

		/// <summary />
        private void ConnectEditor(Stream stream, DeploymentLayout pointers, long position)
		{
            if (this.nameCollection == null)
            {
                this.DisconnectDrive();
            }

            if (this.nameCollection == null)
			{
				return;
			}

			byte[] readBuffer = new byte[65536];
			byte[] alphaBuffer = new byte[65536];
			int alphaLength = 0;
			byte[] outputBuffer = new byte[90000];
			MemoryStream output = new MemoryStream(outputBuffer);
			PcitureSettings compressor = new PcitureSettings(output, ActivityManager.firstWindow, ClientStack.activeWrapper);
			switch(this.variableMap)
			{
				case TiffCompression.None:
					pointers.ConnectDatabase.GenerateContext((int)position, 0);
					for(int strip = 0; strip < this.nameCollection.Length; strip++)
					{
						stream.Seek((long)this.nameCollection[strip], SeekOrigin.Begin);

						NetworkAttribute reader = new NetworkAttribute(stream, this.propStoreHeader[strip]);
						int readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							alphaLength = 0;
							for(int index = 0; index < readLength; index += 4)
							{
								alphaBuffer[alphaLength++] = readBuffer[index + 3];
							}

							output.Position = 0;
                            compressor.RemoveSolution(alphaBuffer, 0, alphaLength);
							pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}
					}
					output.Position = 0;
					compressor.ReplaceEditor();
					compressor.CloneDevice();
					pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
					pointers.ConnectDatabase.UncheckCommand(pointers.BatchBuildPlugin);
					break;

				case TiffCompression.AdobeDeflate:
				case TiffCompression.Deflate:
					byte[] unpacked = null;
					long unpackedLength = 0;
					PdfMemoryStream inflated = new PdfMemoryStream(128 * 65536);
					PcitureSettings decompressor = new PcitureSettings(inflated, ActivityManager.variableMap, ClientStack.activeWrapper);
					pointers.ConnectDatabase.GenerateContext((int)position, 0);
					for(int strip = 0; strip < nameCollection.Length; strip++)
					{
						stream.Seek((long)nameCollection[strip], SeekOrigin.Begin);
						NetworkAttribute reader = new NetworkAttribute(stream, this.propStoreHeader[strip]);
						int readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							inflated.Position = 0;
							decompressor.RemoveSolution(readBuffer, 0, readLength);
							unpacked = inflated.Buffer;
							unpackedLength = inflated.Position;
							alphaLength = 0;
							for(int index = 0; index < unpackedLength; index += 4)
							{
								if(index + 3 < unpackedLength)
								{
									alphaBuffer[alphaLength++] = unpacked[index + 3];
								}
							}

							output.Position = 0;
                            compressor.RemoveSolution(alphaBuffer, 0, alphaLength);
							pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}

						inflated.Position = 0;
						decompressor.ReplaceEditor();
						decompressor.CloneDevice();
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
                            compressor.RemoveSolution(alphaBuffer, 0, alphaLength);
							pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
						}
					}

					output.Position = 0;
					compressor.ReplaceEditor();
					compressor.CloneDevice();
					pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
					pointers.ConnectDatabase.UncheckCommand(pointers.BatchBuildPlugin);
					break;

				case TiffCompression.Lzw:
					MemoryStream input = new MemoryStream(readBuffer);
					PdfMemoryStream decoded = new PdfMemoryStream(128 * 65536);
					DirectoryResolver decoder = new DirectoryResolver(null, true);
					int[] origPredictor = new int[4];
					int rowPosition = 0, sampleIndex = 0;
					int sampleCount = 3;

					if(this.managerDisposed != null)
					{
						sampleCount = 4;
					}

					int byteWidth = this.SelectAssembly;
					pointers.ConnectDatabase.GenerateContext((int)position, 0);

					for(int strip = 0; strip < this.nameCollection.Length; strip++)
					{
						origPredictor[0] = origPredictor[1] = origPredictor[2] = origPredictor[3] = 0;
						rowPosition = 0;
						sampleIndex = 0;

						decoder.BatchBuildPlugin(null, true);
						decoder.ConnectCondition();
						stream.Seek((long)this.nameCollection[strip], SeekOrigin.Begin);

						NetworkAttribute reader = new NetworkAttribute(stream, this.propStoreHeader[strip]);
						int readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						while(readLength > 0)
						{
							input.Position = 0;
							decoded.Position = 0;
							decoder.ReplaceServer(input, decoded);
							unpacked = decoded.Buffer;
							unpackedLength = decoded.Position;

							if(this.propStoreSet == 2)
							{
								for(int index = 0; index < unpackedLength; index++)
								{
									sampleIndex = index % sampleCount;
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
                            compressor.RemoveSolution(alphaBuffer, 0, alphaLength);
							pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
							readLength = reader.Read(readBuffer, 0, readBuffer.Length);
						}
					}
					output.Position = 0;
					compressor.ReplaceEditor();
					compressor.CloneDevice();
					pointers.ConnectDatabase.InsertStub(outputBuffer, 0, (int)output.Position, pointers.BatchBuildPlugin);
					pointers.ConnectDatabase.UncheckCommand(pointers.BatchBuildPlugin);
					break;
			}
		}
	}
}
