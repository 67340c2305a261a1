/*
 * Field collection reporting invisibility and refreshing mandatory state from a child.
 */
namespace PDF.Parser.Interfaces
{
    public interface IParserMandatoryCollection : IParserFieldCollection
    {
        bool Invisible { get; }

        void RefreshMandatory(bool childIsMandatory);
    }
}
