/*
 * Extends IDataSource with two more ints and two builders that take three ints, a list and a
 * reference block and return a block.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal interface IExtendedSource : IDataSource
    {
        int ExtraFirstValue { get; }

        int ExtraSecondValue { get; }

        new CodeBlockList GetList(int first, int second);

        Jp2DataBlock BuildFirst(int first, int second, int third, CodeBlockList list, Jp2DataBlock reference);

        Jp2DataBlock BuildSecond(int first, int second, int third, CodeBlockList list, Jp2DataBlock reference);
    }
}
