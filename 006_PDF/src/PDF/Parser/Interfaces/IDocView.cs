/*
 * Document view field collection that also exposes its container tabs.
 */
using System.Collections.Generic;

namespace PDF.Parser.Interfaces
{
    public interface IDocView : IParserFieldCollection
    {
        List<IParserContainerControl> Tabs { get; }
    }
}
