using System.Linq;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Event data, passed to the handler of the event that requests a certificate revocation list.
	/// </summary>
	public class PdfCrlEventData
	{
		#region Constructors

		/// <summary>
		/// Contructor.
		/// </summary>
		/// <param name="crlUrl">Url location of certificate revocation list.</param>
		internal PdfCrlEventData(string crlUrl)
		{
			// The URL is given by the library when the event is raised and cannot be changed by
			// the handler.
			this.crlUrl = crlUrl;
		}

		#endregion Constructors

		#region Public properties
        
        /// <summary>
        /// Gets url location of certificate revocation list.
        /// </summary>
        public string CrlUrl
        {
            get { return this.crlUrl; }
        }

        /// <summary>
        /// Gets or sets certificate revocation list.
        /// Set this property to crl data downloaded from CrlUrl location when the event is invoked.
        /// </summary>
        public byte[] CrlResponse
        {
            get { return this.crlResponse; }
            set { this.crlResponse = value; }
        }

		#endregion Public properties

		#region Private fields

		private string crlUrl;
        private byte[] crlResponse;

		#endregion Private fields
	}
}
