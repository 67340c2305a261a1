/*
 * Wraps one fixed byte array as a seekable read/write PdfStream with its own cursor. Reads, writes
 * and seeks all stop at the array's end instead of growing it, and only SetLength replaces the
 * array, copying the old bytes across. The byte-array constructor keeps the caller's array itself,
 * so writes show up in it. Clone shares that same array and starts a fresh cursor at 0.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Mivoza.Pdf.Core
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class PdfMemoryStream : PdfStream
  {
    /// <summary>
    /// Backing store whose length is the stream length; only SetLength swaps it for a new array.
    /// </summary>
    private byte[] buffer;
    private long position;

    public PdfMemoryStream(int size)
    {
      // The new array is all zeros, so Length is already size before anything is written.
      this.buffer = new byte[size];
      this.position = 0;
    }

    public PdfMemoryStream(byte[] data)
    {
      this.buffer = data;
      this.position = 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public byte[] Buffer
    {
      get
      {
        return this.buffer;
      }
    }

    public override long Length
    {
      get
      {
        return this.buffer.Length;
      }
    }

    public override long Position
    {
      get
      {
        return this.position;
      }
      set
      {
        // Targets past the end are clamped to Length, so 12 on a 10-byte array lands at 10.
        this.position = value > this.buffer.Length ? this.buffer.Length : value;
      }
    }

    public override bool CanRead
    {
      get
      {
        return true;
      }
    }

    public override bool CanWrite
    {
      get
      {
        return true;
      }
    }

    public override bool CanSeek
    {
      get
      {
        return true;
      }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      if (this.buffer.Length == 0 || this.position == this.buffer.Length)
      {
        return 0;
      }

      // Copies whatever remains, up to count: with 10 bytes at position 7, a request for 5 copies
      // 3 and leaves position at 10, so the next call returns 0.
      int bytesLeft = (int)Math.Min(this.buffer.Length - this.position, count);
      System.Buffer.BlockCopy(this.buffer, (int)this.position, buffer, offset, bytesLeft);

      this.position += bytesLeft;

      return bytesLeft;
    }

    public override int ReadByte()
    {
      if (this.position == this.buffer.Length)
      {
        return -1;
      }

      // Returns the byte as 0..255 and advances, so -1 only marks the end.
      return this.buffer[this.position++];
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      // Writes never grow the array: with 4 bytes at position 3, a count of 5 copies 1 byte and
      // drops the rest.
      int todo = (int)Math.Min(this.buffer.Length - this.position, count);

      if (todo <= 0)
      {
        return;
      }

      System.Buffer.BlockCopy(buffer, offset, this.buffer, (int)this.position, todo);

      this.position += todo;
    }

    public override void WriteByte(byte value)
    {
      // At the end the byte is discarded and position stays put.
      if (this.position < this.buffer.Length)
      {
        this.buffer[this.position++] = value;
      }
    }

    public override void SetLength(long value)
    {
      if (value != this.buffer.Length)
      {
        // Growing pads with zeros and shrinking truncates; position is clamped to the new length.
        byte[] tmp = new byte[value];
        int min = Math.Min(this.buffer.Length, tmp.Length);

        System.Buffer.BlockCopy(this.buffer, 0, tmp, 0, min);

        this.buffer = tmp;

        if (this.position > value)
        {
          this.position = value;
        }
      }
    }

    public override void Flush()
    {
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
      switch (origin)
      {
        case SeekOrigin.Begin:
          this.position = offset;
          break;
        case SeekOrigin.Current:
          this.position += offset;
          break;
        case SeekOrigin.End:
          // From End the offset is added, so offset -2 on a 10-byte buffer gives position 8.
          this.position = this.buffer.Length + offset;
          break;
        default:
          break;
      }

      // Whatever the origin, the result is clamped to 0..Length, so seeking Current by -5 from
      // position 2 gives 0.
      if (this.position < 0)
      {
        this.position = 0;
      }

      if (this.position > this.buffer.Length)
      {
        this.position = this.buffer.Length;
      }

      return this.position;
    }

    public override int Peek()
    {
      if (this.position == this.buffer.Length)
      {
        return -1;
      }
      // Same as ReadByte but position is left unchanged.
      return this.buffer[this.position];
    }

    public override void WriteTo(Stream stream)
    {
      // Writes the whole array from offset 0, regardless of the current position.
      stream.Write(this.buffer, 0, this.buffer.Length);
    }

    public override PdfStream Clone()
    {
      // Both streams read the same array, so writes through either are seen by both and only the
      // cursor is separate.
      return new PdfMemoryStream(this.buffer) { position = 0 };
    }
  }
}
