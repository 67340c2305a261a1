/*
 * Decodes LZW-compressed PDF stream data into bytes. Initialize fills a shared code table with the
 * 256 single-byte entries and stores starting values in a state object. Reset copies those values
 * into working fields, and Decode then reads variable-width codes through a bit reader, grows the
 * table and writes each code's byte sequence to the output. The two-argument Decode does not call
 * Reset, so Reset or the one-argument Decode must run first. Once EndOfData is set, later Decode
 * calls stop at once until ClearEndOfData or Initialize clears it.
 */
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard {
	internal class LzwDecoder
	{
		private LzwDecoderState decoderState;
		private BitStreamReader bitReader;

		private int codeLength;

		private int code;

		private int previousCode;

		/// <summary>
		/// Next table slot to fill. It starts at 258 because code 256 means clear and code 257
		/// means end of data.
		/// </summary>
		private int nextCode;
		private int sequenceLength;

		internal LzwDecoder(PdfCosDictionary decodeParms) : this(decodeParms, false)
		{
		}

		internal LzwDecoder(PdfCosDictionary decodeParms, bool useAlternateReader)
		{
			Initialize(decodeParms, useAlternateReader);
		}

		internal void Initialize(PdfCosDictionary decodeParms, bool useAlternateReader)
		{
			if (this.decoderState == null) this.decoderState = new LzwDecoderState();

			this.decoderState.EndOfData = false;
			// EarlyChange falls back to 1 when there are no decode parameters. It moves each
			// code-width increase one code earlier.
			this.decoderState.EarlyChange = decodeParms?.EditMenu("/EarlyChange", 1) ?? 1;

			// Codes 0 to 255 stand for themselves: one-byte entries with no prefix.
			for (var i = 0; i < 256; i++)
			{
				this.decoderState.Table[i].Suffix = (byte)i;
				this.decoderState.Table[i].FirstByte = (byte)i;
				this.decoderState.Table[i].Length = 1;
				this.decoderState.Table[i].Prefix = -1;
			}

			for (var i = 256; i < this.decoderState.Table.Length; i++)
			{
				this.decoderState.Table[i].Suffix = 0;
				this.decoderState.Table[i].FirstByte = 0;
				this.decoderState.Table[i].Length = 0;
				this.decoderState.Table[i].Prefix = -1;
			}

			this.decoderState.CodeLength = 9;
			this.decoderState.Code = -1;
			this.decoderState.NextCode = 258;
			this.decoderState.PreviousCode = -1;

			if (useAlternateReader)
			{
				this.bitReader = new LzwBitReader();
			}
			else
			{
				this.bitReader = new BitStreamReader();
			}
		}

		internal void ClearEndOfData()
		{
			decoderState.EndOfData = false;
		}

		internal void Reset()
		{
			codeLength = decoderState.CodeLength;
			code = decoderState.Code;
			previousCode = decoderState.PreviousCode;
			nextCode = decoderState.NextCode;
			sequenceLength = 0;
		}

		internal PdfBlockStream Decode(Stream input)
		{
			Reset();
			var output = new PdfBlockStream();
			Decode(input, output);
			// Rewinds the stream so the caller reads the decoded bytes from the start.
			output.Position = 0;
			return output;
		}

		internal void Decode(Stream input, Stream output)
		{
			this.bitReader.SetStream(input);

			while (true)
			{
				if (this.decoderState.EndOfData)
				{
					break;
				}

				code = this.bitReader.ReadBits(codeLength);
				if (code == -1)
				{
					break;
				}

				// When the input is fully consumed and the bit reader reports no more data,
				// decoding ends without emitting the code just read.
				if (input.Length == input.Position)
				{
					if (this.bitReader.NoMoreData)
					{
						this.decoderState.EndOfData = true;
						return;
					}
				}

				if (code == 257)
				{
					this.decoderState.EndOfData = true;
					return;
				}

				if (code == 256)
				{
					codeLength = 9;
					nextCode = 258;
					previousCode = -1;
					continue;
				}

				// Rejects a code that has no table entry yet: one past the next slot, one outside
				// the table, or a non-literal first code after a clear.
				if (code < 0 || code > nextCode || code >= this.decoderState.Table.Length || (previousCode == -1 && code > 255))
				{
					break;
				}

				if (previousCode == -1)
				{
					previousCode = code;
				}
				else
				{
					if (nextCode >= this.decoderState.Table.Length)
					{
						break;
					}

					// Each new entry is the previous sequence plus one byte, so it inherits that
					// sequence's first byte and is one byte longer.
					this.decoderState.Table[nextCode].Prefix = previousCode;
					this.decoderState.Table[nextCode].FirstByte = this.decoderState.Table[previousCode].FirstByte;
					this.decoderState.Table[nextCode].Length = (ushort)(this.decoderState.Table[previousCode].Length + 1);

					if (code < nextCode)
					{
						this.decoderState.Table[nextCode].Suffix = this.decoderState.Table[code].FirstByte;
					}
					else if (code == nextCode)
					{
						// Here the code is the entry being defined, so its last byte equals its
						// own first byte, which was copied from the previous code just above.
						this.decoderState.Table[nextCode].Suffix = this.decoderState.Table[nextCode].FirstByte;
					}

					nextCode++;

					// With EarlyChange 1 at width 9 the limit is 512 - 1 - 1 = 510, so the width
					// becomes 10 once nextCode reaches 511. The width never goes above 12 bits.
					if (nextCode > (1 << codeLength) - this.decoderState.EarlyChange - 1)
					{
						codeLength++;
						if (codeLength > 12)
						{
							codeLength = 12;
						}
					}

					previousCode = code;
				}

				if (code > 255)
				{
					int i;
					sequenceLength = this.decoderState.Table[code].Length;
					this.decoderState.StackPosition = 0;
					this.decoderState.StackLength = sequenceLength;
					i = this.decoderState.StackLength;

					// Walks the prefix chain from the last byte back to the first, filling the
					// stack from index Length-1 down. For example, an entry with prefix 65 and
					// suffix 66 sets Stack[1] to 66, then Stack[0] to 65.
					do
					{
						this.decoderState.Stack[--i] = this.decoderState.Table[code].Suffix;
						if ((code = this.decoderState.Table[code].Prefix) < 0)
						{
							break;
						}
					} while (i > 0);

					while (this.decoderState.StackPosition < this.decoderState.StackLength)
					{
						output.WriteByte(this.decoderState.Stack[this.decoderState.StackPosition++]);
					}
				}
				else
				{
					this.decoderState.Stack[0] = (byte)code;
					this.decoderState.StackPosition = 0;
					this.decoderState.StackLength = 1;

					while (this.decoderState.StackPosition < this.decoderState.StackLength)
					{
						output.WriteByte(this.decoderState.Stack[this.decoderState.StackPosition++]);
					}
				}
			}
		}
	}
}
