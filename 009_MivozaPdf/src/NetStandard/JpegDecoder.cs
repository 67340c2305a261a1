namespace Mivoza.Pdf.NetStandard {
	using System;
	using System.IO;
	using Mivoza.Pdf.Core;
	using Mivoza.Pdf.Graphics;
	using Mivoza.Pdf.Services;

	internal class JpegDecoder
	{
		private bool firstWindow;

		private bool variableMap;

		private int idInitialized;

		private int propStoreSet;

		private int windowDisposed;

		private int sessionHeader;

		private int activeWrapper;

		private bool rootCancel;

		private bool currentQuery;

		private int containerInstance;

		private int currentManager;

		private int addressCollection;

		private int firstVersion;

		private int pathCollection;

		private int activeOutput;

		private int previousId;

		private int messageHandle;

		private int firstLog;

		private int variableDisposed;

		private int outputEnabled;

		private int colorAvailable;

		private int reasonHandle;

		private Stream firstAddress;

		private bool versionEnabled;

		private const int activeManager = 4017;

		private const int firstLock = 799;

		private const int parentData = 3406;

		private const int idToken = 2276;

		private const int containerInitialized = 1567;

		private const int managerEnabled = 3784;

		private const int lastCaption = 5793;

		private const int captionSet = 2896;

		private const int wrapperList = 91881;

		private const int categoryCollection = -22553;

		private const int uriInstance = -46802;

		private const int parentFilter = 116130;

		private const int logLength = 256;

		private int logCollection;

		private int wrapperHeader;

		private int parentTimer;

		private int variableCache;

		private int optionsHandle;

		private TemplateInvoker[] nameCollection = new TemplateInvoker[4];

		private DockingPaneType propStoreHeader = new DockingPaneType();

		private short[][] managerDisposed = new short[4][];

		private AssemblyOptions[] firstUrl = new AssemblyOptions[4];

		private AssemblyOptions[] childVariable = new AssemblyOptions[4];

		private int[][][] filterAvailable = new int[4][][];

		private int[][] syncObjectID = new int[4][];

		private int[] uriHandle = new int[768];

		private static int[] uriCount = new int[64]
		{
			0, 1, 8, 16, 9, 2, 3, 10, 17, 24,
			32, 25, 18, 11, 4, 5, 12, 19, 26, 33,
			40, 48, 41, 34, 27, 20, 13, 6, 7, 14,
			21, 28, 35, 42, 49, 56, 57, 50, 43, 36,
			29, 22, 15, 23, 30, 37, 44, 51, 58, 59,
			52, 45, 38, 31, 39, 46, 53, 60, 61, 54,
			47, 55, 62, 63
		};

		internal int Width => wrapperHeader;

		internal int Height => parentTimer;

		internal int ComponentCount => variableCache;

		internal int Rotation => optionsHandle;

		internal bool InvertedCmyk => currentQuery;

		internal JpegDecoder(Stream firstWindow)
		{
			firstAddress = firstWindow;
			activeWrapper = -1;
			this.firstWindow = (variableMap = false);
			wrapperHeader = (parentTimer = 0);
			optionsHandle = 1;
			idInitialized = (propStoreSet = 0);
			variableCache = 0;
			pathCollection = 0;
			activeOutput = (previousId = (messageHandle = 0));
			filterAvailable[0] = new int[32][];
			filterAvailable[1] = new int[32][];
			filterAvailable[2] = new int[32][];
			filterAvailable[3] = new int[32][];
			managerDisposed[0] = new short[64];
			managerDisposed[1] = new short[64];
			managerDisposed[2] = new short[64];
			managerDisposed[3] = new short[64];
			firstUrl[0] = new AssemblyOptions();
			firstUrl[1] = new AssemblyOptions();
			firstUrl[2] = new AssemblyOptions();
			firstUrl[3] = new AssemblyOptions();
			childVariable[0] = new AssemblyOptions();
			childVariable[1] = new AssemblyOptions();
			childVariable[2] = new AssemblyOptions();
			childVariable[3] = new AssemblyOptions();
			int i;
			for (i = 0; i < 4; i++)
			{
				for (int j = 0; j < 32; j++)
				{
					filterAvailable[i][j] = null;
				}
				syncObjectID[i] = null;
			}
			if (logCollection == 0)
			{
				for (i = -256; i < 0; i++)
				{
					uriHandle[256 + i] = 0;
				}
				for (i = 0; i < 256; i++)
				{
					uriHandle[256 + i] = i;
				}
				for (i = 256; i < 512; i++)
				{
					uriHandle[256 + i] = 255;
				}
				logCollection = 1;
			}
		}

		internal void BeginDecode(bool cmyk)
		{
			versionEnabled = cmyk;
			this.firstWindow = (variableMap = false);
			wrapperHeader = (parentTimer = 0);
			variableCache = 0;
			currentManager = 0;
			addressCollection = 0;
			firstVersion = 0;
			rootCancel = false;
			currentQuery = false;
			containerInstance = 0;
			if (!ReadHeaders())
			{
				previousId = parentTimer;
				return;
			}
			if (variableCache == 1)
			{
				nameCollection[0].variableMap = (nameCollection[0].idInitialized = 1);
			}
			idInitialized = nameCollection[0].variableMap;
			propStoreSet = nameCollection[0].idInitialized;
			for (int i = 1; i < variableCache; i++)
			{
				if (nameCollection[i].variableMap > idInitialized)
				{
					idInitialized = nameCollection[i].variableMap;
				}
				if (nameCollection[i].idInitialized > propStoreSet)
				{
					propStoreSet = nameCollection[i].idInitialized;
				}
			}
			idInitialized *= 8;
			propStoreSet *= 8;
			if (activeWrapper == -1)
			{
				if (variableCache == 3)
				{
					if (rootCancel)
					{
						activeWrapper = 1;
					}
					else if (nameCollection[0].firstWindow == 82 && nameCollection[1].firstWindow == 71 && nameCollection[2].firstWindow == 66)
					{
						activeWrapper = 0;
					}
					else
					{
						activeWrapper = 1;
					}
				}
				else
				{
					activeWrapper = 0;
				}
			}
			if (this.firstWindow || !variableMap)
			{
				windowDisposed = (wrapperHeader + idInitialized - 1) / idInitialized * idInitialized;
				sessionHeader = (parentTimer + propStoreSet - 1) / propStoreSet * propStoreSet;
				for (int i = 0; i < variableCache; i++)
				{
					syncObjectID[i] = new int[windowDisposed * sessionHeader];
				}
				do
				{
					variableDisposed = 208;
					CleanPath();
					ExtractDatabase();
				}
				while (ReadHeaders());
				QuoteIcon();
				pathCollection = (activeOutput = (previousId = 0));
				return;
			}
			windowDisposed = (wrapperHeader + idInitialized - 1) / idInitialized * idInitialized;
			for (int i = 0; i < variableCache; i++)
			{
				for (int j = 0; j < propStoreSet; j++)
				{
					filterAvailable[i][j] = new int[windowDisposed];
				}
			}
			pathCollection = (activeOutput = (previousId = 0));
			messageHandle = propStoreSet;
			variableDisposed = 208;
			CleanPath();
		}

		internal void DecodeTo(Stream output, bool toArgb)
		{
			int componentCount = ((variableCache == 3 && versionEnabled) ? 4 : variableCache);
			if (toArgb)
			{
				byte[] pixel = new byte[componentCount];
				int[] buffer = ((object)output as PdfArgbStream).Buffer;
				if (versionEnabled)
				{
					double red = 0.0;
					double green = 0.0;
					double blue = 0.0;
					double[] cmyk = new double[4];
					for (int i = 0; i < wrapperHeader * parentTimer; i++)
					{
						ReadPixel(pixel, 0);
						cmyk[0] = pixel[0] / 255.0;
						cmyk[1] = pixel[1] / 255.0;
						cmyk[2] = pixel[2] / 255.0;
						cmyk[3] = pixel[3] / 255.0;
						PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref red, ref green, ref blue);
						byte r = (byte)(red * 255.0 + 0.5);
						byte g = (byte)(green * 255.0 + 0.5);
						byte b = (byte)(blue * 255.0 + 0.5);
						buffer[i] = -16777216 + (r << 16) + (g << 8) + b;
					}
					return;
				}
				for (int i = 0; i < wrapperHeader * parentTimer; i++)
				{
					ReadPixel(pixel, 0);
					buffer[i] = -16777216 + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
				}
				return;
			}
			byte[] row = new byte[componentCount * wrapperHeader];
			for (int y = 0; y < parentTimer; y++)
			{
				int offset = 0;
				for (int x = 0; x < wrapperHeader; x++)
				{
					ReadPixel(row, offset);
					offset += componentCount;
				}
				output.Write(row, 0, row.Length);
			}
		}

		internal void CheckDirectory()
		{
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 32; j++)
				{
					filterAvailable[i][j] = null;
				}
				syncObjectID[i] = null;
			}
		}

		internal int FormatOutline()
		{
			if (previousId >= parentTimer)
			{
				return -1;
			}
			int value;
			if (firstWindow || !variableMap)
			{
				value = syncObjectID[pathCollection][previousId * windowDisposed + activeOutput];
				if (++pathCollection == variableCache)
				{
					pathCollection = 0;
					if (++activeOutput == wrapperHeader)
					{
						activeOutput = 0;
						previousId++;
					}
				}
			}
			else
			{
				if (messageHandle >= propStoreSet)
				{
					if (!InsertDisk())
					{
						previousId = parentTimer;
						return -1;
					}
					pathCollection = 0;
					activeOutput = 0;
					messageHandle = 0;
				}
				value = filterAvailable[pathCollection][messageHandle][activeOutput];
				if (++pathCollection == variableCache)
				{
					pathCollection = 0;
					if (++activeOutput == wrapperHeader)
					{
						activeOutput = 0;
						previousId++;
						messageHandle++;
						if (previousId == parentTimer)
						{
							OrderNode();
						}
					}
				}
			}
			return value;
		}

		internal void ReadPixel(byte[] firstWindow, int variableMap)
		{
			if (previousId >= parentTimer)
			{
				return;
			}
			if (this.firstWindow || !this.variableMap)
			{
				for (int i = 0; i < variableCache; i++)
				{
					firstWindow[i + variableMap] = (byte)syncObjectID[i][previousId * windowDisposed + activeOutput];
				}
				pathCollection = 0;
				if (++activeOutput == wrapperHeader)
				{
					activeOutput = 0;
					previousId++;
				}
				return;
			}
			if (messageHandle >= propStoreSet)
			{
				if (!InsertDisk())
				{
					previousId = parentTimer;
					return;
				}
				pathCollection = 0;
				activeOutput = 0;
				messageHandle = 0;
			}
			for (int i = 0; i < variableCache; i++)
			{
				firstWindow[i + variableMap] = (byte)filterAvailable[i][messageHandle][activeOutput];
			}
			pathCollection = 0;
			if (++activeOutput == wrapperHeader)
			{
				activeOutput = 0;
				previousId++;
				messageHandle++;
				if (previousId == parentTimer)
				{
					OrderNode();
				}
			}
		}

		private int EditMenu()
		{
			if (previousId >= parentTimer)
			{
				return -1;
			}
			if (firstWindow || !variableMap)
			{
				return syncObjectID[pathCollection][previousId * windowDisposed + activeOutput];
			}
			if (messageHandle >= propStoreSet)
			{
				if (!InsertDisk())
				{
					previousId = parentTimer;
					return -1;
				}
				pathCollection = 0;
				activeOutput = 0;
				messageHandle = 0;
			}
			return filterAvailable[pathCollection][messageHandle][activeOutput];
		}

		private void CleanPath()
		{
			reasonHandle = 0;
			firstLog = containerInstance;
			for (int i = 0; i < variableCache; i++)
			{
				nameCollection[i].windowDisposed = 0;
			}
			outputEnabled = 0;
		}

		private bool InsertDisk()
		{
			int[] coefficients = new int[64];
			int[] samples = new int[64];
			for (int x = 0; x < wrapperHeader; x += idInitialized)
			{
				if (containerInstance > 0 && firstLog == 0)
				{
					if (IncreaseResource() != variableDisposed)
					{
						return false;
					}
					if (++variableDisposed == 216)
					{
						variableDisposed = 208;
					}
					CleanPath();
				}
				for (int component = 0; component < variableCache; component++)
				{
					int blockWidth = idInitialized / nameCollection[component].variableMap;
					int blockHeight = propStoreSet / nameCollection[component].idInitialized;
					int scaleX = blockWidth / 8;
					int scaleY = blockHeight / 8;
					for (int row = 0; row < propStoreSet; row += blockHeight)
					{
						for (int column = 0; column < idInitialized; column += blockWidth)
						{
							if (!BatchBuildImage(firstUrl[propStoreHeader.idInitialized[component]], childVariable[propStoreHeader.propStoreSet[component]], ref nameCollection[component].windowDisposed, coefficients))
							{
								return false;
							}
							SearchDockingPane(managerDisposed[nameCollection[component].propStoreSet], coefficients, samples);
							int offset = x + column;
							if (scaleX == 1 && scaleY == 1)
							{
								for (int line = 0, k = 0; line < 8; line++, k += 8)
								{
									int[] target = filterAvailable[component][row + line];
									for (int s = 0; s < 8; s++)
									{
										target[offset + s] = samples[k + s];
									}
								}
							}
							else if (scaleX == 2 && scaleY == 2)
							{
								for (int line = 0, k = 0; line < 16; line += 2, k += 8)
								{
									int[] upper = filterAvailable[component][row + line];
									int[] lower = filterAvailable[component][row + line + 1];
									for (int s = 0; s < 8; s++)
									{
										upper[offset + 2 * s] = upper[offset + 2 * s + 1] = lower[offset + 2 * s] = lower[offset + 2 * s + 1] = samples[k + s];
									}
								}
							}
							else
							{
								int k = 0;
								for (int line = 0, rowOffset = 0; line < 8; line++, rowOffset += scaleY)
								{
									for (int s = 0, columnOffset = 0; s < 8; s++, columnOffset += scaleX)
									{
										for (int dy = 0; dy < scaleY; dy++)
										{
											for (int dx = 0; dx < scaleX; dx++)
											{
												filterAvailable[component][row + rowOffset + dy][offset + columnOffset + dx] = samples[k];
											}
										}
										k++;
									}
								}
							}
						}
					}
				}
				firstLog--;
				if (activeWrapper != 0)
				{
					if (variableCache == 3)
					{
						for (int row = 0; row < propStoreSet; row++)
						{
							for (int column = 0; column < idInitialized; column++)
							{
								int luma = filterAvailable[0][row][x + column];
								int cb = filterAvailable[1][row][x + column] - 128;
								int cr = filterAvailable[2][row][x + column] - 128;
								int red = (luma << 16) + wrapperList * cr + 32768 >> 16;
								filterAvailable[0][row][x + column] = uriHandle[logLength + red];
								int green = (luma << 16) + categoryCollection * cb + uriInstance * cr + 32768 >> 16;
								filterAvailable[1][row][x + column] = uriHandle[logLength + green];
								int blue = (luma << 16) + parentFilter * cb + 32768 >> 16;
								filterAvailable[2][row][x + column] = uriHandle[logLength + blue];
							}
						}
					}
					else if (variableCache == 4)
					{
						for (int row = 0; row < propStoreSet; row++)
						{
							for (int column = 0; column < idInitialized; column++)
							{
								int luma = filterAvailable[0][row][x + column];
								int cb = filterAvailable[1][row][x + column] - 128;
								int cr = filterAvailable[2][row][x + column] - 128;
								int red = (luma << 16) + wrapperList * cr + 32768 >> 16;
								filterAvailable[0][row][x + column] = 255 - uriHandle[logLength + red];
								int green = (luma << 16) + categoryCollection * cb + uriInstance * cr + 32768 >> 16;
								filterAvailable[1][row][x + column] = 255 - uriHandle[logLength + green];
								int blue = (luma << 16) + parentFilter * cb + 32768 >> 16;
								filterAvailable[2][row][x + column] = 255 - uriHandle[logLength + blue];
							}
						}
					}
				}
			}
			return true;
		}

		private void ExtractDatabase()
		{
			int[] coefficients = new int[64];
			int stepX;
			int stepY;
			int component;
			if (propStoreHeader.variableMap == 1)
			{
				for (component = 0; component < variableCache; component++)
				{
					if (propStoreHeader.firstWindow[component])
					{
						break;
					}
				}
				stepX = idInitialized / nameCollection[component].variableMap;
				stepY = propStoreSet / nameCollection[component].idInitialized;
			}
			else
			{
				stepX = idInitialized;
				stepY = propStoreSet;
			}
			for (int y = 0; y < parentTimer; y += stepY)
			{
				for (int x = 0; x < wrapperHeader; x += stepX)
				{
					if (containerInstance > 0 && firstLog == 0)
					{
						if (IncreaseResource() != variableDisposed)
						{
							return;
						}
						if (++variableDisposed == 216)
						{
							variableDisposed = 208;
						}
						CleanPath();
					}
					for (component = 0; component < variableCache; component++)
					{
						if (!propStoreHeader.firstWindow[component])
						{
							continue;
						}
						int blockWidth = idInitialized / nameCollection[component].variableMap;
						int blockHeight = propStoreSet / nameCollection[component].idInitialized;
						int scaleY = blockHeight / 8;
						for (int row = 0; row < stepY; row += blockHeight)
						{
							for (int column = 0; column < stepX; column += blockWidth)
							{
								int[] plane = syncObjectID[component];
								int index = (y + row) * windowDisposed + (x + column);
								for (int line = 0, k = 0; line < 8; line++, k += 8)
								{
									for (int s = 0; s < 8; s++)
									{
										coefficients[k + s] = plane[index + s];
									}
									index += windowDisposed * scaleY;
								}
								if (firstWindow)
								{
									if (!HideTreeNode(firstUrl[propStoreHeader.idInitialized[component]], childVariable[propStoreHeader.propStoreSet[component]], ref nameCollection[component].windowDisposed, coefficients))
									{
										return;
									}
								}
								else if (!BatchBuildImage(firstUrl[propStoreHeader.idInitialized[component]], childVariable[propStoreHeader.propStoreSet[component]], ref nameCollection[component].windowDisposed, coefficients))
								{
									return;
								}
								plane = syncObjectID[component];
								index = (y + row) * windowDisposed + (x + column);
								for (int line = 0, k = 0; line < 8; line++, k += 8)
								{
									for (int s = 0; s < 8; s++)
									{
										plane[index + s] = coefficients[k + s];
									}
									index += windowDisposed * scaleY;
								}
							}
						}
					}
					firstLog--;
				}
			}
		}

		private bool BatchBuildImage(AssemblyOptions firstWindow, AssemblyOptions variableMap, ref int idInitialized, int[] propStoreSet)
		{
			int size = OpenPath(firstWindow);
			if (size == 9999)
			{
				return false;
			}
			int value;
			if (size > 0)
			{
				value = DeletePackage(size);
				if (value == 9999)
				{
					return false;
				}
			}
			else
			{
				value = 0;
			}
			propStoreSet[0] = idInitialized = idInitialized + value;
			for (int i = 1; i < 64; i++)
			{
				propStoreSet[i] = 0;
			}
			int index = 1;
			while (index < 64)
			{
				int run = 0;
				int symbol = OpenPath(variableMap);
				while (symbol == 240 && run < 48)
				{
					run += 16;
					symbol = OpenPath(variableMap);
				}
				if (symbol == 9999)
				{
					return false;
				}
				if (symbol == 0)
				{
					break;
				}
				run += symbol >> 4 & 15;
				size = symbol & 15;
				value = DeletePackage(size);
				if (value == 9999)
				{
					return false;
				}
				index += run;
				if (index < 64)
				{
					int position = uriCount[index++];
					propStoreSet[position] = value;
				}
			}
			return true;
		}

		private bool HideTreeNode(AssemblyOptions firstWindow, AssemblyOptions variableMap, ref int idInitialized, int[] propStoreSet)
		{
			int size;
			int value;
			int bit;
			int position;
			int count;
			int index = propStoreHeader.windowDisposed;
			if (index == 0)
			{
				if (propStoreHeader.nameCollection == 0)
				{
					size = OpenPath(firstWindow);
					if (size == 9999)
					{
						return false;
					}
					if (size > 0)
					{
						value = DeletePackage(size);
						if (value == 9999)
						{
							return false;
						}
					}
					else
					{
						value = 0;
					}
					propStoreSet[0] += (idInitialized = idInitialized + value) << propStoreHeader.propStoreHeader;
				}
				else
				{
					bit = ViewNetwork();
					if (bit == -1)
					{
						return false;
					}
					propStoreSet[0] += bit << propStoreHeader.propStoreHeader;
				}
				index++;
			}
			if (propStoreHeader.sessionHeader == 0)
			{
				return true;
			}
			if (outputEnabled > 0)
			{
				while (index <= propStoreHeader.sessionHeader)
				{
					position = uriCount[index++];
					if (propStoreSet[position] != 0)
					{
						bit = ViewNetwork();
						if (bit == -1)
						{
							return false;
						}
						if (bit != 0)
						{
							propStoreSet[position] += 1 << propStoreHeader.propStoreHeader;
						}
					}
				}
				outputEnabled--;
				return true;
			}
			while (index <= propStoreHeader.sessionHeader)
			{
				int symbol = OpenPath(variableMap);
				if (symbol == 9999)
				{
					return false;
				}
				if (symbol == 240)
				{
					count = 0;
					while (count < 16)
					{
						if (index > 63)
						{
							return false;
						}
						position = uriCount[index++];
						if (propStoreSet[position] == 0)
						{
							count++;
						}
						else
						{
							bit = ViewNetwork();
							if (bit == -1)
							{
								return false;
							}
							if (bit != 0)
							{
								propStoreSet[position] += 1 << propStoreHeader.propStoreHeader;
							}
						}
					}
				}
				else if ((symbol & 15) == 0)
				{
					int run = symbol >> 4;
					outputEnabled = 0;
					for (count = 0; count < run; count++)
					{
						bit = ViewNetwork();
						if (bit == -1)
						{
							return false;
						}
						outputEnabled = outputEnabled << 1 | bit;
					}
					outputEnabled += 1 << run;
					while (index <= propStoreHeader.sessionHeader)
					{
						position = uriCount[index++];
						if (propStoreSet[position] != 0)
						{
							bit = ViewNetwork();
							if (bit == -1)
							{
								return false;
							}
							if (bit != 0)
							{
								propStoreSet[position] += 1 << propStoreHeader.propStoreHeader;
							}
						}
					}
					outputEnabled--;
					return true;
				}
				else
				{
					int run = symbol >> 4 & 15;
					size = symbol & 15;
					value = DeletePackage(size);
					if (value == 9999)
					{
						return false;
					}
					count = 0;
					do
					{
						if (index > 63)
						{
							return false;
						}
						position = uriCount[index++];
						while (propStoreSet[position] != 0)
						{
							bit = ViewNetwork();
							if (bit == -1)
							{
								return false;
							}
							if (bit != 0)
							{
								propStoreSet[position] += 1 << propStoreHeader.propStoreHeader;
							}
							if (index > 63)
							{
								return false;
							}
							position = uriCount[index++];
						}
						count++;
					}
					while (count <= run);
					propStoreSet[position] = value << propStoreHeader.propStoreHeader;
				}
			}
			return true;
		}

		private void QuoteIcon()
		{
			int[] coefficients = new int[64];
			int[] samples = new int[64];
			for (int y = 0; y < sessionHeader; y += propStoreSet)
			{
				for (int x = 0; x < windowDisposed; x += idInitialized)
				{
					for (int component = 0; component < variableCache; component++)
					{
						short[] table = managerDisposed[nameCollection[component].propStoreSet];
						int blockWidth = idInitialized / nameCollection[component].variableMap;
						int blockHeight = propStoreSet / nameCollection[component].idInitialized;
						int scaleX = blockWidth / 8;
						int scaleY = blockHeight / 8;
						for (int row = 0; row < propStoreSet; row += blockHeight)
						{
							for (int column = 0; column < idInitialized; column += blockWidth)
							{
								int[] plane = syncObjectID[component];
								int index = (y + row) * windowDisposed + (x + column);
								for (int line = 0, k = 0; line < 8; line++, k += 8)
								{
									for (int s = 0; s < 8; s++)
									{
										coefficients[k + s] = plane[index + s];
									}
									index += windowDisposed * scaleY;
								}
								SearchDockingPane(table, coefficients, samples);
								plane = syncObjectID[component];
								index = (y + row) * windowDisposed + (x + column);
								if (scaleX == 1 && scaleY == 1)
								{
									for (int line = 0, k = 0; line < 8; line++, k += 8)
									{
										for (int s = 0; s < 8; s++)
										{
											plane[index + s] = samples[k + s] & 255;
										}
										index += windowDisposed;
									}
								}
								else if (scaleX == 2 && scaleY == 2)
								{
									int lower = index + windowDisposed;
									for (int line = 0, k = 0; line < 16; line += 2, k += 8)
									{
										for (int s = 0; s < 8; s++)
										{
											plane[index + 2 * s] = plane[index + 2 * s + 1] = plane[lower + 2 * s] = plane[lower + 2 * s + 1] = samples[k + s] & 255;
										}
										index += windowDisposed * 2;
										lower += windowDisposed * 2;
									}
								}
								else
								{
									int k = 0;
									for (int line = 0; line < 8; line++)
									{
										for (int s = 0, columnOffset = 0; s < 8; s++, columnOffset += scaleX)
										{
											int target = index + columnOffset;
											for (int dy = 0; dy < scaleY; dy++)
											{
												for (int dx = 0; dx < scaleX; dx++)
												{
													plane[target + dx] = samples[k] & 255;
												}
												target += windowDisposed;
											}
											k++;
										}
										index += windowDisposed * scaleY;
									}
								}
							}
						}
					}
					if (activeWrapper != 0)
					{
						if (variableCache == 3)
						{
							for (int row = 0; row < propStoreSet; row++)
							{
								int[] first = syncObjectID[0];
								int[] second = syncObjectID[1];
								int[] third = syncObjectID[2];
								int index = (y + row) * windowDisposed + x;
								for (int column = 0; column < idInitialized; column++, index++)
								{
									int luma = first[index];
									int cb = second[index] - 128;
									int cr = third[index] - 128;
									int red = (luma << 16) + wrapperList * cr + 32768 >> 16;
									first[index] = uriHandle[logLength + red];
									int green = (luma << 16) + categoryCollection * cb + uriInstance * cr + 32768 >> 16;
									second[index] = uriHandle[logLength + green];
									int blue = (luma << 16) + parentFilter * cb + 32768 >> 16;
									third[index] = uriHandle[logLength + blue];
								}
							}
						}
						else if (variableCache == 4)
						{
							for (int row = 0; row < propStoreSet; row++)
							{
								int[] first = syncObjectID[0];
								int[] second = syncObjectID[1];
								int[] third = syncObjectID[2];
								int index = (y + row) * windowDisposed + x;
								for (int column = 0; column < idInitialized; column++, index++)
								{
									int luma = first[index];
									int cb = second[index] - 128;
									int cr = third[index] - 128;
									int red = (luma << 16) + wrapperList * cr + 32768 >> 16;
									first[index] = 255 - uriHandle[logLength + red];
									int green = (luma << 16) + categoryCollection * cb + uriInstance * cr + 32768 >> 16;
									second[index] = 255 - uriHandle[logLength + green];
									int blue = (luma << 16) + parentFilter * cb + 32768 >> 16;
									third[index] = 255 - uriHandle[logLength + blue];
								}
							}
						}
					}
				}
			}
		}

		private void SearchDockingPane(short[] firstWindow, int[] variableMap, int[] idInitialized)
		{
			int t0, t1, t2, t3, t4, t5, t6, t7, tmp;
			for (int j = 0; j < 64; j++)
			{
				variableMap[j] *= firstWindow[j];
			}
			for (int j = 0; j < 64; j += 8)
			{
				if (variableMap[j + 1] == 0 && variableMap[j + 2] == 0 && variableMap[j + 3] == 0 && variableMap[j + 4] == 0 && variableMap[j + 5] == 0 && variableMap[j + 6] == 0 && variableMap[j + 7] == 0)
				{
					tmp = lastCaption * variableMap[j] + 512 >> 10;
					variableMap[j] = tmp;
					variableMap[j + 1] = tmp;
					variableMap[j + 2] = tmp;
					variableMap[j + 3] = tmp;
					variableMap[j + 4] = tmp;
					variableMap[j + 5] = tmp;
					variableMap[j + 6] = tmp;
					variableMap[j + 7] = tmp;
				}
				else
				{
					t0 = lastCaption * variableMap[j] + 128 >> 8;
					t1 = lastCaption * variableMap[j + 4] + 128 >> 8;
					t2 = variableMap[j + 2];
					t3 = variableMap[j + 6];
					t4 = captionSet * (variableMap[j + 1] - variableMap[j + 7]) + 128 >> 8;
					t7 = captionSet * (variableMap[j + 1] + variableMap[j + 7]) + 128 >> 8;
					t5 = variableMap[j + 3] << 4;
					t6 = variableMap[j + 5] << 4;
					tmp = t0 - t1 + 1 >> 1;
					t0 = t0 + t1 + 1 >> 1;
					t1 = tmp;
					tmp = t2 * managerEnabled + t3 * containerInitialized + 128 >> 8;
					t2 = t2 * containerInitialized - t3 * managerEnabled + 128 >> 8;
					t3 = tmp;
					tmp = t4 - t6 + 1 >> 1;
					t4 = t4 + t6 + 1 >> 1;
					t6 = tmp;
					tmp = t7 + t5 + 1 >> 1;
					t5 = t7 - t5 + 1 >> 1;
					t7 = tmp;
					tmp = t0 - t3 + 1 >> 1;
					t0 = t0 + t3 + 1 >> 1;
					t3 = tmp;
					tmp = t1 - t2 + 1 >> 1;
					t1 = t1 + t2 + 1 >> 1;
					t2 = tmp;
					tmp = t4 * idToken + t7 * parentData + 2048 >> 12;
					t4 = t4 * parentData - t7 * idToken + 2048 >> 12;
					t7 = tmp;
					tmp = t5 * firstLock + t6 * activeManager + 2048 >> 12;
					t5 = t5 * activeManager - t6 * firstLock + 2048 >> 12;
					t6 = tmp;
					variableMap[j] = t0 + t7;
					variableMap[j + 7] = t0 - t7;
					variableMap[j + 1] = t1 + t6;
					variableMap[j + 6] = t1 - t6;
					variableMap[j + 2] = t2 + t5;
					variableMap[j + 5] = t2 - t5;
					variableMap[j + 3] = t3 + t4;
					variableMap[j + 4] = t3 - t4;
				}
			}
			for (int j = 0; j < 8; j++)
			{
				if (variableMap[j + 8] == 0 && variableMap[j + 16] == 0 && variableMap[j + 24] == 0 && variableMap[j + 32] == 0 && variableMap[j + 40] == 0 && variableMap[j + 48] == 0 && variableMap[j + 56] == 0)
				{
					tmp = lastCaption * variableMap[j] + 8192 >> 14;
					variableMap[j] = tmp;
					variableMap[j + 8] = tmp;
					variableMap[j + 16] = tmp;
					variableMap[j + 24] = tmp;
					variableMap[j + 32] = tmp;
					variableMap[j + 40] = tmp;
					variableMap[j + 48] = tmp;
					variableMap[j + 56] = tmp;
				}
				else
				{
					t0 = lastCaption * variableMap[j] + 2048 >> 12;
					t1 = lastCaption * variableMap[j + 32] + 2048 >> 12;
					t2 = variableMap[j + 16];
					t3 = variableMap[j + 48];
					t4 = captionSet * (variableMap[j + 8] - variableMap[j + 56]) + 2048 >> 12;
					t7 = captionSet * (variableMap[j + 8] + variableMap[j + 56]) + 2048 >> 12;
					t5 = variableMap[j + 24];
					t6 = variableMap[j + 40];
					tmp = t0 - t1 + 1 >> 1;
					t0 = t0 + t1 + 1 >> 1;
					t1 = tmp;
					tmp = t2 * managerEnabled + t3 * containerInitialized + 2048 >> 12;
					t2 = t2 * containerInitialized - t3 * managerEnabled + 2048 >> 12;
					t3 = tmp;
					tmp = t4 - t6 + 1 >> 1;
					t4 = t4 + t6 + 1 >> 1;
					t6 = tmp;
					tmp = t7 + t5 + 1 >> 1;
					t5 = t7 - t5 + 1 >> 1;
					t7 = tmp;
					tmp = t0 - t3 + 1 >> 1;
					t0 = t0 + t3 + 1 >> 1;
					t3 = tmp;
					tmp = t1 - t2 + 1 >> 1;
					t1 = t1 + t2 + 1 >> 1;
					t2 = tmp;
					tmp = t4 * idToken + t7 * parentData + 2048 >> 12;
					t4 = t4 * parentData - t7 * idToken + 2048 >> 12;
					t7 = tmp;
					tmp = t5 * firstLock + t6 * activeManager + 2048 >> 12;
					t5 = t5 * activeManager - t6 * firstLock + 2048 >> 12;
					t6 = tmp;
					variableMap[j] = t0 + t7;
					variableMap[j + 56] = t0 - t7;
					variableMap[j + 8] = t1 + t6;
					variableMap[j + 48] = t1 - t6;
					variableMap[j + 16] = t2 + t5;
					variableMap[j + 40] = t2 - t5;
					variableMap[j + 24] = t3 + t4;
					variableMap[j + 32] = t3 - t4;
				}
			}
			for (int j = 0; j < 64; j++)
			{
				int index = 384 + (variableMap[j] + 8 >> 4);
				if (index >= 0 && index < uriHandle.Length)
				{
					idInitialized[j] = uriHandle[index];
				}
			}
		}

		private int OpenPath(AssemblyOptions firstWindow)
		{
			short code = 0;
			int bit;
			int length = 0;
			do
			{
				if ((bit = ViewNetwork()) == -1)
				{
					return 9999;
				}
				code = (short)((code << 1) + bit);
				length++;
				if (code - firstWindow.variableMap[length] < firstWindow.idInitialized[length])
				{
					code -= firstWindow.variableMap[length];
					return firstWindow.propStoreSet[firstWindow.firstWindow[length] + code];
				}
			}
			while (length < 16);
			return 9999;
		}

		private int DeletePackage(int firstWindow)
		{
			int value = 0;
			for (int i = 0; i < firstWindow; i++)
			{
				int bit;
				if ((bit = ViewNetwork()) == -1)
				{
					return 9999;
				}
				value = (value << 1) + bit;
			}
			if (value < 1 << firstWindow - 1)
			{
				value -= (1 << firstWindow) - 1;
			}
			return value;
		}

		private int ViewNetwork()
		{
			if (reasonHandle == 0)
			{
				int value;
				if ((value = FormatPath()) == -1)
				{
					return -1;
				}
				if (value == 255)
				{
					int next;
					do
					{
						next = FormatPath();
					}
					while (next == 255);
					if (next != 0)
					{
						return -1;
					}
				}
				colorAvailable = value;
				reasonHandle = 8;
			}
			int result = colorAvailable >> reasonHandle - 1 & 1;
			reasonHandle--;
			return result;
		}

		internal bool ReadHeaders()
		{
			bool scanFound = false;
			while (!scanFound)
			{
				int marker = IncreaseResource();
				switch (marker)
				{
				case -1:
					return false;
				case 192:
				case 193:
					if (!RebuildForm())
					{
						return false;
					}
					break;
				case 194:
					if (!ToggleDrive())
					{
						return false;
					}
					break;
				case 196:
					if (!ResolvePciture())
					{
						return false;
					}
					break;
				case 216:
					break;
				case 217:
					return false;
				case 218:
					if (!ToggleCondition())
					{
						return false;
					}
					scanFound = true;
					break;
				case 219:
					if (!DisposeBitmap())
					{
						return false;
					}
					break;
				case 221:
					if (!DetachVector())
					{
						return false;
					}
					break;
				case 224:
					if (!ConnectNetwork())
					{
						return false;
					}
					break;
				case 225:
					AttachStub();
					break;
				case 238:
					if (!CopyMemory())
					{
						return false;
					}
					break;
				default:
					if (marker >= 224)
					{
						int length = ShowXmlFile() - 2;
						for (int i = 0; i < length; i++)
						{
							FormatPath();
						}
					}
					else
					{
						return false;
					}
					break;
				}
			}
			return true;
		}

		private bool RebuildForm()
		{
			ShowXmlFile();
			int precision = FormatPath();
			parentTimer = ShowXmlFile();
			wrapperHeader = ShowXmlFile();
			variableCache = FormatPath();
			if (variableCache <= 0 || variableCache > 4)
			{
				variableCache = 0;
				return false;
			}
			if (precision != 8)
			{
				return false;
			}
			for (int i = 0; i < variableCache; i++)
			{
				nameCollection[i] = new TemplateInvoker();
				nameCollection[i].firstWindow = FormatPath();
				int sampling = FormatPath();
				nameCollection[i].variableMap = sampling >> 4 & 15;
				nameCollection[i].idInitialized = sampling & 15;
				nameCollection[i].propStoreSet = FormatPath();
				if (nameCollection[i].variableMap < 1 || nameCollection[i].variableMap > 4 || nameCollection[i].idInitialized < 1 || nameCollection[i].idInitialized > 4 || nameCollection[i].propStoreSet < 0 || nameCollection[i].propStoreSet >= 4)
				{
					return false;
				}
			}
			firstWindow = false;
			return true;
		}

		private bool ToggleDrive()
		{
			ShowXmlFile();
			int precision = FormatPath();
			parentTimer = ShowXmlFile();
			wrapperHeader = ShowXmlFile();
			variableCache = FormatPath();
			if (variableCache <= 0 || variableCache > 4)
			{
				variableCache = 0;
				return false;
			}
			if (precision != 8)
			{
				return false;
			}
			for (int i = 0; i < variableCache; i++)
			{
				nameCollection[i] = new TemplateInvoker();
				nameCollection[i].firstWindow = FormatPath();
				int sampling = FormatPath();
				nameCollection[i].variableMap = sampling >> 4 & 15;
				nameCollection[i].idInitialized = sampling & 15;
				nameCollection[i].propStoreSet = FormatPath();
				if (nameCollection[i].variableMap < 1 || nameCollection[i].variableMap > 4 || nameCollection[i].idInitialized < 1 || nameCollection[i].idInitialized > 4 || nameCollection[i].propStoreSet < 0 || nameCollection[i].propStoreSet >= 4)
				{
					return false;
				}
			}
			firstWindow = true;
			return true;
		}

		private bool ToggleCondition()
		{
			int length = ShowXmlFile() - 2;
			propStoreHeader.variableMap = FormatPath();
			if (propStoreHeader.variableMap <= 0 || propStoreHeader.variableMap > 4)
			{
				propStoreHeader.variableMap = 0;
				return false;
			}
			if (propStoreHeader.variableMap > variableCache)
			{
				return false;
			}
			length--;
			if (length != 2 * propStoreHeader.variableMap + 3)
			{
				return false;
			}
			variableMap = propStoreHeader.variableMap == variableCache;
			int component;
			int tables;
			for (component = 0; component < variableCache; component++)
			{
				propStoreHeader.firstWindow[component] = false;
			}
			for (int i = 0; i < propStoreHeader.variableMap; i++)
			{
				int id = FormatPath();
				if (id == nameCollection[i].firstWindow)
				{
					component = i;
				}
				else
				{
					for (component = 0; component < variableCache; component++)
					{
						if (id == nameCollection[component].firstWindow)
						{
							break;
						}
					}
					if (component == variableCache)
					{
						return false;
					}
				}
				propStoreHeader.firstWindow[component] = true;
				tables = FormatPath();
				propStoreHeader.idInitialized[component] = tables >> 4 & 15;
				propStoreHeader.propStoreSet[component] = tables & 15;
				if (propStoreHeader.idInitialized[component] >= 4 || propStoreHeader.propStoreSet[component] >= 4)
				{
					return false;
				}
			}
			propStoreHeader.windowDisposed = FormatPath();
			propStoreHeader.sessionHeader = FormatPath();
			if (propStoreHeader.windowDisposed > 63 || propStoreHeader.sessionHeader > 63)
			{
				return false;
			}
			tables = FormatPath();
			propStoreHeader.nameCollection = tables >> 4 & 15;
			propStoreHeader.propStoreHeader = tables & 15;
			return true;
		}

		private bool DisposeBitmap()
		{
			int length = ShowXmlFile() - 2;
			while (length > 0)
			{
				int info = FormatPath();
				int precision = info >> 4 & 15;
				int table = info & 15;
				if (precision > 1 || table >= 4)
				{
					return false;
				}
				if (table == currentManager)
				{
					currentManager = table + 1;
				}
				for (int i = 0; i < 64; i++)
				{
					if (precision != 0)
					{
						managerDisposed[table][uriCount[i]] = (short)ShowXmlFile();
					}
					else
					{
						managerDisposed[table][uriCount[i]] = (short)FormatPath();
					}
				}
				if (precision != 0)
				{
					length -= 129;
				}
				else
				{
					length -= 65;
				}
			}
			return true;
		}

		private bool ResolvePciture()
		{
			int length = ShowXmlFile() - 2;
			while (length > 0)
			{
				int info = FormatPath();
				length--;
				if ((info & 15) >= 4)
				{
					return false;
				}
				AssemblyOptions table;
				if ((info & 16) != 0)
				{
					info &= 15;
					if (info >= firstVersion)
					{
						firstVersion = info + 1;
					}
					table = childVariable[info];
				}
				else
				{
					info &= 15;
					if (info >= addressCollection)
					{
						addressCollection = info + 1;
					}
					table = firstUrl[info];
				}
				int total = 0;
				short code = 0;
				for (int bits = 1; bits <= 16; bits++)
				{
					int count = FormatPath();
					table.firstWindow[bits] = total;
					table.variableMap[bits] = code;
					table.idInitialized[bits] = (short)count;
					total += count;
					code = (short)(code + count << 1);
				}
				length -= 16;
				if (total > table.propStoreSet.Length)
				{
					return false;
				}
				for (int i = 0; i < total; i++)
				{
					table.propStoreSet[i] = FormatPath();
				}
				length -= total;
			}
			return true;
		}

		private bool DetachVector()
		{
			if (ShowXmlFile() != 4)
			{
				return false;
			}
			containerInstance = ShowXmlFile();
			return true;
		}

		private bool ConnectNetwork()
		{
			char[] identifier = new char[5];
			int length = ShowXmlFile();
			length -= 2;
			if (length >= 5)
			{
				for (int i = 0; i < 5; i++)
				{
					int value;
					if ((value = FormatPath()) == -1)
					{
						return false;
					}
					identifier[i] = (char)value;
				}
				length -= 5;
				if (identifier[0] == 'J' && identifier[1] == 'F' && identifier[2] == 'I' && identifier[3] == 'F' && identifier[4] == 0)
				{
					rootCancel = true;
				}
			}
			while (length > 0)
			{
				if (FormatPath() == -1)
				{
					return false;
				}
				length--;
			}
			return true;
		}

		private bool CopyMemory()
		{
			char[] identifier = new char[12];
			int length = ShowXmlFile();
			if (length < 14)
			{
				return false;
			}
			for (int i = 0; i < 12; i++)
			{
				int value;
				if ((value = FormatPath()) == -1)
				{
					return false;
				}
				identifier[i] = (char)value;
			}
			string text = new string(identifier);
			if (text.IndexOf("Adobe") == -1)
			{
				return false;
			}
			activeWrapper = identifier[11];
			currentQuery = true;
			for (int i = 14; i < length; i++)
			{
				if (FormatPath() == -1)
				{
					return false;
				}
			}
			return true;
		}

		private void AttachStub()
		{
			byte[] header = new byte[64];
			int dataLength = PdfNumberReader.ReadUShort(firstAddress, header) - 2;
			if (dataLength < 0)
			{
				return;
			}
			byte[] data = new byte[dataLength];
			firstAddress.Read(data, 0, data.Length);
			MemoryStream stream = new MemoryStream(data);
			stream.Read(header, 0, 4);
			if (header[0] != 69 || header[1] != 120 || header[2] != 105 || header[3] != 102)
			{
				return;
			}
			if (PdfNumberReader.ReadUShort(stream, header) != 0)
			{
				return;
			}
			long position = stream.Position;
			TiffFile directories = new TiffFile();
			directories.Read(stream, position, false, false);
			TiffEntry entry = null;
			if (directories.Directories[0].Entries.TryGetValue(TiffTag.Orientation, out entry))
			{
				optionsHandle = (int)entry.Value;
			}
		}

		private bool OrderNode()
		{
			if (IncreaseResource() != 217)
			{
				return false;
			}
			return true;
		}

		private int IncreaseResource()
		{
			int marker;
			while (true)
			{
				marker = FormatPath();
				if (marker != 255 && marker != -1)
				{
					continue;
				}
				do
				{
					marker = FormatPath();
				}
				while (marker == 255);
				if (marker != 0)
				{
					break;
				}
			}
			return marker;
		}

		private int ShowXmlFile()
		{
			int high;
			if ((high = FormatPath()) == -1)
			{
				return -1;
			}
			int low;
			if ((low = FormatPath()) == -1)
			{
				return -1;
			}
			return (high << 8) + low;
		}

		private int FormatPath()
		{
			return firstAddress.ReadByte();
		}
	}
}
