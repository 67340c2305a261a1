/*
 * Holds a PDF signature dictionary together with the settings and revocation data used to sign it.
 * A new signature fills the dictionary with a blank ByteRange, Type, Filter, SubFilter, signing
 * time and a hex Contents placeholder, while one wrapping a loaded dictionary keeps its entries as
 * they are. FindPciture and RequestCrls send requests to user callbacks and keep the returned OCSP
 * and CRL bytes in two lists. EstimateContentsLength sizes the Contents reservation from those
 * lists, so it must run after them to count them. Subclasses override GetSignatureBytes to produce
 * the Contents bytes.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.DigitalSignatures
{
	/// <summary>
	/// Represents PDF digital signature.
	/// </summary>
	public class PdfDigitalSignature : PdfCosObject
	{
		#region Fields

		/// <summary>
		/// Wrapper over the COS signature dictionary; Location, Reason, Name and ContactInfo read
		/// and write its keys directly.
		/// </summary>
		private SignatureDictionary dictionary;

		/// <summary>
		/// Signing certificate; while it is null, FindPciture and RequestCrls return at once
		/// without calling their callbacks.
		/// </summary>
		protected X509Certificate2 certificate;
		protected PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
		protected PdfDigitalSignatureDigestAlgorithm timeStampDigestAlgorithm;
		/// <summary>
		/// Hashes the issuer name and key in each CertID built by CreateOcspRequest and supplies
		/// that CertID's algorithm identifier.
		/// </summary>
		protected PdfDigitalSignatureDigestAlgorithm ocspDigestAlgorithm;
		protected PdfX509CertificateIncludeOption certificateIncludeOption;
		protected byte[] signaturePolicyIdentifier;

		/// <summary>
		/// Raw response bytes returned by the callbacks; each entry adds its length plus 16 in
		/// EstimateContentsLength, and the CMS subclass passes both lists to the builder.
		/// </summary>
		protected List<byte[]> ocspInformation;
		protected List<byte[]> crlInformation;

		/// <summary>
		/// When set, EstimateContentsLength reserves 4096 extra bytes; the callback is also handed
		/// to the builder.
		/// </summary>
		public SignatureTimestampNeeded OnSignatureTimestampNeeded;

		/// <summary>
		/// Called once per subject and issuer pair by FindPciture; without it no OCSP data is
		/// gathered.
		/// </summary>
		public OcspInformationNeeded OnOcspInformationNeeded;
		/// <summary>
		/// Called by RequestCrls once per certificate that names a CRL URL; without it no CRL data
		/// is gathered.
		/// </summary>
		public CrlInformationNeeded OnCrlInformationNeeded;

		private int contentsLength = 4;

		#endregion

		#region Constructors

		/// <summary>
		/// Wraps a dictionary read from a file and clears its dirty flag, since wrapping is not a
		/// change. No signing fields are set here: the algorithm and include-option fields keep
		/// their default values and the OCSP and CRL lists stay null.
		/// </summary>
		internal PdfDigitalSignature(PdfCosDictionary cosDictionary)
		{
			dictionary = new SignatureDictionary(cosDictionary);
			dictionary.IsDirty = false;
		}

		internal PdfDigitalSignature()
		{
			dictionary = new SignatureDictionary(this);
			dictionary[PdfNames.ByteRange] = new PdfCosRawString("[                                ]");
			dictionary[PdfNames.Type] = PdfNames.Sig;
			dictionary[PdfNames.Filter] = new PdfCosName("/Adobe.PPKLite");
			dictionary[PdfNames.SubFilter] = new PdfCosName("/adbe.pkcs7.detached");
			// Signing time comes from the local clock at construction, not at signing;
			// PdfDocumentTimeStamp removes this entry.
			dictionary[PdfNames.M] = new PdfCosString(PdfStringHelper.FormatPdfDate(DateTime.Now));

			// Contents starts as a placeholder sized from contentsLength; EstimateContentsLength resizes
			// that length before signing.
			string defaultContents = PdfStringHelper.ToHexString(new Byte[contentsLength]);
			dictionary[PdfNames.Contents] = new PdfCosRawString(defaultContents);

			// Defaults are SHA-256 for the signature and timestamp, SHA-1 for OCSP CertID hashes,
			// and only the end certificate in the signature.
			digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
			timeStampDigestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
			ocspDigestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha1;
			certificateIncludeOption = PdfX509CertificateIncludeOption.EndCertOnly;

			ocspInformation = new List<byte[]>();
			crlInformation = new List<byte[]>();
		}

		#endregion

		#region Internal properties

		internal SignatureDictionary Dictionary
		{
			get { return dictionary; }
		}

		/// <summary>
		/// Byte size reserved for the signature in Contents; EstimateContentsLength overwrites it.
		/// </summary>
		internal int ContentsLength
		{
			get { return contentsLength; }
			set { contentsLength = value; }
		}

		internal long ContentsStart
		{
			get { return dictionary.ContentsStart; }
		}

		internal long ContentsEnd
		{
			get { return dictionary.ContentsEnd; }
		}

		/// <summary>
		/// Returns the dictionary's ByteRange start offset, not a Contents position.
		/// </summary>
		internal long DisconnectPackage
		{
			get { return dictionary.ByteRangeStart; }
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the physical location of signing.
		/// </summary>
		public string Location
		{
			// Missing keys read as an empty string; assigning null stores null under the key
			// rather than a string object.
			get { return dictionary.GetKeyValueAsString(PdfNames.Location, String.Empty); }
			set { dictionary[PdfNames.Location] = value == null ? null : new PdfCosString(value); }
		}

		/// <summary>
		/// Gets or sets the reason of signing.
		/// </summary>
		public string Reason
		{
			get { return dictionary.GetKeyValueAsString(PdfNames.Reason, String.Empty); }
			set { dictionary[PdfNames.Reason] = value == null ? null : new PdfCosString(value); }
		}

		/// <summary>
		/// Gets or sets a name of the person signing.
		/// </summary>
		public string Name
		{
			get { return dictionary.GetKeyValueAsString(PdfNames.Name, String.Empty); }
			set { dictionary[PdfNames.Name] = value == null ? null : new PdfCosString(value); }
		}

		/// <summary>
		/// Gets or sets the contact information of the person signing.
		/// </summary>
		public string ContactInfo
		{
			get { return dictionary.GetKeyValueAsString(PdfNames.ContactInfo, String.Empty); }
			set
			{
				dictionary[PdfNames.ContactInfo] = value == null ? null : new PdfCosString(value);
			}
		}

		#endregion

		#region Public properties(ReadWrite)

		/// <summary>
		/// Gets or sets a signing certificate.
		/// </summary>
		public X509Certificate2 Certificate
		{
			get { return certificate; }
			set
			{
				// A non-null certificate overwrites Name with the email name from its subject, so
				// a Name set earlier is lost; set Name after Certificate to keep it. Assigning
				// null leaves Name unchanged.
				certificate = value;

				if (certificate != null)
					Name = certificate.GetNameInfo(X509NameType.EmailName, false);
			}
		}

		/// <summary>
		/// Gets or sets a digest algorithm used to generate a hash value of the signature.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">Digest algorithm is unknown.</exception>
		public PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
		{
			get { return digestAlgorithm; }
			set
			{
				// Only Unknown is rejected; any other enum value is stored without further checks.
				if (value == PdfDigitalSignatureDigestAlgorithm.Unknown)
					throw new ArgumentOutOfRangeException("SignatureDigestAlgorithm cannot be Unknown.");

				digestAlgorithm = value;
			}
		}

		/// <summary>
		/// Gets or sets a digest algorithm used to generate a hash value of the timestamp.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">Timestamp digest algorithm is unknown.</exception>
		public PdfDigitalSignatureDigestAlgorithm TimestampDigestAlgorithm
		{
			get { return timeStampDigestAlgorithm; }
			set
			{
				if (value == PdfDigitalSignatureDigestAlgorithm.Unknown)
					throw new ArgumentOutOfRangeException("TimestampDigestAlgorithm cannot be Unknown.");

				timeStampDigestAlgorithm = value;
			}
		}

		/// <summary>
		/// Gets or sets a digest algorithm used to generate a hash value of the OCSP response.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">OCSP digest algorithm is unknown.</exception>
		public PdfDigitalSignatureDigestAlgorithm OcspDigestAlgorithm
		{
			get { return ocspDigestAlgorithm; }
			set
			{
				if (value == PdfDigitalSignatureDigestAlgorithm.Unknown)
					throw new ArgumentOutOfRangeException("OcspDigestAlgorithm cannot be Unknown.");

				ocspDigestAlgorithm = value;
			}
		}

		/// <summary>
		/// Gets or sets a option for including the signing certificate into the signature.
		/// Default value is PdfX509CertificateIncludeOption.EndCertOnly.
		/// </summary>
		public PdfX509CertificateIncludeOption CertificateIncludeOption
		{
			get { return certificateIncludeOption; }
			set { certificateIncludeOption = value; }
		}

		/// <summary>
		/// Gets or sets a policy identifier of the signature.
		/// </summary>
		public Byte[] SignaturePolicyIdentifier
		{
			get { return signaturePolicyIdentifier; }
			set { signaturePolicyIdentifier = value; }
		}

		#endregion

		#region Internal methods

		internal virtual Byte[] GetSignatureBytes(ByteRangeReader context)
		{
			return null;
		}

		internal virtual List<AsnEncodedData> OrderStore()
		{
			return new List<AsnEncodedData>();
		}

		/// <summary>
		/// Replaces contentsLength with 8192 bytes. It adds 4096 when a timestamp callback is set,
		/// and each stored OCSP and CRL response length plus 16. For example, a timestamp callback,
		/// one 1500-byte OCSP response and no CRLs give 8192 + 4096 + 1516 = 13804.
		/// </summary>
		internal virtual int EstimateContentsLength()
		{
			contentsLength = 8192;

			if (OnSignatureTimestampNeeded != null)
				contentsLength += 4096;

			int x;

			for (x = 0; x < ocspInformation.Count; x++)
				contentsLength += ocspInformation[x].Length + 16;

			for (int x1 = 0; x1 < crlInformation.Count; x1++)
				contentsLength += crlInformation[x1].Length + 16;

			return contentsLength;
		}

		/// <summary>
		/// Builds one DocMDP signature reference whose TransformParams record the allowed changes
		/// as P and version 1.2. It replaces any existing Reference entry with an array holding
		/// only that reference.
		/// </summary>
		internal void FindConnection(PdfDigitalSignatureAllowedChanges allowedChanges)
		{
			PdfCosDictionary transformParams = new PdfCosDictionary();
			transformParams[PdfNames.Type] = PdfNames.TransformParams;
			transformParams[PdfNames.P] = new PdfCosNumber((int)allowedChanges);
			transformParams[PdfNames.V] = new PdfCosName("/1.2");

			PdfCosDictionaryContainer certSignRef = new PdfCosDictionaryContainer();
			certSignRef[PdfNames.Type] = PdfNames.SigRef;
			certSignRef[PdfNames.TransformMethod] = PdfNames.DocMDP;
			certSignRef[PdfNames.TransformParams] = transformParams;
			// Digest name is the enum name upper-cased, so Sha256 becomes /SHA256.
			certSignRef[PdfNames.DigestMethod] = new PdfCosName("/" + digestAlgorithm.ToString().ToUpper());

			PdfCosArray references = new PdfCosArray();
			references.Add(certSignRef);

			dictionary[PdfNames.Reference] = references;
		}

		/// <summary>
		/// Builds the signing certificate's chain and pairs each element with the next as subject
		/// and issuer, then sends one OCSP request per pair to the callback. Leaf, intermediate and
		/// root give two pairs; a one-element chain gives none, so the callback is never called.
		/// All requests share the URL found in the signing certificate alone, and an empty string
		/// is passed when none is found.
		/// </summary>
		internal void FindPciture()
		{
			if (OnOcspInformationNeeded == null || certificate == null) return;

			List<X509Certificate2> certificatePairs = new List<X509Certificate2>();
			X509Chain chain = new X509Chain();
			chain.Build(certificate);

			Byte[] accessInfoData;

			for (Int32 x = 0; x < chain.ChainElements.Count - 1; x++)
			{
				certificatePairs.Add(chain.ChainElements[x].Certificate);
				certificatePairs.Add(chain.ChainElements[x + 1].Certificate);
			}

			accessInfoData = null;

			// Only the first Authority Information Access extension of the signing certificate is
			// read.
			for (int x = 0; x < certificate.Extensions.Count; x++)
			{
				X509Extension extension = certificate.Extensions[x];

				if (extension.Oid.Value == Oids.AuthorityInfoAccess)
				{
					accessInfoData = extension.RawData;
					break;
				}
			}

			string ocspUrl = "";

			if (accessInfoData != null)
			{
				// The extension value is parsed as DER; unless the first top-level element is a
				// sequence of access descriptions, no URL is taken.
				List<Asn1Element> nodes = DerElement.ReadAsn1Elements(accessInfoData);

				if (nodes.Count > 0)
				{
					Asn1Sequence accessDescriptions = nodes[0] as Asn1Sequence;
					if (accessDescriptions != null)
					{
						for (Int32 x = 0; x < accessDescriptions.Elements.Count; x++)
						{
							// Reset per description, so a URI counts only when it follows the
							// method identifier within the same description.
							Boolean isOcspMethod = false;

							Asn1Sequence accessDescription = accessDescriptions.Elements[x] as Asn1Sequence;

							for (Int32 x1 = 0; x1 < accessDescription.Elements.Count; x1++)
							{
								Asn1EncodedElement element = accessDescription.Elements[x1] as Asn1EncodedElement;

								if (element != null)
								{
									if (element.Tag == Asn1Tag.ObjectIdentifier)
									{
										Byte[] methodOid = element.GetValue();

										// The identifier's content bytes are compared to a fixed
										// eight-byte value; only an exact match marks this
										// description as the OCSP one.
										if (methodOid.Length == 8 &&
											methodOid[0] == 0x2B &&
											methodOid[1] == 0x6 &&
											methodOid[2] == 0x1 &&
											methodOid[3] == 0x5 &&
											methodOid[4] == 0x5 &&
											methodOid[5] == 0x7 &&
											methodOid[6] == 0x30 && methodOid[7] == 0x1)
											isOcspMethod = true;
									}
								}

								if (element.Tag == Asn1Tag.UniformResourceIdentifier && isOcspMethod)
								{
									Byte[] location = element.GetValue();
									// URI bytes are decoded as UTF-8, and the first match ends the
									// scan, including the outer loop over descriptions.
									ocspUrl = System.Text.Encoding.UTF8.GetString(location);

									break;
								}
							}

							if (ocspUrl != "")
								break;
						}
					}
				}
			}

			// Steps by two because the list holds subject and issuer in adjacent slots.
			for (Int32 x = 0; x < certificatePairs.Count; x += 2)
			{
				Asn1Sequence request = CreateOcspRequest(certificatePairs[x], certificatePairs[x + 1]);

				PdfOcspEventData eventData = new PdfOcspEventData(ocspUrl, request.GetEncoded());

				OnOcspInformationNeeded(eventData);
				// A callback that leaves OcspResponse null adds nothing, and that response then
				// takes no space in EstimateContentsLength.
				if (eventData.OcspResponse != null)
					ocspInformation.Add(eventData.OcspResponse);
			}
		}

		/// <summary>
		/// Nests four sequences and places a CertID in the innermost one. In order, the CertID
		/// holds the digest OID and a NULL, the issuer subject name hash, the issuer public key
		/// hash and the subject serial number. It is attached before these later elements are
		/// appended; being the same object, they still appear in the encoding.
		/// </summary>
		private Asn1Sequence CreateOcspRequest(X509Certificate2 subjectCertificate, X509Certificate2 issuerCertificate)
		{
			Asn1Sequence sequence = new Asn1Sequence();

			Asn1Sequence responseSequence = new Asn1Sequence();
			sequence.Elements.Add(responseSequence);

			Asn1Sequence basicOcspResponse = new Asn1Sequence();
			responseSequence.Elements.Add(basicOcspResponse);

			Asn1Sequence responseData = new Asn1Sequence();
			basicOcspResponse.Elements.Add(responseData);

			Asn1Sequence singleResponses = new Asn1Sequence();
			responseData.Elements.Add(singleResponses);

			Asn1Sequence certId = new Asn1Sequence();

			certId.Elements.Add(new Asn1ObjectIdentifier(CmsSignatureBuilder.GetDigestOid(ocspDigestAlgorithm)));
			certId.Elements.Add(new Asn1Null());

			singleResponses.Elements.Add(certId);

			HashAlgorithm hashAlgorithm = CmsSignatureBuilder.CreateHashAlgorithm(ocspDigestAlgorithm);
			using (hashAlgorithm)
			{
				Byte[] hash = hashAlgorithm.ComputeHash(issuerCertificate.SubjectName.RawData);
				certId.Elements.Add(new Asn1OctetString(hash));

				hash = hashAlgorithm.ComputeHash(issuerCertificate.GetPublicKey());
				certId.Elements.Add(new Asn1OctetString(hash));
			}

			certId.Elements.Add(new Asn1Integer(subjectCertificate.SerialNumber));

			return sequence;
		}

		/// <summary>
		/// Chooses certificates by the include option, then looks up the first URL in each one's
		/// CRL distribution points and calls the callback with it. Certificates without such a URL
		/// are skipped, so unlike FindPciture no call carries an empty URL. WholeChain over a
		/// three-element chain can add up to three CRLs.
		/// </summary>
		internal void RequestCrls()
		{
			if (OnCrlInformationNeeded == null || certificate == null) return;

			List<X509Certificate2> certificates = new List<X509Certificate2>();

			switch (certificateIncludeOption)
			{
				case PdfX509CertificateIncludeOption.ExcludeRoot:
				case PdfX509CertificateIncludeOption.WholeChain:
					{
						X509Chain chain = new X509Chain();
						chain.Build(certificate);

						for (Int32 x = 0; x < chain.ChainElements.Count; x++)
							certificates.Add(chain.ChainElements[x].Certificate);

						if (certificateIncludeOption == PdfX509CertificateIncludeOption.ExcludeRoot)
						{
							// The count check keeps a one-element chain from being emptied.
							if (certificates.Count > 1)
								certificates.RemoveAt(certificates.Count - 1);
						}

						break;
					}
				case PdfX509CertificateIncludeOption.EndCertOnly:
					{
						certificates.Add(certificate);
						break;
					}
			}

			for (Int32 x = 0; x < certificates.Count; x++)
			{
				Byte[] distributionPointsData = null;

				for (int x1 = 0; x1 < certificates[x].Extensions.Count; x1++)
				{
					X509Extension extension = certificates[x].Extensions[x1];

					if (extension.Oid.Value == Oids.CrlDistributionPoints)
					{
						distributionPointsData = extension.RawData;
						break;
					}
				}

				string crlUrl = "";

				if (distributionPointsData != null)
				{
					List<Asn1Element> nodes = DerElement.ReadAsn1Elements(distributionPointsData);

					if (nodes.Count > 0)
					{
						Asn1Sequence distributionPoints = nodes[0] as Asn1Sequence;
						if (distributionPoints != null)
						{
							for (Int32 x2 = 0; x2 < distributionPoints.Elements.Count; x2++)
							{
								Asn1Sequence distributionPoint = distributionPoints.Elements[x2] as Asn1Sequence;
								if (distributionPoint != null)
								{
									// The first element of a distribution point is read as its
									// tagged name; the URI is sought among general names nested
									// two tagged levels down.
									Asn1ContextTagged pointName = distributionPoint.Elements.Count > 0 ? distributionPoint.Elements[0] as Asn1ContextTagged : null;
									for (Int32 x3 = 0; pointName != null && x3 < pointName.Elements.Count; x3++)
									{
										Asn1ContextTagged fullName = pointName.Elements[x3] as Asn1ContextTagged;

										if (fullName != null)
										{
											for (Int32 x4 = 0; x4 < fullName.Elements.Count; x4++)
											{
												Asn1EncodedElement generalName = fullName.Elements[x4] as Asn1EncodedElement;

												if (generalName.Tag == Asn1Tag.UniformResourceIdentifier)
												{
													Byte[] location = generalName.GetValue();
													crlUrl = System.Text.Encoding.UTF8.GetString(location);
													break;
												}
											}
										}

										// These breaks carry the first URL out of the nested
										// loops, so each certificate yields at most one URL.
										if (crlUrl != "") break;
									}
									if (crlUrl != "") break;
								}
							}
						}
					}
				}

				if (crlUrl != "")
				{
					PdfCrlEventData eventData = new PdfCrlEventData(crlUrl);
					OnCrlInformationNeeded(eventData);
					// A null response from the callback adds nothing to crlInformation.
					if (eventData.CrlResponse != null)
						crlInformation.Add(eventData.CrlResponse);
				}
			}
		}

		#endregion
	}
}
