/*
 * Builds a detached CMS SignedData structure over the bytes a ByteRangeReader yields, and builds
 * timestamp requests for it. Sign hashes the stream, builds the signed attributes, signs their DER
 * set encoding with the certificate's private key, and, when given a timestamp callback, obtains a
 * token over the signature value. CreateContentInfo must run after Sign, because it rebuilds the
 * same attributes from the fields Sign stored and wraps them with certificates and the signature
 * into the encoded ContentInfo. RequestTimestampToken can instead timestamp the stream hash
 * itself, and it writes the same contentHash and timestampToken fields that the signing path
 * reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Mivoza.Pdf.DigitalSignatures;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Generates PKCS#7 detached signature.
    /// </summary>
    internal class CmsSignatureBuilder
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="stream">Stream to generate signature for.</param>
		internal CmsSignatureBuilder(ByteRangeReader stream)
		{
			this.stream = stream;
		}

		#region Methods

		/// <summary>
		/// Prepare cms signed data.
		/// </summary>
		internal void Sign(X509Certificate2 certificate, PdfDigitalSignatureDigestAlgorithm digestAlgorithm, byte[] signaturePolicy, List<byte[]> crls, List<byte[]> ocspResponses, PdfDigitalSignatureDigestAlgorithm timestampDigestAlgorithm, SignatureTimestampNeeded timestampNeeded)
		{
            this.certificate = certificate;
            this.digestAlgorithm = digestAlgorithm;
            this.signaturePolicy = signaturePolicy;
            this.ocspResponses = ocspResponses;
            this.crls = crls;
			// contentHash becomes the message digest attribute value and is reused later by
			// CreateSignerInfo.
			this.contentHash = this.ComputeStreamHash(this.stream, digestAlgorithm);

            Asn1ContextTagged authAttr = this.CreateAuthenticatedAttributes(this.contentHash, crls, ocspResponses, signaturePolicy);
            // The signed attributes are re-encoded inside an Asn1Set before hashing, because
            // the signature is computed over their encoding as a set.
            Asn1Set authAttrSet = new Asn1Set();

            for (int i = 0; i < authAttr.Elements.Count; i++)
            {
                authAttrSet.Elements.Add(authAttr.Elements[i]);
            }

            // What gets signed is the hash of this encoding, not the hash of the content.
            byte[] authAttrRaw = authAttrSet.GetEncoded();

			using (var authAttrHash = CreateHashAlgorithm(digestAlgorithm))
			{
				var authAttrHashBytes = authAttrHash.ComputeHash(authAttrRaw);

				var hashAlgOid = GetDigestOid(digestAlgorithm);

				// An exportable RSA or DSA CSP key is loaded into a temporary provider that signs
				// the hash with the digest OID; every other case falls through to the PKCS#1
				// formatter below.
				AsymmetricAlgorithm privateKey = certificate.PrivateKey;
				bool signatureCreated = false;

				if (privateKey is RSACryptoServiceProvider)
				{
					var rsacsp = (RSACryptoServiceProvider)privateKey;

					if (rsacsp.CspKeyContainerInfo.Exportable)
					{
						using (var newRsacsp = new RSACryptoServiceProvider())
						{
							// With PersistKeyInCsp false, the imported key is not kept in a key
							// container after the provider is disposed.
							newRsacsp.PersistKeyInCsp = false;
							newRsacsp.ImportParameters(rsacsp.ExportParameters(true));

							this.signatureValue = newRsacsp.SignHash(authAttrHashBytes, hashAlgOid);

							signatureCreated = true;
						}
					}
				}
				else if (privateKey is DSACryptoServiceProvider)
				{
					var dsacsp = (DSACryptoServiceProvider)privateKey;

					if (dsacsp.CspKeyContainerInfo.Exportable)
					{
						using (var newDsacsp = new DSACryptoServiceProvider())
						{
							newDsacsp.PersistKeyInCsp = false;
							newDsacsp.ImportParameters(dsacsp.ExportParameters(true));

							this.signatureValue = newDsacsp.SignHash(authAttrHashBytes, hashAlgOid);

							signatureCreated = true;
						}
					}
				}

				if (!signatureCreated)
				{
					// Fallback for non-exportable CSP keys and any other key object; the
					// formatter's hash name must match the digest that produced authAttrHashBytes.
					var mauthAttrHashFormatter = new RSAPKCS1SignatureFormatter(privateKey);

					switch (digestAlgorithm)
					{
						case PdfDigitalSignatureDigestAlgorithm.Sha1:
							mauthAttrHashFormatter.SetHashAlgorithm("SHA1");
							break;
						case PdfDigitalSignatureDigestAlgorithm.Sha256:
							mauthAttrHashFormatter.SetHashAlgorithm("SHA256");
							break;
						case PdfDigitalSignatureDigestAlgorithm.Sha384:
							mauthAttrHashFormatter.SetHashAlgorithm("SHA384");
							break;
						case PdfDigitalSignatureDigestAlgorithm.Sha512:
							mauthAttrHashFormatter.SetHashAlgorithm("SHA512");
							break;
					}

					this.signatureValue = mauthAttrHashFormatter.CreateSignature(authAttrHashBytes);
				}
			}

			// The request hashes the signature value itself (computeHash true), so the token
			// covers the signature; a null response leaves timestampToken as it was.
			if (timestampNeeded != null)
			{
				var eventArgs = this.CreateTimestampRequest(this.signatureValue, timestampDigestAlgorithm, true);

				timestampNeeded(eventArgs);

				if (eventArgs.TimeStampResponse != null)
				{
					this.timestampToken = this.ExtractTimestampToken(eventArgs.TimeStampResponse);
				}
			}
		}

		/// <summary>
		/// Requests a timestamp token for the stream content.
		/// </summary>
		internal byte[] RequestTimestampToken(PdfDigitalSignatureDigestAlgorithm digestAlgorithm, SignatureTimestampNeeded timestampNeeded)
		{
			// Without a callback nothing is hashed, and the current timestampToken, possibly null,
			// is returned.
			if (timestampNeeded != null) //if timestamping is enabled.
			{
				// This overwrites contentHash, which CreateSignerInfo later writes into the
				// message digest attribute.
				this.contentHash = this.ComputeStreamHash(this.stream, digestAlgorithm);

				// The stream hash is sent unchanged (computeHash false), so the token covers the
				// content directly.
				var te = this.CreateTimestampRequest(this.contentHash, digestAlgorithm, false);

				timestampNeeded(te);

				if (te.TimeStampResponse != null)
				{
					this.timestampToken = this.ExtractTimestampToken(te.TimeStampResponse);
				}
			}

			return this.timestampToken;
		}

		/// <summary>
		/// Assembles the ContentInfo. Sign must run first, because signatureValue,
		/// contentHash and certificate are set there.
		/// </summary>
		internal byte[] CreateContentInfo(PdfX509CertificateIncludeOption includeOption)
		{
			Asn1Sequence contentInfo = new Asn1Sequence();

			// Content type of the outer ContentInfo; the [0] tagged element below wraps the
			// SignedData sequence.
			contentInfo.Elements.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.7.2"));

			Asn1ContextTagged content = new Asn1ContextTagged(0);
			contentInfo.Elements.Add(content);

			Asn1Sequence signedData = new Asn1Sequence();
			content.Elements.Add(signedData);

			// SignedData holds, in order: version 1, the digest algorithms, an encapsulated
			// content info with only the data type OID and no content, certificates in [0], and
			// one signer info.
			signedData.Elements.Add(new Asn1Integer(1));
			signedData.Elements.Add(this.CreateDigestAlgorithmsSet());

			Asn1Sequence encapContentInfo = new Asn1Sequence();
			encapContentInfo.Elements.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.7.1"));

			signedData.Elements.Add(encapContentInfo);

			// The [0] certificates element is added even for None, in which case it stays empty.
			Asn1ContextTagged certificates = new Asn1ContextTagged(0);
			signedData.Elements.Add(certificates);

			if (includeOption == PdfX509CertificateIncludeOption.None)
			{ }
			else if (includeOption == PdfX509CertificateIncludeOption.WholeChain || includeOption == PdfX509CertificateIncludeOption.ExcludeRoot)
			{
				var certificateChain = new X509Chain();

				// ChainElements run from the signing certificate to the root when the chain is
				// complete, and they are written in that order.
				var certificateChainBuildResult = certificateChain.Build(this.certificate);

				for (int i = 0; i < certificateChain.ChainElements.Count; i++)
				{
					certificates.Elements.Add(new Asn1EncodedElement(certificateChain.ChainElements[i].Certificate.RawData));
				}

				if (includeOption == PdfX509CertificateIncludeOption.ExcludeRoot)
				{
					// ExcludeRoot drops the last element, but a chain of one is kept, so the
					// signing certificate is never removed.
					if (certificates.Elements.Count > 1)
					{
						certificates.Elements.RemoveAt(certificates.Elements.Count - 1);
					}
				}
			}
			else if (includeOption == PdfX509CertificateIncludeOption.EndCertOnly)
			{
				certificates.Elements.Add(new Asn1EncodedElement(this.certificate.RawData));
			}

			Asn1Set signerInfos = new Asn1Set();
			signedData.Elements.Add(signerInfos);

			signerInfos.Elements.Add(this.CreateSignerInfo());

			return contentInfo.GetEncoded();
		}

		/// <summary>
		/// A single AlgorithmIdentifier for the chosen digest with a NULL parameter;
		/// CreateSignerInfo reuses that one element.
		/// </summary>
		private Asn1Set CreateDigestAlgorithmsSet()
		{
			Asn1Set digestAlgorithms = new Asn1Set();

			//1 - signeddata
			Asn1Sequence signeddataSeq = new Asn1Sequence();

			var digestOid = GetDigestOid(this.digestAlgorithm);

			signeddataSeq.Elements.Add(new Asn1ObjectIdentifier(digestOid));
			signeddataSeq.Elements.Add(new Asn1Null());

			digestAlgorithms.Elements.Add(signeddataSeq);

			return digestAlgorithms;
		}

		/// <summary>
		/// Maps each of the four digest choices to its algorithm OID; used by the SignedData, the
		/// signer info, the signing certificate attribute, the timestamp request and SignHash.
		/// </summary>
		internal static string GetDigestOid(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
		{
			string digestOid = "";

			switch (digestAlgorithm)
			{
				case PdfDigitalSignatureDigestAlgorithm.Sha1:
					digestOid = "1.3.14.3.2.26";
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha256:
					digestOid = "2.16.840.1.101.3.4.2.1";
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha384:
					digestOid = "2.16.840.1.101.3.4.2.2";
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha512:
					digestOid = "2.16.840.1.101.3.4.2.3";
					break;
			}

			return digestOid;
		}

		/// <summary>
		/// Signer info fields: version 1, issuer name and serial number of the signing certificate,
		/// the digest algorithm, the signed attributes, the signature algorithm, the signature
		/// value and, when a token exists, the unsigned attributes.
		/// </summary>
		private Asn1Sequence CreateSignerInfo()
		{
			//1
			Asn1Sequence signerInfoSeq = new Asn1Sequence();

			//1.1
			signerInfoSeq.Elements.Add(new Asn1Integer(1));

			//1.2
			Asn1Sequence issuerSerialSeq = new Asn1Sequence();
			signerInfoSeq.Elements.Add(issuerSerialSeq);

			issuerSerialSeq.Elements.Add(new Asn1EncodedElement(this.certificate.IssuerName.RawData));
			issuerSerialSeq.Elements.Add(new Asn1Integer(this.certificate.SerialNumber));

			//1.3
			Asn1Set nullDigestOid = this.CreateDigestAlgorithmsSet();
			// The signed attributes added next are rebuilt from stored fields and must encode to
			// the same bytes Sign hashed and signed; changing contentHash or the revocation,
			// policy or certificate fields between Sign and CreateContentInfo breaks the
			// signature.
			signerInfoSeq.Elements.Add(nullDigestOid.Elements[0]);

			//1.4
			signerInfoSeq.Elements.Add(this.CreateAuthenticatedAttributes(this.contentHash, this.crls, this.ocspResponses, this.signaturePolicy));

			//1.5
			Asn1Sequence signatureAlgOidSeq = new Asn1Sequence();
			// The signature algorithm is the certificate's public key algorithm OID, followed by a
			// NULL parameter.
			signatureAlgOidSeq.Elements.Add(new Asn1ObjectIdentifier(this.certificate.PublicKey.Oid.Value));
			signatureAlgOidSeq.Elements.Add(new Asn1Null());

			signerInfoSeq.Elements.Add(signatureAlgOidSeq);

			//1.6
			signerInfoSeq.Elements.Add(new Asn1OctetString(this.signatureValue));

			//1.7
			if (this.timestampToken != null)
			{
				signerInfoSeq.Elements.Add(this.CreateUnauthenticatedAttributes());
			}

			return signerInfoSeq;
		}

		/// <summary>
		/// crls and ocspResponses must not be null, since their Count is read; empty lists leave
		/// out the revocation attribute, and a null policy leaves out the policy attribute.
		/// </summary>
		private Asn1ContextTagged CreateAuthenticatedAttributes(byte[] messageDigest, List<byte[]> crls, List<byte[]> ocspResponses, byte[] signaturePolicy)
        {
            Asn1ContextTagged igArr = new Asn1ContextTagged(0);
            igArr.Elements.Add(this.CreateContentTypeAttribute());
            igArr.Elements.Add(this.CreateMessageDigestAttribute(messageDigest));
            igArr.Elements.Add(this.CreateSigningCertificateAttribute(this.certificate, this.digestAlgorithm));

            if (signaturePolicy != null)
            {
                igArr.Elements.Add(this.CreateSignaturePolicyAttribute(signaturePolicy));
            }

            if (crls.Count > 0 || ocspResponses.Count > 0)
            {
                igArr.Elements.Add(this.CreateRevocationInfoAttribute(crls, ocspResponses));
            }

            return igArr;
        }

		private Asn1Sequence CreateContentTypeAttribute()
		{
			Asn1Sequence contentTypeAttrSeq = new Asn1Sequence();
			contentTypeAttrSeq.Elements.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.3"));

			Asn1Set contentTypeAttrSet = new Asn1Set();

			contentTypeAttrSet.Elements.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.7.1"));

			contentTypeAttrSeq.Elements.Add(contentTypeAttrSet);

			return contentTypeAttrSeq;
		}

		private Asn1Sequence CreateMessageDigestAttribute(byte[] messageDigest)
		{
			Asn1Sequence authAttrSignAttrSeq = new Asn1Sequence();
			authAttrSignAttrSeq.Elements.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.4"));

			Asn1Set cmsAttrSignSet = new Asn1Set();
			cmsAttrSignSet.Elements.Add(new Asn1OctetString(messageDigest));

			authAttrSignAttrSeq.Elements.Add(cmsAttrSignSet);

			return authAttrSignAttrSeq;
		}

		/// <summary>
		/// The certificate's full DER encoding is hashed with the signing digest; the hash
		/// algorithm identifier holds only the OID, with no NULL parameter.
		/// </summary>
		internal Asn1Sequence CreateSigningCertificateAttribute(X509Certificate2 certificate, PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
		{
			byte[] certificateHash = null;
			using (var hashAlgorithm = CreateHashAlgorithm(digestAlgorithm))
			{
				certificateHash = hashAlgorithm.ComputeHash(certificate.RawData);
			}

			//1
			Asn1Sequence boundCertSeq = new Asn1Sequence();
			boundCertSeq.Elements.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.16.2.47"));

			//1.1
			Asn1Set signingCertSet = new Asn1Set();
			boundCertSeq.Elements.Add(signingCertSet);

			//1.1.1
			Asn1Sequence signingCertSeq = new Asn1Sequence();
			signingCertSet.Elements.Add(signingCertSeq);

			Asn1Sequence certsSeq = new Asn1Sequence();
			signingCertSeq.Elements.Add(certsSeq);

			Asn1Sequence essCertIdV2Seq = new Asn1Sequence();
			certsSeq.Elements.Add(essCertIdV2Seq);

			Asn1Sequence hashAlgSeq = new Asn1Sequence();
			hashAlgSeq.Elements.Add(new Asn1ObjectIdentifier(GetDigestOid(digestAlgorithm)));
			essCertIdV2Seq.Elements.Add(hashAlgSeq);

			essCertIdV2Seq.Elements.Add(new Asn1OctetString(certificateHash));

			return boundCertSeq;
		}

		private Asn1Sequence CreateSignaturePolicyAttribute(byte[] signaturePolicy)
		{
			Asn1Sequence signaturePolicySeq = new Asn1Sequence();
			signaturePolicySeq.Elements.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.16.2.15"));

			Asn1Set signaturePolicyValue = new Asn1Set();
			signaturePolicyValue.Elements.Add(new Asn1EncodedElement(signaturePolicy));

			signaturePolicySeq.Elements.Add(signaturePolicyValue);

			return signaturePolicySeq;
		}

		/// <summary>
		/// CRLs go into a [0] sequence and OCSP responses into a [1] sequence, each present only
		/// when its list is non-empty; every entry is inserted as already-encoded DER.
		/// </summary>
		internal Asn1Sequence CreateRevocationInfoAttribute(List<byte[]> crls, List<byte[]> ocspResponses)
		{
			Asn1Sequence revocationAttrSeq = new Asn1Sequence();
			revocationAttrSeq.Elements.Add(new Asn1ObjectIdentifier("1.2.840.113583.1.1.8"));

			Asn1Set revocationAttrSet = new Asn1Set();
			revocationAttrSeq.Elements.Add(revocationAttrSet);

			Asn1Sequence revocationInfoSeq = new Asn1Sequence();
			revocationAttrSet.Elements.Add(revocationInfoSeq);

			if (crls.Count > 0)
			{
				Asn1ContextTagged crlsObj = new Asn1ContextTagged(0);

				revocationInfoSeq.Elements.Add(crlsObj);

				Asn1Sequence crlsObjSeq = new Asn1Sequence();

				crlsObj.Elements.Add(crlsObjSeq);

				for (int i = 0; i < crls.Count; i++)
				{
					crlsObjSeq.Elements.Add(new Asn1EncodedElement(crls[i]));
				}
			}

			if (ocspResponses.Count > 0)
			{
				Asn1ContextTagged ocspsObj = new Asn1ContextTagged(1);

				revocationInfoSeq.Elements.Add(ocspsObj);

				Asn1Sequence ocspsObjSeq = new Asn1Sequence();

				ocspsObj.Elements.Add(ocspsObjSeq);

				for (int i = 0; i < ocspResponses.Count; i++)
				{
					ocspsObjSeq.Elements.Add(new Asn1EncodedElement(ocspResponses[i]));
				}
			}

			return revocationAttrSeq;
		}

		private Asn1ContextTagged CreateUnauthenticatedAttributes()
		{
			// The unsigned attributes in [1] hold only the timestamp token attribute.
			return new Asn1ContextTagged(1) { Elements = { this.CreateTimestampTokenAttribute(this.timestampToken) } };
		}

		internal Asn1Sequence CreateTimestampTokenAttribute(byte[] timestampToken)
		{
			Asn1Sequence timestampTokenSeq = new Asn1Sequence();
			timestampTokenSeq.Elements.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.16.2.14"));

			Asn1Set timestampTokenSet = new Asn1Set();
			// The token is inserted as already-encoded DER, in the form ExtractTimestampToken
			// returned it.
			timestampTokenSet.Elements.Add(new Asn1EncodedElement(timestampToken));

			timestampTokenSeq.Elements.Add(timestampTokenSet);

			return timestampTokenSeq;
		}

		#region other private methods

		/// <summary>
		/// Reads the stream in 16 KB blocks until Read returns zero; the empty final transform
		/// completes the hash so that Hash can be read.
		/// </summary>
		private byte[] ComputeStreamHash(ByteRangeReader stream, PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
		{
			byte[] result;

			using (HashAlgorithm hashAlg = CreateHashAlgorithm(digestAlgorithm))
			{
				// Every read is hashed as a block; the hash is finalized once the covered bytes end.
				byte[] buffer = new byte[16384];
				int bytesRead;

				while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					hashAlg.TransformBlock(buffer, 0, bytesRead, buffer, 0);
				}

				hashAlg.TransformFinalBlock(buffer, 0, 0);

				result = hashAlg.Hash;
			}

			return result;
		}

		/// <summary>
		/// Returns a new provider for the four supported digests and null for any other value; the
		/// caller disposes it.
		/// </summary>
		internal static HashAlgorithm CreateHashAlgorithm(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
		{
			HashAlgorithm hashAlgorithmProvider = null;

			switch (digestAlgorithm)
			{
				case PdfDigitalSignatureDigestAlgorithm.Sha1:
					hashAlgorithmProvider = new SHA1CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha256:
					hashAlgorithmProvider = new SHA256CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha384:
					hashAlgorithmProvider = new SHA384CryptoServiceProvider();
					break;
				case PdfDigitalSignatureDigestAlgorithm.Sha512:
					hashAlgorithmProvider = new SHA512CryptoServiceProvider();
					break;
			}

			return hashAlgorithmProvider;
		}

		internal PdfTimeStampEventData CreateTimestampRequest(byte[] data, PdfDigitalSignatureDigestAlgorithm digestAlgorithm, bool computeHash)
		{
			// With computeHash false, data must already be a digest of the chosen algorithm, as
			// RequestTimestampToken passes it.
			byte[] dataHash = data;

			if (computeHash)
			{
				using (var hashAlg = CreateHashAlgorithm(digestAlgorithm))
				{
					dataHash = hashAlg.ComputeHash(data);
				}
			}

			//1
			Asn1Sequence tstambreqSeq = new Asn1Sequence();

			//1.1
			Asn1Sequence messageImprintSeq = new Asn1Sequence();

			//1.1.1
			Asn1Sequence hashAlgSeq = new Asn1Sequence();

			var digestOidStr = GetDigestOid(digestAlgorithm);

			hashAlgSeq.Elements.Add(new Asn1ObjectIdentifier(digestOidStr));
			hashAlgSeq.Elements.Add(new Asn1Null());

			messageImprintSeq.Elements.Add(hashAlgSeq);

			//1.1.2
			messageImprintSeq.Elements.Add(new Asn1OctetString(dataHash));

			//1
			tstambreqSeq.Elements.Add(new Asn1Integer(1));
			// After version 1 come the message imprint, then a random nonce, then a true flag that
			// requests the authority's certificate in the response.
			tstambreqSeq.Elements.Add(messageImprintSeq);

			int nonce;
			using (var rng = RandomNumberGenerator.Create())
			{
				byte[] nonceBytes = new byte[4];
				rng.GetBytes(nonceBytes);
				// Masking with int.MaxValue clears the sign bit, so the nonce is non-negative;
				// e.g. bytes giving -5 (0xFFFFFFFB) become 2147483643.
				nonce = BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue;
			}
			tstambreqSeq.Elements.Add(new Asn1Integer(nonce));

			tstambreqSeq.Elements.Add(new Asn1Boolean(true));

			// Sign and RequestTimestampToken read TimeStampResponse from this object after the
			// callback returns.
			return new PdfTimeStampEventData(dataHash, tstambreqSeq.GetEncoded());
		}

		internal byte[] ExtractTimestampToken(byte[] timeStampResponse)
		{
			byte[] timestampTokenOut = null;

			try
			{
				// The response's first element holds a status sequence and then the token. The
				// token is returned only when the status is an INTEGER whose first content byte,
				// after tag and length, is 0; any parse exception yields null.
				var cd20 = DerElement.ReadElements(timeStampResponse, 2);
				var container110 = DerElement.ReadElements(cd20[0].Elements[0].Value, 1);

				if (container110[0].Tag == 2)
				{
					if (container110[0].Encoded[2] == 0)
					{
						timestampTokenOut = cd20[0].Elements[1].Encoded;
					}
				}
			}
			catch { }

			return timestampTokenOut;
		}

		private int ReadInt32BigEndian(byte[] data, int offset, int length)
		{
			int result = 0;

			for (int i = 0; i < length; i++)
			{
				result = (result << 8) | data[offset + i];
			}

			return result;
		}

		#endregion methods

		#endregion Methods

		#region fields

		private ByteRangeReader stream;

		/// <summary>
		/// Sign sets these fields, and CreateContentInfo reads them through CreateSignerInfo and
		/// CreateAuthenticatedAttributes.
		/// </summary>
		private X509Certificate2 certificate;
		private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
		private byte[] contentHash;
		private byte[] signatureValue;
		private byte[] signaturePolicy;
		private List<byte[]> ocspResponses;
		private List<byte[]> crls;
		/// <summary>
		/// Null until a timestamp response yields a token; once it is set, CreateSignerInfo adds
		/// the unsigned attributes.
		/// </summary>
		private byte[] timestampToken;

		#endregion fields
	}
}
