namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// The QR code symbol facts that the mask tests rest on.
	/// </summary>
	internal static class SelectionDictionary
	{
		/// <summary>
		/// A QR code has eight mask patterns, numbered 0 to 7.
		/// </summary>
		internal static bool ConnectEditor(int maskPattern)
		{
			return maskPattern >= 0 && maskPattern < 8;
		}
	}
}
