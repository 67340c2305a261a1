/*
 * Chooses a parser module by file or document type, exposes a data parser module, and lists master
 * parameters for a file.
 */
using System.Collections.Generic;
using System.IO;
using LorleVel;
using static LorleVel.UnitTypeDefs;

namespace PDF.Parser.Interfaces
{
    public interface IParserModulSelector
    {
        IParserModul GetParserModul(FileInfo fi);

        IParserModul GetParserModul(Doctype docType);

        IParserModul DataParser { get; }

        List<string> GetMasterParams(FileInfo fi);
    }
}
