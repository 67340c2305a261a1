/*
 * Keeps an ordered list of table descriptions and finds them by exact, case-sensitive name, where
 * the first match wins. Lookups of a description hand back a copy. The select lookup reads the
 * stored entry itself, so it can trigger lazy SQL generation on that entry.
 */
using System.Collections;

namespace MeldaVex.DBConnection {
  public class TableCollection : IEnumerable {
    protected DbInfo DbInfo;

    public TableCollection() {
      Items = new ArrayList();
    }

    protected ArrayList Items { get; }

    public IEnumerator GetEnumerator() {
      foreach (var item in Items) {
        yield return item;
      }
    }

    public TableDescription AddNewItem(string tableName) {
      var tb = new TableDescription(tableName);
      Items.Add(tb);
      return tb;
    }

    public TableDescription GetTableDescription(string name) {
      foreach (TableDescription tb in Items) {
        if (tb.Name.Equals(name)) {
          return tb.GetCopy();
        }
      }

      return null;
    }

    public string GetSelectSql(string name) {
      foreach (TableDescription tb in Items) {
        if (tb.Name.Equals(name)) {
          return tb.SqlSelect;
        }
      }

      return null;
    }
  }
}
