/*
 * A CMS signature whose SubFilter is ETSI.CAdES.detached instead of the adbe.pkcs7.detached set by
 * the base constructor.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents PDF PAdES digital signature.
	/// </summary>
	public class PdfPadesDigitalSignature : PdfCmsDigitalSignature
	{
		#region Constructors

		public PdfPadesDigitalSignature()
		{
			Dictionary[PdfNames.SubFilter] = new PdfCosName("/ETSI.CAdES.detached");
		}

		#endregion
	}
}
