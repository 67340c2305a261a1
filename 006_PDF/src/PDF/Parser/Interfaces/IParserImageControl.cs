/*
 * Image parser control that draws an image read from a stream.
 */
using System.IO;

namespace PDF.Parser.Interfaces
{
    public interface IParserImageControl : IParserControl
    {
        void DrawImage(Stream imageStream);
    }
}
