/*
 * Exposes a window of capacity bytes of another stream, starting where that stream is positioned
 * at construction. It keeps its own position relative to that start. Whenever Position changes, it
 * seeks the base stream to start plus position, and reads are cut off at capacity. Write,
 * WriteByte and Flush pass straight through to the base stream without moving this position.
 */
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
  internal class SubStream : Stream
  {
    private Stream baseStream;
    private long position;
    /// <summary>
    /// Absolute offset in the base stream of the window's byte 0, captured once in the constructor.
    /// </summary>
    private long start;
    private long capacity;

    internal SubStream(Stream baseStream, long capacity)
    {
      this.baseStream = baseStream;
      this.capacity = capacity;
      this.position = 0;
      this.start = baseStream.Position;
    }

    public override long Length
    {
      get
      {
        return this.capacity;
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
        // An unchanged value returns before touching the base stream.
        if (value == this.Position)
        {
          return;
        }

        // Targets at or past capacity leave position and the base stream where they are.
        if (value >= this.capacity)
        {
          return;
        }

        this.position = value;
        // Maps the relative position onto the base stream: with start 100 and position 5 it seeks
        // to 105.
        baseStream.Seek(this.start + this.position, System.IO.SeekOrigin.Begin);
      }
    }

    public override bool CanRead
    {
      get
      {
        return baseStream.CanRead;
      }
    }

    public override bool CanWrite
    {
      get
      {
        return baseStream.CanWrite;
      }
    }

    public override bool CanSeek
    {
      get
      {
        return baseStream.CanSeek;
      }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      // Count is cut to what is left in the window: capacity 10, position 8 and count 5 read at
      // most 2 bytes from the base stream's current position.
      if ((this.position + count) > this.capacity)
      {
        count = (int)(this.capacity - this.position);
      }

      int result = baseStream.Read(buffer, offset, count);
      this.position += result;
      return result;
    }

    public override int ReadByte()
    {
      if (this.position < this.capacity)
      {
        ++this.position;
        return baseStream.ReadByte();
      }

      return -1;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      baseStream.Write(buffer, offset, count);
    }

    public override void WriteByte(byte value)
    {
      baseStream.WriteByte(value);
    }

    public override void SetLength(long value)
    {
      // Only the window size changes; the base stream's length is not touched.
      this.capacity = value;
    }

    public override void Flush()
    {
      baseStream.Flush();
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
      switch (origin)
      {
        case SeekOrigin.Begin:
          this.Position = offset;
          break;
        case SeekOrigin.Current:
          this.Position = this.Position + offset;
          break;
        case SeekOrigin.End:
          // From End the offset is added to capacity, so negative offsets move backward.
          this.Position = this.capacity + offset;
          break;
        default:
          break;
      }

      // Returns the position after the setter ran, which is the old value when the setter ignored
      // the computed target.
      return this.Position;
    }
  }
}
