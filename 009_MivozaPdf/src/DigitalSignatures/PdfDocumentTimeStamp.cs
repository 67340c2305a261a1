/*
 * Makes a document timestamp: the constructor sets Type to DocTimeStamp and SubFilter to
 * ETSI.RFC3161 and drops the signing time. Contents is fixed at 4224 bytes whatever the callbacks
 * or lists hold. Its bytes are a timestamp token requested through the builder with the timestamp
 * digest and callback.
 */
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents PDF timestamp document.
	/// </summary>
	public class PdfDocumentTimeStamp : PdfDigitalSignature
	{
		#region Constructors

		public PdfDocumentTimeStamp()
		{
			Dictionary[PdfNames.Type] = PdfNames.DocTimeStamp;
			Dictionary[PdfNames.SubFilter] = new PdfCosName("/ETSI.RFC3161");
			Dictionary[PdfNames.M] = null;
		}

		#endregion

		#region Internal methods

		internal override int EstimateContentsLength()
		{
			ContentsLength = 4224;
			return ContentsLength;
		}

		internal override byte[] GetSignatureBytes(ByteRangeReader context)
		{
			CmsSignatureBuilder signer = new CmsSignatureBuilder(context);
			return signer.RequestTimestampToken(timeStampDigestAlgorithm, OnSignatureTimestampNeeded);
		}

		#endregion
	}
}
