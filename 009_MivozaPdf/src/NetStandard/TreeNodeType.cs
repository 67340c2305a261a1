namespace Mivoza.Pdf.NetStandard
{
	using System;

	internal class TreeNodeType : IccTag
	{
		internal int[] firstWindow;
		
		internal int variableMap;

		internal int idInitialized;

		internal int propStoreSet;

		protected internal TreeNodeType(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.propStoreSet = IccByteConverter.ReadInt32(data, offset);
			this.idInitialized = IccByteConverter.ReadInt32(data, offset + 4);
			this.variableMap = IccByteConverter.ReadInt32(data, offset + 8);
			if (this.variableMap < 0 || this.variableMap > (data.Length - offset - 12) / 2)
			{
				throw new ArgumentOutOfRangeException("data", "Curve entry count exceeds the tag data.");
			}
			this.firstWindow = new int[this.variableMap];
			for (int index = 0; index < this.variableMap; index++)
			{
				this.firstWindow[index] = ((int)(IccByteConverter.ReadInt16(data, offset + 12 + (index * 2)) & 0xFFFF));
			}
		}
		
		internal static double DeletePackage(int value)
		{
			return (value / 65535d);
		}
		
		internal static short ViewNetwork(double value)
		{
			return ((short)Math.Floor((value * 65535d) + 0.5d));
		}
		
		internal static double HideEditor(int value)
		{
			return (value / 256d);
		}
		
		internal int RebuildForm(int index)
		{
			return this.firstWindow[index];
		}
	}
}
