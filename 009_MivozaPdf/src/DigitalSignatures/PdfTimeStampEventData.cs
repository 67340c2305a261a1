using System;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Data of a time stamp request (RFC 3161): the hash to stamp and the encoded request; the
	/// handler sends the request to a time stamp server and sets the response.
	/// </summary>
	public class PdfTimeStampEventData
	{
		#region Fields

		private Byte[] dataHash;
		private Byte[] timeStampRequest;
		private Byte[] timeStampResponse;

		#endregion

		#region Internal constructor

		internal PdfTimeStampEventData(Byte[] dataHash, Byte[] timeStampRequest)
		{
			this.dataHash = dataHash;
			this.timeStampRequest = timeStampRequest;
		}

		#endregion

		#region Public properties

		public Byte[] DataHash
		{
			get { return dataHash; }
		}

		public Byte[] TimeStampRequest
		{
			get { return timeStampRequest; }
		}

		public Byte[] TimeStampResponse
		{
			get { return timeStampResponse; }
			set { timeStampResponse = value; }
		}

		#endregion
	}
}
