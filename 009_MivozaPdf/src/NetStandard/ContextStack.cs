using System.Collections.ObjectModel;

namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// List of wrapped lines; RegisterGroup sums their natural heights without any paragraph
	/// spacing.
	/// </summary>
	internal class ContextStack : Collection<MethodType>
	{
		internal double RegisterGroup
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < Count; i++)
				{
					num += base[i].ConnectDatabase;
				}
				return num;
			}
		}

		internal ContextStack()
		{
		}
	}
}
