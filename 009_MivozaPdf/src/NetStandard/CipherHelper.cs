/*
 * Wraps an AesCbcCipher so callers can push data through in pieces with Process and close with
 * Finish, or do both at once with Transform. The cipher is set up once in the constructor, so each
 * helper serves a single run of data.
 */
using System;
using System.IO;
using System.Linq;


namespace Mivoza.Pdf.NetStandard
{
	internal class CipherHelper
	{
        private AesCbcCipher cipher;

        public CipherHelper(bool forEncryption, byte[] key, byte[] iv)
        {
            this.cipher = new AesCbcCipher();
            // When encrypting, the IV itself is passed through Process once and the bytes it
            // returns are dropped.
            this.cipher.Init(forEncryption, iv, key);
            if (forEncryption) {
                this.Process(iv, 0, iv.Length);
            }
        }

		internal byte[] Process(byte[] data)
		{
			return this.Process(data, 0, data.Length);
		}

		internal byte[] Process(byte[] data, int offset, int count)
		{
			int outputSize = this.cipher.GetUpdateOutputSize(count);
			byte[] array = null;
			// When the cipher reports no output yet, the array stays null and null is returned, so
			// callers must check for it.
			if (outputSize > 0) {
				array = new byte[outputSize];
			}
			this.cipher.Update(data, offset, count, array, 0);
			return array;
		}

		internal byte[] Finish()
		{
			byte[] array = new byte[this.cipher.GetFinalOutputSize(0)];
			int num = 0;
			num = this.cipher.DoFinal(array, 0);
			// DoFinal may fill less than the size it asked for; the result is then copied into an
			// array of exactly that length.
			if (num != array.Length) {
				byte[] array2 = new byte[num];
				Array.Copy(array, 0, array2, 0, num);
				return array2;
			}
			return array;
		}

		internal byte[] Transform(byte[] data)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				byte[] array = this.Process(data, 0, data.Length);
				if (array != null && array.Length != 0)
				{
					memoryStream.Write(array, 0, array.Length);
				}
				// If Finish throws, the error is dropped and only the bytes from Process are
				// returned.
				try
				{
					byte[] array2 = this.Finish();
					memoryStream.Write(array2, 0, array2.Length);
				}
				catch
				{
				}
				return memoryStream.ToArray();
			}
		}
	}
}
