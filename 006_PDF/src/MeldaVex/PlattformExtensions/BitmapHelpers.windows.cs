/*
 * Reads a whole file into a memory stream without checking its format, returning null if the read
 * fails for any reason.
 */
using System;
using System.IO;

namespace MeldaVex.PlattformExtensions
{
   public static class BitmapHelpers
   {
      public static MemoryStream GetPngStream(this FileInfo fileInfo)
      {
         try
         {
            return new MemoryStream(File.ReadAllBytes(fileInfo.FullName));
         }
         catch (Exception)
         {
            return null;
         }
      }
   }
}
