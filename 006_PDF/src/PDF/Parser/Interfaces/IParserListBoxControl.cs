/*
 * List box item container bound to a record list, with datasource recalculation.
 */
using PDF.Parser.Frm.Formfields;
using MeldaVex.DBConnection;

namespace PDF.Parser.Interfaces
{
    public interface IParserListBoxControl : IParserItemContainer
    {
        void SetDataSource(IRecordList dataSource);

        void RecalcDataSource();
    }
}
