using System;
using System.IO;
namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Reads a printer font metric file and turns its header, extension table, face name and width
	/// table into a font description.
	/// </summary>
	internal class TreeNodeTree
	{
		internal TreeNodeTree(string fileName)
		{
			this.fileName = fileName;
		}

		protected string fileName;

		/// <summary>
		/// The header is read first because it holds the offsets that the extension, face name and
		/// width reads seek to; each later read repositions the stream itself, so their order does
		/// not depend on the previous read ending in the right place.
		/// </summary>
		internal AfmFontMetrics InsertPath(Stream buffer)
		{
			LittleEndianDataReader bufferCopy = new LittleEndianDataReader(buffer);
			StoreDesigner header = ReadHeader(bufferCopy);
			DatabaseManager extension = ReadExtension(bufferCopy, (long)header.versionEnabled);
			string name = ReadFaceName(bufferCopy, (long)header.containerInitialized);
			int[] offsets;
			// With no face name in the file, the name falls back to the file name without its
			// directory and extension, e.g. "C:\\fonts\\abc.pfm" gives "abc".
			if (name == "")
			{
				int dotPos = fileName.LastIndexOf("\\");
				// With no backslash, LastIndexOf returns -1 and the name starts at 0; otherwise it
				// starts just after the separator.
				dotPos = (dotPos == -1) ? 0 : (dotPos + 1);
				int dotPosEx = fileName.LastIndexOf(".");
				// With no dot, the name runs to the end of the file name.
				dotPosEx = (dotPosEx == -1) ? fileName.Length : dotPosEx;
				name = fileName.Substring(dotPos, dotPosEx - dotPos);
			}
			offsets = ReadWidths(bufferCopy, (long)header.activeManager, header.pathCollection, header.activeOutput);
			AfmFontMetrics immage = new AfmFontMetrics();
			immage.FontName = name;
			immage.IsFixedPitch = ((header.firstVersion & 1) == 1 || header.filterAvailable == header.syncObjectID);
			immage.Ascender = header.propStoreHeader;
			immage.CapHeight = extension.idInitialized;
			immage.Descender = extension.sessionHeader;
			// The bounding box is derived from header and extension values, e.g. an extension
			// value of 700 gives a second entry of -705.
			immage.FontBBox = new double[] { (immage.IsFixedPitch ? -20 : -100), -(extension.sessionHeader + 5), header.syncObjectID + 10, header.propStoreHeader + 5 };
			immage.ItalicAngle = extension.nameCollection / 10f;
			immage.StdVW = 80;
			immage.XHeight = extension.propStoreSet;
			immage.FirstChar = header.pathCollection;
			immage.LastChar = header.activeOutput;
			double replyServer = 0;
			// The width table covers codes from the first to the last character inclusive, so
			// offsets index from zero at the first character.
			for (int index = header.pathCollection; index <= header.activeOutput; index++)
			{
				immage.Widths[index] = (double)offsets[index - header.pathCollection];
				// The width of code 32 is kept separately; it stays 0 when 32 lies outside the
				// character range.
				if (index == 32)
					replyServer = offsets[index - header.pathCollection];
			}
			immage.SpaceWidth = replyServer;
			return immage;
		}

		/// <summary>
		/// Field order must match the byte layout of the file header exactly, since each call
		/// consumes the next value from the stream.
		/// </summary>
		private StoreDesigner ReadHeader(StreamDataReader reader)
		{
			return new StoreDesigner()
			{
				firstWindow = reader.ReadUInt16(),
				variableMap = reader.ReadUInt32(),
				idInitialized = reader.ReadBytes(60),
				propStoreSet = reader.ReadUInt16(),
				windowDisposed = reader.ReadUInt16(),
				sessionHeader = reader.ReadUInt16(),
				nameCollection = reader.ReadUInt16(),
				propStoreHeader = reader.ReadUInt16(),
				activeWrapper = reader.ReadUInt16(),
				rootCancel = reader.ReadUInt16(),
				currentQuery = (byte)reader.ReadByte(),
				containerInstance = (byte)reader.ReadByte(),
				managerDisposed = (byte)reader.ReadByte(),
				currentManager = reader.ReadUInt16(),
				firstUrl = (byte)reader.ReadByte(),
				childVariable = reader.ReadUInt16(),
				addressCollection = reader.ReadUInt16(),
				firstVersion = (byte)reader.ReadByte(),
				filterAvailable = reader.ReadUInt16(),
				syncObjectID = reader.ReadUInt16(),
				pathCollection = (byte)reader.ReadByte(),
				activeOutput = (byte)reader.ReadByte(),
				previousId = (byte)reader.ReadByte(),
				messageHandle = (byte)reader.ReadByte(),
				firstLog = reader.ReadUInt16(),
				variableDisposed = reader.ReadUInt32(),
				outputEnabled = reader.ReadUInt32(),
				colorAvailable = reader.ReadUInt32(),
				reasonHandle = reader.ReadUInt32(),
				firstAddress = reader.ReadUInt16(),
				versionEnabled = reader.ReadUInt32(),
				activeManager = reader.ReadUInt32(),
				firstLock = reader.ReadUInt32(),
				parentData = reader.ReadUInt32(),
				idToken = reader.ReadUInt32(),
				containerInitialized = reader.ReadUInt32(),
			};
		}

		/// <summary>
		/// Seeks to the extension offset named in the header; fields are then read in file order.
		/// </summary>
		private DatabaseManager ReadExtension(StreamDataReader reader, long offset)
		{
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			var extension = new DatabaseManager
			{
				firstWindow = reader.ReadUInt16(),
				variableMap = reader.ReadBytes(12),
				idInitialized = reader.ReadUInt16(),
				propStoreSet = reader.ReadUInt16(),
				windowDisposed = reader.ReadUInt16(),
				sessionHeader = reader.ReadUInt16(),
				nameCollection = reader.ReadInt16(),
				propStoreHeader = reader.ReadInt16(),
				activeWrapper = reader.ReadInt16(),
				rootCancel = reader.ReadInt16(),
				currentQuery = reader.ReadInt16(),
				containerInstance = reader.ReadInt16(),
				managerDisposed = reader.ReadInt16(),
			};
			return extension;
		}

		/// <summary>
		/// Reads a fixed 256-byte block and keeps the bytes before the first zero; with no zero,
		/// all 256 bytes are used.
		/// </summary>
		private string ReadFaceName(StreamDataReader reader, long offset)
		{
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			byte[] bytes = reader.ReadBytes(256);
			int len = 0;
			while (len < 256)
			{
				if (bytes[len] == 0)
					break;
				len++;
			}
			return WinAnsiEncoding.Instance.ConnectDatabase(bytes, 0, len);
		}

		/// <summary>
		/// Holds one width per code from start to end inclusive, e.g. start 32 and end 255 gives
		/// 224 entries; an end below start throws on the negative length.
		/// </summary>
		private int[] ReadWidths(StreamDataReader reader, long offset, byte start, byte end)
		{
			var widths = new int[end - start + 1];
			reader.BaseStream.Seek(offset, SeekOrigin.Begin);
			for (int i = 0; i < widths.Length; i++)
				widths[i] = reader.ReadUInt16();
			return widths;
		}
	}
}
