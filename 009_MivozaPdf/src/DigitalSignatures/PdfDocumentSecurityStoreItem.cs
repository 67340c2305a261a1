/*
 * Stores one document security store entry as a COS stream. The public constructor rejects null,
 * copies the bytes into a block stream, replaces that stream with its Flate-encoded form and sets
 * Filter to FlateDecode. The internal constructor wraps a stream read from a file, and Data
 * returns the stream's decoded form.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents PDF document security store dictionary item.
	/// </summary>
	public class PdfDocumentSecurityStoreItem
	{
		#region Fields

		private PdfCosStream cosStream;

		#endregion

		#region Constructors

		public PdfDocumentSecurityStoreItem(Byte[] data)
		{
			if (data == null) throw new ArgumentNullException("data");

			cosStream = new PdfCosStream();

			cosStream.InternalStream = new PdfBlockStream();
			cosStream.InternalStream.Write(data, 0, data.Length);

			cosStream.InternalStream = StreamFilters.FlateEncode(cosStream.InternalStream);

			cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
		}

		internal PdfDocumentSecurityStoreItem(PdfCosStream cosStream)
		{
			this.cosStream = cosStream;
		}

		#endregion

		#region Internal properties

		internal PdfCosStream CosStream
		{
			get { return cosStream; }
		}

		public Stream Data
		{
			get { return cosStream.DecodedStream; }
		}

		#endregion
	}
}
