using System.Collections.Generic;

namespace PDF.Parser.Interfaces
{
    public interface IParserFieldCollection : IParserField
    {
        /// <summary>
        /// Covers fields below this level too, whereas GetNextLevelFields stops at this level.
        /// </summary>
        List<IParserField> GetAllFields();

        /// <summary>
        /// Alle Kontrollen/Sammlungen die in dieser Ebene vorkommen
        /// </summary>
        /// <returns></returns>
        List<IParserField> GetNextLevelFields();
    }
}
