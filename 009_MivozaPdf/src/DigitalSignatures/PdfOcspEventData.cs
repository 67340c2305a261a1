using System;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents PDF OCSP Retrieval event arguments.
	/// </summary>
	public class PdfOcspEventData
	{
		#region Fields

		/// <summary>
		/// The URL may be empty when the certificate names no OCSP location.
		/// </summary>
		private string ocspUrl;
		private Byte[] ocspRequest;
		private Byte[] ocspResponse;

		#endregion

		#region Internal constructor

		internal PdfOcspEventData(string ocspUrl, Byte[] ocspRequest)
		{
			this.ocspUrl = ocspUrl;
			this.ocspRequest = ocspRequest;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets a URL of an OCSP service.
		/// </summary>
		public string OcspUrl
		{
			get { return ocspUrl; }
		}

		/// <summary>
		/// Gets a request for an OCSP service.
		/// </summary>
		public Byte[] OcspRequest
		{
			get { return ocspRequest; }
		}

		/// <summary>
		/// Gets or sets a response from an OCSP service.
		/// </summary>
		public Byte[] OcspResponse
		{
			get { return ocspResponse; }
			set { ocspResponse = value; }
		}

		#endregion
	}
}
