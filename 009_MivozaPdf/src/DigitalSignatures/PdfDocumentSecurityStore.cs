/*
 * Wraps a document security store dictionary with three item collections for certificates, OCSP
 * responses and CRLs. The parameterless constructor starts a new container typed DSS with all
 * three collections null. The loading constructor builds a collection only for keys that hold an
 * array. Each setter stores the collection and puts its COS array into the dictionary, or assigns
 * null to the key when given null.
 */
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using System;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents PDF document security store dictionary.
	/// </summary>
	public class PdfDocumentSecurityStore
	{
		#region Fields

		private PdfCosDictionary cosDictionary;

		private PdfDocumentSecurityStoreItemCollection certificates;
		private PdfDocumentSecurityStoreItemCollection ocsps;
		private PdfDocumentSecurityStoreItemCollection crls;

		#endregion

		#region Constructors

		public PdfDocumentSecurityStore()
		{
			cosDictionary = new PdfCosDictionaryContainer();
			cosDictionary[PdfNames.Type] = PdfNames.DSS;
		}

		public PdfDocumentSecurityStore(PdfCosDictionary cosDocumentSecurityStore)
		{
			cosDictionary = cosDocumentSecurityStore;

			// A key that is missing or not an array leaves that collection null rather than empty.
			PdfCosArray certsArray = cosDocumentSecurityStore[PdfNames.Certs] as PdfCosArray;

			if (certsArray != null)
				certificates = new PdfDocumentSecurityStoreItemCollection(certsArray);

			PdfCosArray ocspsArray = cosDocumentSecurityStore[PdfNames.OCSPs] as PdfCosArray;

			if (ocspsArray != null)
				ocsps = new PdfDocumentSecurityStoreItemCollection(ocspsArray);

			PdfCosArray crlsArray = cosDocumentSecurityStore[PdfNames.CRLs] as PdfCosArray;

			if (crlsArray != null)
				crls = new PdfDocumentSecurityStoreItemCollection(crlsArray);
		}

		#endregion

		#region Internal properties(ReadWrite)

		internal PdfCosDictionary CosDictionary
		{
			get { return cosDictionary; }
		}

		#endregion

		#region Public properties(ReadWrite)

		
		public PdfDocumentSecurityStoreItemCollection Certificates
		{
			get { return certificates; }
			set
			{
				certificates = value;

				if (certificates == null)
				{
					cosDictionary[PdfNames.Certs] = null;
					return;
				}

				// The collection's own array is stored, so items added to it later land in this
				// dictionary too.
				cosDictionary[PdfNames.Certs] = certificates.CosArray;
			}
		}

		
		public PdfDocumentSecurityStoreItemCollection OCSPs
		{
			get { return ocsps; }
			set
			{
				ocsps = value;

				if (ocsps == null)
				{
					cosDictionary[PdfNames.OCSPs] = null;
					return;
				}

				cosDictionary[PdfNames.OCSPs] = ocsps.CosArray;
			}
		}

		
		public PdfDocumentSecurityStoreItemCollection CertificateRevocationLists
		{
			get { return crls; }
			set
			{
				crls = value;

				if (crls == null)
				{
					cosDictionary[PdfNames.CRLs] = null;
					return;
				}

				cosDictionary[PdfNames.CRLs] = crls.CosArray;
			}
		}

		#endregion
	}
}
