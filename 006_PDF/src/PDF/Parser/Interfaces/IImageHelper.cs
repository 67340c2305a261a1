/*
 * Image helper contract converting a BMP memory stream into PNG.
 */
using System.IO;

namespace PDF.Parser.Interfaces
{
    public interface IImageHelper
    {
        MemoryStream BmptoPng(MemoryStream tmp);
    }
}
