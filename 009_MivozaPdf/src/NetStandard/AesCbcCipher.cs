using System;
using System.Security.Cryptography;
using Mivoza.Pdf.Core.Security;

namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// AES in CBC mode with PKCS#7 padding over data handed in piece by piece. A full block is
	/// passed on only when more data follows it: the last one is held back until the end, where
	/// the padding is added or taken off.
	/// </summary>
	internal class AesCbcCipher
	{
		private const int BlockSize = 16;

		private readonly byte[] buffer = new byte[BlockSize];

		private int bufferCount;

		private bool forEncryption;

		private AesCipher cipher;

		internal void Init(bool forEncryption, byte[] iv, byte[] key)
		{
			this.forEncryption = forEncryption;
			this.cipher = new AesCipher();
			this.cipher.Init(forEncryption, key, iv);
			this.bufferCount = 0;
		}

		/// <summary>
		/// The number of bytes that Update writes for count more input bytes.
		/// </summary>
		internal int GetUpdateOutputSize(int count)
		{
			int total = bufferCount + count;
			int rest = total % BlockSize;
			if (rest == 0)
			{
				return Math.Max(0, total - BlockSize);
			}
			return total - rest;
		}

		internal int Update(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
		{
			int written = 0;
			for (int i = 0; i < count; i++)
			{
				if (bufferCount == BlockSize)
				{
					cipher.ProcessBlock(buffer, 0, output, outputOffset + written);
					written += BlockSize;
					bufferCount = 0;
				}
				buffer[bufferCount++] = input[inputOffset + i];
			}
			return written;
		}

		/// <summary>
		/// The largest number of bytes that DoFinal writes after count more input bytes.
		/// </summary>
		internal int GetFinalOutputSize(int count)
		{
			int total = bufferCount + count;
			return forEncryption ? total - (total % BlockSize) + BlockSize : total;
		}

		internal int DoFinal(byte[] output, int outputOffset)
		{
			if (forEncryption)
			{
				int written = 0;
				if (bufferCount == BlockSize)
				{
					cipher.ProcessBlock(buffer, 0, output, outputOffset);
					written = BlockSize;
					bufferCount = 0;
				}
				byte pad = (byte)(BlockSize - bufferCount);
				while (bufferCount < BlockSize)
				{
					buffer[bufferCount++] = pad;
				}
				cipher.ProcessBlock(buffer, 0, output, outputOffset + written);
				bufferCount = 0;
				return written + BlockSize;
			}
			if (bufferCount != BlockSize)
			{
				throw new CryptographicException("The encrypted data is not a whole number of blocks.");
			}
			byte[] block = new byte[BlockSize];
			cipher.ProcessBlock(buffer, 0, block, 0);
			bufferCount = 0;
			int padding = block[BlockSize - 1];
			if (padding < 1 || padding > BlockSize)
			{
				throw new CryptographicException("The padding of the decrypted data is invalid.");
			}
			Array.Copy(block, 0, output, outputOffset, BlockSize - padding);
			return BlockSize - padding;
		}
	}
}
