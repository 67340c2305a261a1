using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// Base of the security handlers: encrypts the strings and streams of each object while a
    /// document is saved and writes the /Encrypt dictionary.
    /// </summary>
    public abstract class PdfSecurityHandler
    {
        /// <summary>
        /// First element of the file identifier; it enters the encryption key.
        /// </summary>
        protected byte[] documentID;

        private int objectNumber;
        private int generation;
        private MemoryStream pending;

        internal byte[] DocumentId
        {
            get { return documentID; }
            set { documentID = value; }
        }

        /// <summary>
        /// Computes the keys (O, U, file key) from the passwords and the document ID.
        /// </summary>
        internal abstract void ComputePublicKeyInternal();

        internal abstract byte[] Encrypt(byte[] bytes, int objectId, int generationNumber);

        internal abstract byte[] Decrypt(byte[] bytes, int objectId, int generationNumber);

        internal abstract PdfCosDictionaryContainer GetEncryptionDictionary();

        /// <summary>
        /// Computes the keys and returns the /Encrypt dictionary for the file being saved.
        /// </summary>
        internal PdfCosDictionaryContainer CreateEncryptionDictionary()
        {
            ComputePublicKeyInternal();
            return GetEncryptionDictionary();
        }

        /// <summary>
        /// Encrypts a string's bytes for the given object.
        /// </summary>
        internal byte[] EncryptData(byte[] bytes, int objectId, int generationNumber)
        {
            return Encrypt(bytes, objectId, generationNumber);
        }

        /// <summary>
        /// Encrypts a stream's data for the given object; the result is a new stream.
        /// </summary>
        internal Stream EncryptData(Stream stream, int objectId, int generationNumber)
        {
            byte[] data = ReadAll(stream);
            byte[] result = Encrypt(data, objectId, generationNumber);
            if (result == data)
            {
                stream.Position = 0;
                return stream;
            }
            return new PdfMemoryStream(result);
        }

        /// <summary>
        /// The stream's data from its start.
        /// </summary>
        private static byte[] ReadAll(Stream stream)
        {
            byte[] data = new byte[stream.Length];
            stream.Position = 0;
            int read = 0;
            while (read < data.Length)
            {
                int count = stream.Read(data, read, data.Length - read);
                if (count <= 0)
                {
                    break;
                }
                read += count;
            }
            return data;
        }

        /// <summary>
        /// Decrypts a string or stream data of the given object.
        /// </summary>
        internal byte[] DecryptData(byte[] bytes, int objectId, int generationNumber)
        {
            return Decrypt(bytes, objectId, generationNumber);
        }

        /// <summary>
        /// Decrypts a stream's data for the given object; the result is a new block stream.
        /// </summary>
        internal Stream DecryptData(Stream stream, int objectId, int generationNumber)
        {
            byte[] data = ReadAll(stream);
            byte[] result = Decrypt(data, objectId, generationNumber);
            if (result == data)
            {
                stream.Position = 0;
                return stream;
            }
            PdfBlockStream decrypted = new PdfBlockStream();
            decrypted.Write(result, 0, result.Length);
            decrypted.Position = 0;
            return decrypted;
        }

        /// <summary>
        /// Starts the data of a stream object that is written in parts (AddStreamData) and ended by
        /// EndStreamData.
        /// </summary>
        internal void BeginStreamData(int objectId, int generationNumber)
        {
            objectNumber = objectId;
            generation = generationNumber;
            pending = new MemoryStream();
        }

        /// <summary>
        /// Adds a part of the data started by BeginStreamData.
        /// </summary>
        internal void AddStreamData(byte[] buffer, int offset, int count, Stream output)
        {
            pending.Write(buffer, offset, count);
        }

        /// <summary>
        /// Encrypts the data collected since BeginStreamData and writes it to output.
        /// </summary>
        internal void EndStreamData(Stream output)
        {
            byte[] result = Encrypt(pending.ToArray(), objectNumber, generation);
            output.Write(result, 0, result.Length);
            pending = null;
        }

        /// <summary>
        /// Copies length bytes from source to output, encrypted for the given object.
        /// </summary>
        internal void CopyEncrypted(Stream source, Stream output, int length, int objectId)
        {
            byte[] data = new byte[length];
            int read = 0;
            while (read < length)
            {
                int count = source.Read(data, read, length - read);
                if (count <= 0)
                {
                    break;
                }
                read += count;
            }
            byte[] result = Encrypt(data, objectId, 0);
            output.Write(result, 0, result.Length);
        }
    }
}
