/*
 * Implements IImageHelper with one method that takes a memory stream and returns null from both
 * its normal and exception paths.
 */
using PDF.Parser.Interfaces;
using System.IO;

namespace PDF.Parser.Parser
{
    public class ImageHelper : IImageHelper
    {
        public MemoryStream BmptoPng(MemoryStream tmp)
        {
            try
            {
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
