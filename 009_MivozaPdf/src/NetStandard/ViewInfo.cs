namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// One tag of an ICC colour profile: its signature and the bytes of its data. The derived
	/// classes decode the tag types they know; any other tag is kept as raw bytes.
	/// </summary>
	internal class ViewInfo
	{
		internal int currentQuery;

		internal byte[] parentWindow;

		internal int propStoreHandle;

		internal int idHeader;

		internal int dataStart;

		protected internal ViewInfo(int tag, byte[] data, int offset, int end)
		{
			this.currentQuery = tag;
			this.parentWindow = data;
			this.propStoreHandle = offset;
			this.dataStart = end;
			this.idHeader = end - offset;
		}

		/// <summary>
		/// Creates the tag read from the profile's tag table, chosen by the type signature that
		/// starts the tag data.
		/// </summary>
		internal static ViewInfo DisposeBitmap(int tag, byte[] data, int offset, int size)
		{
			ViewInfo item;
			switch (IccByteConverter.ReadInt32(data, offset))
			{
				case 0x63757276: // 'curv'
					item = new TreeNodeType(tag, data, offset);
					break;
				case 0x58595A20: // 'XYZ '
					item = new SelectionQueue(tag, data, offset, offset + size);
					break;
				case 0x64657363: // 'desc'
					item = new LineEventArgs(tag, data, offset, offset + size);
					break;
				case 0x74657874: // 'text'
					item = new RegistryAttribute(tag, data, offset, offset + size);
					break;
				case 0x6D656173: // 'meas'
					item = new AssistantManager(tag, data, offset);
					break;
				case 0x76696577: // 'view'
					item = new IconProvider(tag, data, offset);
					break;
				case 0x73696720: // 'sig '
					item = new TextFileFactory(tag, data, offset);
					break;
				default:
					item = new ViewInfo(tag, data, offset, offset + 8);
					break;
			}
			item.idHeader = size;
			return item;
		}
	}
}
