using System;
using DockingPaneAttribute = Mivoza.Pdf.NetStandard.SelectionService;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Mivoza.Pdf.Render.NetStandard
{
	internal partial class GroupScope
	{
		private string firstWindow;

		private GroupScope variableMap;

		private bool idInitialized;

		private List<MenuItemFactory> propStoreSet;

		private List<DiskSite> windowDisposed;

		private List<ushort> sessionHeader;

		internal string OrderCondition
		{
			get
			{
				return firstWindow;
			}
			set
			{
				firstWindow = value;
			}
		}

		internal GroupScope BatchBuildPlugin
		{
			get
			{
				return variableMap;
			}
			set
			{
				variableMap = value;
			}
		}

		internal bool ConnectDatabase
		{
			get
			{
				return idInitialized;
			}
			set
			{
				idInitialized = value;
			}
		}

		internal List<MenuItemFactory> ConnectCondition => propStoreSet;

		internal List<DiskSite> ReplaceServer => windowDisposed;

		internal List<ushort> TestBitmap => sessionHeader;

		internal GroupScope()
		{
			propStoreSet = new List<MenuItemFactory>();
			windowDisposed = new List<DiskSite>();
			sessionHeader = new List<ushort>();
		}

		private bool RemoveSolution(ushort firstWindow)
		{
			if (sessionHeader.Count >= 65536)
			{
				return false;
			}
			sessionHeader.Add(firstWindow);
			return true;
		}

		internal void ReplaceEditor(ushort firstWindow, ushort variableMap, BookmarkService idInitialized, ushort propStoreSet)
		{
			if (firstWindow > variableMap)
			{
				return;
			}
			if (variableMap - firstWindow > 16383)
			{
				ReplaceEditor(firstWindow, (ushort)(firstWindow + 16383), idInitialized, propStoreSet);
				ReplaceEditor((ushort)(firstWindow + 16383), variableMap, idInitialized, (ushort)(propStoreSet + 16383));
				return;
			}
			DiskSite item = new DiskSite
			{
				ReplaceComponent = firstWindow,
				ConnectPage = (ushort)(variableMap - firstWindow),
				BatchBuildPlugin = idInitialized,
				ConnectDatabase = propStoreSet
			};
			windowDisposed.Add(item);
		}

		internal void CloneDevice(ushort firstWindow, ushort variableMap, ushort idInitialized)
		{
			BookmarkService num;
			if (variableMap - firstWindow != 0)
			{
				num = BookmarkService.variableMap;
			}
			else
			{
				num = BookmarkService.firstWindow;
			}
			ReplaceEditor(firstWindow, variableMap, num, idInitialized);
		}

		internal void UpdateBuilder()
		{
			if (windowDisposed.Count <= 1)
			{
				return;
			}
			windowDisposed.Sort(DiskSite.ConnectCondition);
			int num = 0;
			int num2 = 1;
			DiskSite diskSite2 = windowDisposed[num2];
			while (num2 < windowDisposed.Count)
			{
				if (windowDisposed[num2].BatchBuildPlugin == BookmarkService.propStoreSet)
				{
					windowDisposed[++num] = windowDisposed[num2];
				}
				else if (windowDisposed[num].OrderCondition + 1 == windowDisposed[num2].ReplaceComponent)
				{
					if (windowDisposed[num].OrderCondition - windowDisposed[num].ReplaceComponent + windowDisposed[num].ConnectDatabase + 1 == windowDisposed[num2].ConnectDatabase)
					{
						if ((windowDisposed[num].BatchBuildPlugin == BookmarkService.firstWindow || windowDisposed[num].BatchBuildPlugin == BookmarkService.variableMap) && windowDisposed[num2].OrderCondition - windowDisposed[num].ReplaceComponent <= 16383)
						{
							windowDisposed[num].BatchBuildPlugin = BookmarkService.variableMap;
							windowDisposed[num].ConnectPage = (ushort)(windowDisposed[num2].OrderCondition - windowDisposed[num].ReplaceComponent);
						}
						else if (windowDisposed[num].BatchBuildPlugin == BookmarkService.idInitialized && windowDisposed[num2].BatchBuildPlugin == BookmarkService.firstWindow && windowDisposed[num2].OrderCondition - windowDisposed[num].ReplaceComponent <= 16383)
						{
							if (RemoveSolution(windowDisposed[num2].ConnectDatabase))
							{
								windowDisposed[num].ConnectPage = (ushort)(windowDisposed[num2].OrderCondition - windowDisposed[num].ReplaceComponent);
							}
							else
							{
								windowDisposed[++num] = windowDisposed[num2];
							}
						}
						else if (windowDisposed[num].BatchBuildPlugin == BookmarkService.idInitialized && windowDisposed[num2].BatchBuildPlugin == BookmarkService.variableMap)
						{
							windowDisposed[++num] = windowDisposed[num2];
						}
						else
						{
							windowDisposed[++num] = windowDisposed[num2];
						}
					}
					else if (windowDisposed[num].BatchBuildPlugin == BookmarkService.firstWindow && windowDisposed[num2].BatchBuildPlugin == BookmarkService.firstWindow)
					{
						if (!RemoveSolution(windowDisposed[num].ConnectDatabase) | !RemoveSolution(windowDisposed[num2].ConnectDatabase))
						{
							windowDisposed[++num] = windowDisposed[num2];
						}
						else
						{
							windowDisposed[num].BatchBuildPlugin = BookmarkService.idInitialized;
							windowDisposed[num].ConnectPage = (ushort)(windowDisposed[num2].OrderCondition - windowDisposed[num].ReplaceComponent);
							windowDisposed[num].ConnectDatabase = (ushort)(sessionHeader.Count - 2);
						}
					}
					else if (windowDisposed[num].BatchBuildPlugin == BookmarkService.idInitialized && windowDisposed[num2].BatchBuildPlugin == BookmarkService.firstWindow && windowDisposed[num2].OrderCondition - windowDisposed[num].ReplaceComponent <= 16383)
					{
						if (!RemoveSolution(windowDisposed[num2].ConnectDatabase))
						{
							windowDisposed[++num] = windowDisposed[num2];
						}
						else
						{
							windowDisposed[num].ConnectPage = (ushort)(windowDisposed[num2].OrderCondition - windowDisposed[num].ReplaceComponent);
						}
					}
					else
					{
						windowDisposed[++num] = windowDisposed[num2];
					}
				}
				else
				{
					windowDisposed[++num] = windowDisposed[num2];
				}
				num2++;
			}
			windowDisposed.RemoveRange(num + 1, windowDisposed.Count - num - 1);
		}

		internal int ResolveDisk(byte[] firstWindow, int variableMap, out int idInitialized)
		{
			int num = 0;
			int num2 = Math.Min(firstWindow.Length - variableMap, 4);
			for (int i = 0; i < num2; i++)
			{
				num = (num << 8) | firstWindow[i + variableMap];
				for (int j = 0; j < propStoreSet.Count; j++)
				{
					if (propStoreSet[j].DeployAspect == i + 1 && num >= propStoreSet[j].ReplaceComponent && num <= propStoreSet[j].ConnectPage)
					{
						idInitialized = i + 1;
						return num;
					}
				}
			}
			idInitialized = 1;
			return 0;
		}

		internal int RegisterOptions(int firstWindow)
		{
			int num = 0;
			int num2 = windowDisposed.Count - 1;
			while (num <= num2)
			{
				int num3 = (num + num2) >> 1;
				if (firstWindow < windowDisposed[num3].ReplaceComponent)
				{
					num2 = num3 - 1;
				}
				else if (firstWindow > windowDisposed[num3].OrderCondition)
				{
					num = num3 + 1;
				}
				else
				{
					int num4 = firstWindow - windowDisposed[num3].ReplaceComponent + windowDisposed[num3].ConnectDatabase;
					if (windowDisposed[num3].BatchBuildPlugin == BookmarkService.idInitialized)
					{
						if (num4 >= sessionHeader.Count)
						{
							return -1;
						}
						return sessionHeader[num4];
					}
					if (windowDisposed[num3].BatchBuildPlugin == BookmarkService.propStoreSet)
					{
						return -1;
					}
					return num4;
				}
			}
			if (variableMap != null)
			{
				return variableMap.RegisterOptions(firstWindow);
			}
			return -1;
		}

		internal int ShowActivator(int firstWindow, int[] variableMap)
		{
			int num = 0;
			int num2 = windowDisposed.Count - 1;
			while (num <= num2)
			{
				int num3 = (num + num2) >> 1;
				if (firstWindow < windowDisposed[num3].ReplaceComponent)
				{
					num2 = num3 - 1;
				}
				else if (firstWindow > windowDisposed[num3].OrderCondition)
				{
					num = num3 + 1;
				}
				else
				{
					int num4 = firstWindow - windowDisposed[num3].ReplaceComponent + windowDisposed[num3].ConnectDatabase;
					if (windowDisposed[num3].BatchBuildPlugin == BookmarkService.idInitialized)
					{
						if (num4 >= sessionHeader.Count)
						{
							return 0;
						}
						variableMap[0] = sessionHeader[num4];
						return 1;
					}
					if (windowDisposed[num3].BatchBuildPlugin != BookmarkService.propStoreSet)
					{
						variableMap[0] = num4;
						return 1;
					}
					int connectDatabase = windowDisposed[num3].ConnectDatabase;
					if (connectDatabase >= sessionHeader.Count)
					{
						return 0;
					}
					int num5 = Math.Min(sessionHeader[connectDatabase], Math.Min(sessionHeader.Count - connectDatabase - 1, variableMap.Length));
					for (int i = 0; i < num5; i++)
					{
						variableMap[i] = sessionHeader[connectDatabase + i + 1];
					}
					return num5;
				}
			}
			if (this.variableMap != null)
			{
				return this.variableMap.ShowActivator(firstWindow, variableMap);
			}
			return 0;
		}

		internal static GroupScope SelectAssembly(bool firstWindow, int variableMap)
		{
			GroupScope groupScope = new GroupScope();
			string obj2 = "Identity-";
			string text;
			if (!firstWindow)
			{
				text = "V";
			}
			else
			{
				text = "H";
			}
			groupScope.OrderCondition = obj2 + text;
			groupScope.ConnectDatabase = firstWindow;
			groupScope.ConnectCondition.Add(new MenuItemFactory((ushort)variableMap, 0, ushort.MaxValue));
			groupScope.CloneDevice(0, ushort.MaxValue, 0);
			groupScope.UpdateBuilder();
			return groupScope;
		}

		internal static GroupScope InsertStream(Mivoza.Pdf.Core.Cos.PdfCosStream firstWindow)
		{
			GroupScope groupScope = new GroupScope();
			groupScope.ConnectDatabase = true;
			byte[] array = new byte[16384];
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			Mivoza.Pdf.Core.PdfBlockStream pdfBlockStream = firstWindow.DecodedStream as Mivoza.Pdf.Core.PdfBlockStream;
			bool flag4 = false;
			int num = 0;
			int num2 = 0;
			ushort[] array2 = new ushort[128];
			BookmarkInfo bookmarkInfo = new BookmarkInfo(pdfBlockStream);
			DockingPaneAttribute dockingPaneAttribute = DockingPaneAttribute.firstUrl;
			while (!flag4)
			{
				num = bookmarkInfo.ReadTokenData(array, out dockingPaneAttribute);
				if (num < 0 || dockingPaneAttribute == DockingPaneAttribute.firstUrl)
				{
					flag4 = true;
					break;
				}
				string text = Encoding.UTF8.GetString(array, 0, num).Trim();
				if (text == "begincodespacerange")
				{
					flag3 = true;
					num2 = 0;
					continue;
				}
				if (text == "endcodespacerange")
				{
					flag3 = false;
					continue;
				}
				if (text == "begincidchar")
				{
					flag = true;
					num2 = 0;
					continue;
				}
				if (text == "begincidrange")
				{
					flag2 = true;
					num2 = 0;
					continue;
				}
				if (text == "endcidchar")
				{
					flag = false;
					continue;
				}
				if (text == "endcidrange")
				{
					flag2 = false;
					continue;
				}
				if (flag3)
				{
					array2[num2++] = DisposeDockingPane(array, num);
					array2[num2++] = (ushort)num;
					if (num2 == 4)
					{
						groupScope.ConnectCondition.Add(new MenuItemFactory(array2[1], array2[0], array2[2]));
						num2 = 0;
					}
					continue;
				}
				if (!flag && !flag2)
				{
					continue;
				}
				if (dockingPaneAttribute == DockingPaneAttribute.messageHandle)
				{
					array2[num2++] = DisposeDockingPane(array, num);
				}
				else
				{
					array2[num2++] = (ushort)NavigateDockingPane(array, num);
				}
				array2[num2++] = (ushort)num;
				if (num2 == 4)
				{
					if (flag)
					{
						groupScope.ReplaceEditor(array2[0], array2[0], BookmarkService.firstWindow, array2[2]);
						num2 = 0;
					}
					else if (!flag2)
					{
						num2 = 0;
					}
				}
				if (num2 == 6)
				{
					if (flag2)
					{
						groupScope.ReplaceEditor(array2[0], array2[2], BookmarkService.variableMap, array2[4]);
					}
					num2 = 0;
				}
			}
			groupScope.UpdateBuilder();
			return groupScope;
		}

		private static int UncheckRegistry(Stream firstWindow, byte[] variableMap)
		{
			int num = 0;
			int num2 = 0;
			bool num3 = false;
			while (num < variableMap.Length)
			{
				num2 = firstWindow.ReadByte();
				if (num2 == -1)
				{
					break;
				}
				if (num2 == 32 || num2 == 10 || num2 == 13 || num2 == 9)
				{
					if (num3)
					{
						break;
					}
					continue;
				}
				variableMap[num++] = (byte)num2;
				num3 = true;
			}
			return num;
		}

		private static ushort DisposeDockingPane(byte[] firstWindow, int variableMap)
		{
			ushort num = 0;
			if (variableMap == 1)
			{
				return firstWindow[0];
			}
			if (variableMap == 2)
			{
				return (ushort)((firstWindow[0] << 8) | firstWindow[1]);
			}
			return num;
		}

		private static int NavigateDockingPane(byte[] firstWindow, int variableMap)
		{
			int num = 0;
			int num2 = 1;
			for (int num3 = variableMap - 1; num3 >= 0; num3--)
			{
				num += (firstWindow[num3] - 48) * num2;
				num2 *= 10;
			}
			return num;
		}

		internal static GroupScope ListEmulator(string firstWindow)
		{
			GroupScope result = null;
			switch (firstWindow)
			{
			case "/Adobe-CNS1-UCS2":
				result = DisconnectDrive();
				break;
			case "/90ms-RKSJ-V":
				result = OrderStore();
				break;
			case "/Adobe-Korea1-UCS2":
				result = InsertStub();
				break;
			case "/Adobe-Japan1-UCS2":
			case "/Adobe-Japan2-UCS2":
				result = GenerateContext();
				break;
			case "/GBK-EUC-H":
				result = GenerateOptions();
				break;
			case "/UniKS-UTF16-H":
				result = QuotePlugin();
				break;
			case "/Adobe-GB1-UCS2":
				result = ToggleEmulator();
				break;
			case "/KSCpc-EUC-H":
				result = EnableQueue();
				break;
			case "/UniJIS-UTF16-H":
				result = ConnectEditor();
				break;
			case "/83pv-RKSJ-H":
				result = UncheckCommand();
				break;
			case "/UniGB-UTF16-H":
				result = TestMenuItem();
				break;
			case "/UniJIS-UCS2-H":
				result = ConnectEditor();
				break;
			case "/UniGB-UCS2-H":
				result = SearchResource();
				break;
			case "/90ms-RKSJ-H":
				result = OrderStore();
				break;
			default:
				throw new NotSupportedException();
			}
			return result;
		}

		/// <summary>
		/// The predefined CMaps are read from Adobe's CMap files in the folder the environment
		/// variable SKETCHCHIM_CMAPS names (Debian's poppler-data folder when it is not set), one
		/// subfolder per character collection.
		/// </summary>
		private static GroupScope LoadPredefined(string collection, string name)
		{
			string folder = Environment.GetEnvironmentVariable("SKETCHCHIM_CMAPS");
			string path = Path.Combine(string.IsNullOrEmpty(folder) ? "/usr/share/poppler/cMap" : folder, collection, name);
			Mivoza.Pdf.Core.PdfBlockStream data = new Mivoza.Pdf.Core.PdfBlockStream();
			byte[] bytes = File.ReadAllBytes(path);
			data.Write(bytes, 0, bytes.Length);
			data.Position = 0;
			Mivoza.Pdf.Core.Cos.PdfCosStream stream = new Mivoza.Pdf.Core.Cos.PdfCosStream();
			stream.InternalStream = data;
			return InsertStream(stream);
		}

		private static GroupScope DisconnectDrive() => LoadPredefined("Adobe-CNS1", "Adobe-CNS1-UCS2");

		private static GroupScope OrderStore() => LoadPredefined("Adobe-Japan1", "90ms-RKSJ-H");

		private static GroupScope InsertStub() => LoadPredefined("Adobe-Korea1", "Adobe-Korea1-UCS2");

		private static GroupScope GenerateContext() => LoadPredefined("Adobe-Japan1", "Adobe-Japan1-UCS2");

		private static GroupScope GenerateOptions() => LoadPredefined("Adobe-GB1", "GBK-EUC-H");

		private static GroupScope QuotePlugin() => LoadPredefined("Adobe-Korea1", "UniKS-UTF16-H");

		private static GroupScope ToggleEmulator() => LoadPredefined("Adobe-GB1", "Adobe-GB1-UCS2");

		private static GroupScope EnableQueue() => LoadPredefined("Adobe-Korea1", "KSCpc-EUC-H");

		private static GroupScope ConnectEditor() => LoadPredefined("Adobe-Japan1", "UniJIS-UCS2-H");

		private static GroupScope UncheckCommand() => LoadPredefined("Adobe-Japan1", "83pv-RKSJ-H");

		private static GroupScope TestMenuItem() => LoadPredefined("Adobe-GB1", "UniGB-UTF16-H");

		private static GroupScope SearchResource() => LoadPredefined("Adobe-GB1", "UniGB-UCS2-H");
	}
}
