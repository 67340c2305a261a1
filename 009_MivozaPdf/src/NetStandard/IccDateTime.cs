namespace Mivoza.Pdf.NetStandard
{
	using System.IO;

	/// <summary>
	/// The date and time of an ICC profile header: year, month, day, hours, minutes and seconds,
	/// two bytes each.
	/// </summary>
	internal class IccDateTime
	{
		internal static readonly int Size = 12;

		internal int[] values;

		internal IccDateTime(int[] values)
		{
			this.values = values;
		}

		internal virtual void WriteTo(Stream stream)
		{
			foreach (int value in this.values)
			{
				stream.WriteByte((byte)(value >> 8));
				stream.WriteByte((byte)value);
			}
		}
	}
}
