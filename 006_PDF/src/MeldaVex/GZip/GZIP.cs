/*
 * Wraps GZipStream for three kinds of input: byte arrays, a pair of source and target streams, and
 * one seekable stream rewritten in place. The array and in-place forms both go through the
 * two-stream form, which copies in 4096-byte chunks. Null arguments and streams lacking the needed
 * abilities throw before any work.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace MeldaVex.GZip
{
   /// <summary>
   ///     gzip (GNU zip)
   /// </summary>
   public static class GZIP
   {
      private const int BUFFER_SIZE = 4096;
      private const string CAN_NOT_READ = "Can not read.";
      private const string CAN_NOT_WRITE = "Can not write.";
      private const string CAN_NOT_SEEK = "Can not seek.";

      /// <summary>
      /// The inner call has already disposed its GZipStream, so the gzip trailer is written before
      /// ToArray.
      /// </summary>
      public static byte[] Compress(byte[] bytes)
      {
         if (bytes == null)
         {
            throw new ArgumentNullException("bytes");
         }

         using (MemoryStream uncompressed = new MemoryStream(bytes))
         {
            using (MemoryStream compressed = new MemoryStream())
            {
               Compress(uncompressed, compressed);

               return compressed.ToArray();
            }
         }
      }

      /// <summary>
      /// Compresses the whole stream from position 0 into memory, then overwrites it from the
      /// start. SetLength cuts off the old tail; without it, bytes left past the compressed length
      /// would remain. The stream must allow reading, writing and seeking.
      /// </summary>
      public static void Compress(Stream stream)
      {
         if (stream == null)
         {
            throw new ArgumentNullException("stream");
         }
         if (!stream.CanRead)
         {
            throw new ArgumentException(CAN_NOT_READ, "stream");
         }
         if (!stream.CanWrite)
         {
            throw new ArgumentException(CAN_NOT_WRITE, "stream");
         }
         if (!stream.CanSeek)
         {
            throw new ArgumentException(CAN_NOT_SEEK, "stream");
         }

         using (MemoryStream compressed = new MemoryStream())
         {
            stream.Position = 0;

            Compress(stream, compressed);

            compressed.Position = 0;
            stream.Position = 0;
            stream.SetLength(compressed.Length);

            byte[] buffer = new byte[BUFFER_SIZE];

            while (true)
            {
               int size = compressed.Read(buffer, 0, buffer.Length);

               if (size == 0)
               {
                  break;
               }

               stream.Write(buffer, 0, size);
            }
         }
         stream.Flush();
      }

      /// <summary>
      /// Reads the source from its current position, not from the start. leaveOpen is true, so the
      /// target stays open and readable after the GZipStream is disposed.
      /// </summary>
      public static void Compress(Stream uncompressed, Stream compressed)
      {
         if (uncompressed == null)
         {
            throw new ArgumentNullException("uncompressed");
         }
         if (compressed == null)
         {
            throw new ArgumentNullException("compressed");
         }
         if (!uncompressed.CanRead)
         {
            throw new ArgumentException(CAN_NOT_READ, "uncompressed");
         }
         if (!compressed.CanWrite)
         {
            throw new ArgumentException(CAN_NOT_WRITE, "compressed");
         }

         using (GZipStream stream = new GZipStream(compressed, CompressionMode.Compress, true))
         {
            byte[] buffer = new byte[BUFFER_SIZE];

            while (true)
            {
               int size = uncompressed.Read(buffer, 0, buffer.Length);

               if (size == 0)
               {
                  break;
               }

               stream.Write(buffer, 0, size);
            }
            // Disposing the GZipStream at the end of the block, not this Flush, writes the final
            // gzip data.
            stream.Flush();
         }
      }

      public static byte[] Decompress(byte[] bytes)
      {
         if (bytes == null)
         {
            throw new ArgumentNullException("bytes");
         }

         using (MemoryStream compressed = new MemoryStream(bytes))
         {
            using (MemoryStream uncompressed = new MemoryStream())
            {
               Decompress(compressed, uncompressed);

               return uncompressed.ToArray();
            }
         }
      }

      /// <summary>
      /// Mirrors the in-place Compress: it reads the whole stream from position 0, then writes the
      /// result back and resizes the stream to the decompressed length.
      /// </summary>
      public static void Decompress(Stream stream)
      {
         if (stream == null)
         {
            throw new ArgumentNullException("stream");
         }
         if (!stream.CanRead)
         {
            throw new ArgumentException(CAN_NOT_READ, "stream");
         }
         if (!stream.CanWrite)
         {
            throw new ArgumentException(CAN_NOT_WRITE, "stream");
         }
         if (!stream.CanSeek)
         {
            throw new ArgumentException(CAN_NOT_SEEK, "stream");
         }

         using (MemoryStream uncompressed = new MemoryStream())
         {
            stream.Position = 0;

            Decompress(stream, uncompressed);

            uncompressed.Position = 0;
            stream.Position = 0;
            stream.SetLength(uncompressed.Length);

            byte[] buffer = new byte[BUFFER_SIZE];

            while (true)
            {
               int size = uncompressed.Read(buffer, 0, buffer.Length);

               if (size == 0)
               {
                  break;
               }

               stream.Write(buffer, 0, size);
            }
         }
         stream.Flush();
      }

      /// <summary>
      /// Data that is not gzip makes GZipStream throw; this method does not catch it.
      /// </summary>
      public static void Decompress(Stream compressed, Stream uncompressed)
      {
         if (compressed == null)
         {
            throw new ArgumentNullException("compressed");
         }
         if (uncompressed == null)
         {
            throw new ArgumentNullException("uncompressed");
         }
         if (!compressed.CanRead)
         {
            throw new ArgumentException(CAN_NOT_READ, "compressed");
         }
         if (!uncompressed.CanWrite)
         {
            throw new ArgumentException(CAN_NOT_WRITE, "uncompressed");
         }

         using (GZipStream stream = new GZipStream(compressed, CompressionMode.Decompress, true))
         {
            byte[] buffer = new byte[BUFFER_SIZE];

            while (true)
            {
               int size = stream.Read(buffer, 0, buffer.Length);

               if (size == 0)
               {
                  break;
               }

               uncompressed.Write(buffer, 0, size);
            }
            uncompressed.Flush();
         }
      }
   }
}
