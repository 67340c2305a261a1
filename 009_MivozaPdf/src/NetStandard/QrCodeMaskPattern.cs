namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// The QR code symbol facts that the mask tests rest on.
	/// </summary>
	internal static class QrCodeMaskPattern
	{
		/// <summary>
		/// A QR code has eight mask patterns, numbered 0 to 7.
		/// </summary>
		internal static bool IsValid(int maskPattern)
		{
			return maskPattern >= 0 && maskPattern < 8;
		}
	}
}
