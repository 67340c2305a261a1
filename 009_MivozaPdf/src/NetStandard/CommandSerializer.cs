namespace Mivoza.Pdf.NetStandard
{
	using System.IO;
	using System.Collections.Generic;

	internal class CommandSerializer : Dictionary<object, object>
	{
		private static readonly int firstWindow;
		
		private static readonly int variableMap;
		
		private readonly int idInitialized;
		
		static CommandSerializer()
		{
			firstWindow = ActionContext.filterAvailable;
			variableMap = firstWindow + 4;
		}
		
		private readonly List<object> propStoreSet = new List<object>(10);
		
		protected internal CommandSerializer(byte[] data)
		{
			this.idInitialized = IccByteConverter.ReadInt32(data, CommandSerializer.firstWindow);
			int position = CommandSerializer.variableMap;
			for (int i = 0; i < this.idInitialized; i++)
			{
				int tag = IccByteConverter.ReadInt32(data, position);
				int offset = IccByteConverter.ReadInt32(data, position + 4);
				int size = IccByteConverter.ReadInt32(data, position + 8);
				this.propStoreSet.Add(new ActivatorType(tag, offset, size));
				position += 12;
			}
			foreach (ActivatorType entry in this.propStoreSet)
			{
				IccTag item = IccTag.Create(entry.propStoreSet, data, entry.idInitialized, entry.variableMap);
				this[item.signature] = item;
			}
		}
		
		internal static CommandSerializer ConnectPage(byte[] data)
		{
			return new CommandSerializer(data);
		}
		
		internal virtual void ReplaceComponent(Stream stream)
		{
			int count = this.propStoreSet.Count;
			int start = ActionContext.filterAvailable;
			int tableStart = (start + 4);
			int dataStart = (tableStart + (3 * count) * 4);
			long headerPosition = stream.Seek((long)start, SeekOrigin.Begin);
			new BinaryWriter(stream).Write(count);
			int entryOffset = tableStart;
			int dataOffset = dataStart;
			foreach (ActivatorType entry in this.propStoreSet)
			{
				IccTag item = (IccTag)this[entry.propStoreSet];
				long entryPosition = stream.Seek((long)entryOffset, SeekOrigin.Begin);
				new BinaryWriter(stream).Write(item.signature);
				new BinaryWriter(stream).Write(dataOffset);
				new BinaryWriter(stream).Write(item.size);
				entryOffset += ActivatorType.firstWindow;
				stream.Seek((long)dataOffset, SeekOrigin.Begin);
				stream.Write(item.data, item.offset, item.size);
				dataOffset += item.size;
			}
		}
		private class ActivatorType
		{
			internal static readonly int firstWindow;

			internal readonly int variableMap;
			
			internal readonly int idInitialized;
			
			internal readonly int propStoreSet;
			
			static ActivatorType()
			{
				firstWindow = 12;
			}
			
			internal ActivatorType(int tag, int offset, int size)
			{
				this.propStoreSet = tag;
				this.idInitialized = offset;
				this.variableMap = size;
			}
		}
	}
}
