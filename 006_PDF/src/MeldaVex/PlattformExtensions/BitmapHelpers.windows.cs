using System;
using System.IO;

namespace MeldaVex.PlattformExtensions
{
   public static class BitmapHelpers
   {
      public static MemoryStream GetPngStream(FileInfo fileInfo)
      {
         try
         {
            return null;
         }
         catch (Exception)
         {
            return null;
         }
      }
   }
}
