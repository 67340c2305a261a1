namespace Mivoza.Pdf.NetStandard
{
	using System.IO;

	/// <summary>
	/// The date and time of an ICC profile header: year, month, day, hours, minutes and seconds,
	/// two bytes each.
	/// </summary>
	internal class BuilderInfo
	{
		internal static readonly int firstWindow = 12;

		internal int[] variableMap;

		internal BuilderInfo(int[] values)
		{
			this.variableMap = values;
		}

		internal virtual void BatchBuildPlugin(Stream stream)
		{
			foreach (int value in this.variableMap)
			{
				stream.WriteByte((byte)(value >> 8));
				stream.WriteByte((byte)value);
			}
		}
	}
}
