using System.Collections.ObjectModel;

namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// List of wrapped lines; TotalHeight sums their natural heights without any paragraph
	/// spacing.
	/// </summary>
	internal class WrappedLineCollection : Collection<WrappedLine>
	{
		internal double TotalHeight
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < Count; i++)
				{
					num += base[i].Height;
				}
				return num;
			}
		}

		internal WrappedLineCollection()
		{
		}
	}
}
