using System.Collections.Generic;

namespace PDF.Parser.Interfaces
{
    /// <summary>
    /// Control holding sub controls that also acts as a mandatory and field collection; it lists
    /// all or template-compatible controls and removes fields by name.
    /// </summary>
    public interface IParserContainerControl : IParserControl, IParserMandatoryCollection, IParserFieldCollection
    {
        List<IParserControl> SubControls { get; }
        List<IParserControl> GetAllControls();
        List<IParserControl> GetAllTemplateFieldCompatibles();
        void RemoveField(string fieldname);
    }
}
