/*
 * Table control that draws a table or a column from data items.
 */
using System.Collections.Generic;
using LorleVel;

namespace PDF.Parser.Interfaces
{
    public interface IParserTableControl : IParserControl
    {
        void DrawTable(List<DataItem> list);
        void DrawColumn(List<DataItem> list);
    }
}
