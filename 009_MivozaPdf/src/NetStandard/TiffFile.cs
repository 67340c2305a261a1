/*
 * Parses the TIFF byte-order header and follows the chain of image file directories (IFDs),
 * collecting a TiffDirectory for each one. The entries of each directory are read as fixed 12-byte
 * records. Once the chain ends, a sequence of per-directory passes runs in a fixed order, and each
 * pass covers every directory before the next begins; two of these passes are controlled by the
 * caller's flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Imaging.Tiff;

namespace Mivoza.Pdf.NetStandard
{
    internal class TiffFile
    {
        /// <summary>
        /// Holds directories in the order the IFD chain visits them.
        /// </summary>
        private List<TiffDirectory> m_Directories;
        internal TiffFile()
        {
            this.m_Directories = new List<TiffDirectory>();
            
        }

        internal List<TiffDirectory> Directories { get { return this.m_Directories; } }

        internal void Read(Stream stream)
        {
            Read(stream, 0L, true, true);
        }

        /// <summary>
        /// The header is read from the stream's current position, so callers position the stream
        /// first; offset is added only to the IFD pointers.
        /// </summary>
        internal void Read(Stream stream, long offset, bool parseIFD, bool populateData)
        {
            StreamDataReader handler = null;
            int first = stream.ReadByte();
            int second = stream.ReadByte();
            // Two 73 bytes select the little-endian reader and two 77 bytes the big-endian reader;
            // any other pair throws.
            if (first == 73 && second == 73)
            {
                handler = new LittleEndianDataReader(stream);
            }
            else
            {
                if (first != 77 || second != 77)
                {
                    throw new TiffDecodeException("Invalid TIFF marker, unknown byte order");
                }
                handler = new BigEndianDataReader(stream);
            }
            second = handler.ReadInt16();
            if (second != 42)
            {
                throw new TiffDecodeException(string.Format("Invalid TIFF marker, expected value 42, actual value: {0}", second));
            }
            // Records each IFD position, so a pointer back to a directory already read ends the
            // chain.
            HashSet<long> visitedOffsets = new HashSet<long>();
            while (true)
            {
                // The chain stops on a zero pointer, on a pointer at or past the end of the
                // stream, or on a repeated position.
                uint ifdOffset = handler.ReadUInt32();
                if (ifdOffset <= 0L || offset + ifdOffset >= stream.Length || !visitedOffsets.Add(offset + ifdOffset))
                {
                    break;
                }
                long position = stream.Seek(offset + ifdOffset, SeekOrigin.Begin);
                short entryCount = handler.ReadInt16();
                // Counts above 32767 read as negative and stop the walk.
                if (entryCount < 0)
                {
                    break;
                }
                TiffDirectory tiffFileDirectory = new TiffDirectory(handler, !parseIFD);
                this.m_Directories.Add(tiffFileDirectory);
                while (entryCount > 0)
                {
                    TiffEntry entry = this.ReadEntry(handler);
                    if (entry == null)
                    {
                        break;
                    }
                    // If a tag appears twice in one directory, the later entry replaces the
                    // earlier one.
                    tiffFileDirectory.Entries[entry.Tag] = entry;
                    entryCount -= 1;
                }
            }
            // These passes start only after every directory has been read, so each pass sees the
            // complete list.
            int i;
            for (i = 0; i < this.m_Directories.Count; i++)
            {
                this.m_Directories[i].InsertStub();
            }
            for (i = 0; i < this.m_Directories.Count; i++)
            {
                this.m_Directories[i].UncheckCommand();
            }
            if (parseIFD)
            {
                for (i = 0; i < this.m_Directories.Count; i++)
                {
                    this.m_Directories[i].ReadImageData();
                }
            }
            if (populateData)
            {
                for (i = 0; i < this.m_Directories.Count; i++)
                {
                    this.m_Directories[i].ReadColorMap();
                }
            }
        }

        /// <summary>
        /// Reads one 12-byte entry: tag, type, count, then 4 bytes of value or offset. A zero tag
        /// returns null after only 2 bytes have been read.
        /// </summary>
        private TiffEntry ReadEntry(StreamDataReader handler)
        {
            ushort tag = handler.ReadUInt16();
            if (tag <= 0)
            {
                return null;
            }
            TiffFieldKind fieldKind = (TiffFieldKind)handler.ReadInt16();
            int count = handler.ReadInt32();
            uint value = 0u;
            // A single Short or Byte takes up the start of the 4-byte field; the remaining bytes
            // are read and discarded so the next entry starts 12 bytes later.
            if (fieldKind == TiffFieldKind.Short && count == 1)
            {
                value = handler.ReadUInt16();
                short padding = handler.ReadInt16();
            }
            else if (fieldKind == TiffFieldKind.Byte && count == 1)
            {
                value = (uint)handler.ReadByte();
                byte[] padding = handler.ReadBytes(3);
            }
            else
            {
                value = handler.ReadUInt32();
            }
            return new TiffEntry
            {
                Tag = (TiffTag)tag,
                FieldType = fieldKind,
                Value = value,
                Count = count
            };
        }
    }
}
