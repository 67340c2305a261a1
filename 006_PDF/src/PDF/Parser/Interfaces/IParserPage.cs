/*
 * Page of parser fields supporting deletion, positional insertion, index lookup and lookup by
 * name.
 */
namespace PDF.Parser.Interfaces
{
    public interface IParserPage : IParserFieldCollection
    {
        bool DeleteItem(IParserField item);

        void AddItem(IParserField item, int pos = -1);
        int IndexOf(IParserField item);

        IParserField FindField(string name);
    }
}
