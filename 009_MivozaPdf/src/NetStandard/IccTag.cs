namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// One tag of an ICC colour profile: its signature and the bytes of its data. The derived
	/// classes decode the tag types they know; any other tag is kept as raw bytes.
	/// </summary>
	internal class IccTag
	{
		internal int signature;

		internal byte[] data;

		internal int offset;

		internal int size;

		internal int dataEnd;

		protected internal IccTag(int tag, byte[] data, int offset, int end)
		{
			this.signature = tag;
			this.data = data;
			this.offset = offset;
			this.dataEnd = end;
			this.size = end - offset;
		}

		/// <summary>
		/// Creates the tag read from the profile's tag table, chosen by the type signature that
		/// starts the tag data.
		/// </summary>
		internal static IccTag Create(int tag, byte[] data, int offset, int size)
		{
			IccTag item;
			switch (IccByteConverter.ReadInt32(data, offset))
			{
				case 0x63757276: // 'curv'
					item = new IccCurveTag(tag, data, offset);
					break;
				case 0x58595A20: // 'XYZ '
					item = new IccXyzTag(tag, data, offset, offset + size);
					break;
				case 0x64657363: // 'desc'
					item = new IccTextDescriptionTag(tag, data, offset, offset + size);
					break;
				case 0x74657874: // 'text'
					item = new RegistryAttribute(tag, data, offset, offset + size);
					break;
				case 0x6D656173: // 'meas'
					item = new IccMeasurementTag(tag, data, offset);
					break;
				case 0x76696577: // 'view'
					item = new IccViewingConditionsTag(tag, data, offset);
					break;
				case 0x73696720: // 'sig '
					item = new IccSignatureTag(tag, data, offset);
					break;
				default:
					item = new IccTag(tag, data, offset, offset + 8);
					break;
			}
			item.size = size;
			return item;
		}
	}
}
