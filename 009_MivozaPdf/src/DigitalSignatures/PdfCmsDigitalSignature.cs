/*
 * Produces the bytes of a detached CMS signature. GetSignatureBytes hands the byte-range reader to
 * CmsSignatureBuilder and passes it the certificate, digest, policy, CRL and OCSP lists and
 * timestamp callback kept by the base class. It then encodes the content info according to the
 * certificate include option.
 */
using System;
using System.Security.Cryptography;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents PDF CMS digital signature.
	/// </summary>
	public class PdfCmsDigitalSignature : PdfDigitalSignature
	{
		#region Constructors

		public PdfCmsDigitalSignature()
		{ }

		#endregion

		#region Internal methods

		internal override Byte[] GetSignatureBytes(ByteRangeReader context)
		{
			CmsSignatureBuilder signer = new CmsSignatureBuilder(context);
			signer.Sign(certificate, digestAlgorithm, signaturePolicyIdentifier, crlInformation,
										ocspInformation, timeStampDigestAlgorithm, OnSignatureTimestampNeeded);

			Byte[] signature = signer.CreateContentInfo(certificateIncludeOption);
			return signature;
		}

		#endregion
	}
}
