/*
 * Reads the tag table that follows the ICC header and maps each tag signature to a decoded IccTag.
 * WriteTo lays out the count, the 12-byte entries and the tag data after the header again. The
 * entries list keeps table order for writing, and the dictionary holds the tags by signature.
 */
namespace Mivoza.Pdf.NetStandard
{
	using System.IO;
	using System.Collections.Generic;

	internal class IccTagTable : Dictionary<object, object>
	{
		private static readonly int CountOffset;
		
		private static readonly int EntriesOffset;
		
		private readonly int count;
		
		static IccTagTable()
		{
			// IccHeader.Size is 128, so the count sits at 128 and the first entry at 132.
			CountOffset = IccHeader.Size;
			EntriesOffset = CountOffset + 4;
		}
		
		private readonly List<object> entries = new List<object>(10);
		
		protected internal IccTagTable(byte[] data)
		{
			this.count = IccByteConverter.ReadInt32(data, IccTagTable.CountOffset);
			int position = IccTagTable.EntriesOffset;
			for (int i = 0; i < this.count; i++)
			{
				int tag = IccByteConverter.ReadInt32(data, position);
				int offset = IccByteConverter.ReadInt32(data, position + 4);
				int size = IccByteConverter.ReadInt32(data, position + 8);
				this.entries.Add(new TagEntry(tag, offset, size));
				position += TagEntry.Size;
			}
			foreach (TagEntry entry in this.entries)
			{
				IccTag item = IccTag.Create(entry.signature, data, entry.offset, entry.size);
				// A repeated signature replaces the earlier tag in the dictionary, while entries
				// still holds one TagEntry per table row.
				this[item.signature] = item;
			}
		}
		
		internal static IccTagTable Read(byte[] data)
		{
			return new IccTagTable(data);
		}
		
		internal virtual void WriteTo(Stream stream)
		{
			int count = this.entries.Count;
			int start = IccHeader.Size;
			int tableStart = (start + 4);
			// Each entry takes 12 bytes, so with three tags the table ends and the tag data begins
			// at 132 + 36 = 168.
			int dataStart = (tableStart + (3 * count) * 4);
			long headerPosition = stream.Seek((long)start, SeekOrigin.Begin);
			new BinaryWriter(stream).Write(count);
			int entryOffset = tableStart;
			int dataOffset = dataStart;
			foreach (TagEntry entry in this.entries)
			{
				IccTag item = (IccTag)this[entry.signature];
				long entryPosition = stream.Seek((long)entryOffset, SeekOrigin.Begin);
				new BinaryWriter(stream).Write(item.signature);
				new BinaryWriter(stream).Write(dataOffset);
				new BinaryWriter(stream).Write(item.size);
				entryOffset += TagEntry.Size;
				stream.Seek((long)dataOffset, SeekOrigin.Begin);
				// Tag bytes are copied from the profile buffer at the tag's own offset, and each
				// tag's data follows the previous one with no padding.
				stream.Write(item.data, item.offset, item.size);
				dataOffset += item.size;
			}
		}
		private class TagEntry
		{
			internal static readonly int Size;

			internal readonly int size;
			
			internal readonly int offset;
			
			internal readonly int signature;
			
			static TagEntry()
			{
				Size = 12;
			}
			
			internal TagEntry(int tag, int offset, int size)
			{
				this.signature = tag;
				this.offset = offset;
				this.size = size;
			}
		}
	}
}
