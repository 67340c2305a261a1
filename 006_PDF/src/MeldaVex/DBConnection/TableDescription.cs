/*
 * Holds what is needed to query and change one table: its SQL texts, parameters, filters, and
 * related sub- and detail tables. Select SQL and parameters can come from an attached
 * ISqlGenerator; they are produced when first needed and then kept. Insert, update and delete
 * texts live in the SqlExecute list as entries keyed by state with Order 0. SelectQuery assembles
 * select text, condition, filters, order and row limit, and RemoveField edits every stored SQL
 * text to drop one column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MeldaVex.DBConnection {

  public class TableDescription {

    public bool AutoGenerateChangeSql { get; set; } = true;
    public bool AutoGenerateSelectSql { get; set; } = true;
    public TableDescription(string name) {
      Name = name;
      Tablename = name;
      parameters = new List<SqlParameterData>();
      SqlExecute = new List<SqlExecute>();
      Filter = new Dictionary<string, string>();
    }

    /// <summary>
    /// MemberwiseClone copies shallowly, so the copy shares SqlExecute, parameters, sub-tables and
    /// detail tables with the original. Only Filter gets its own dictionary, so filters set on a
    /// copy leave the source unchanged.
    /// </summary>
    public TableDescription GetCopy() {
      var tb = MemberwiseClone() as TableDescription;
      if (tb == null) {
        return null;
      }
      tb.Filter = new Dictionary<string, string>();
      foreach (var pair in Filter) {
        tb.Filter.Add(pair.Key, pair.Value);
      }

      return tb;
    }

    /// <summary>
    /// The dictionary is created on first use. Dictionary.Add throws when a table with the same
    /// Name is already present; the same holds for detail tables.
    /// </summary>
    public void AddSubTable(TableDescription subTable) {
      if (SubTables == null) {
        subTables = new Dictionary<string, TableDescription>();
      }

      SubTables?.Add(subTable.Name, subTable);
    }

    public void AddDetailTable(TableDescription detailTable) {
      if (detailTables == null) {
        detailTables = new Dictionary<string, TableDescription>();
      }

      detailTables.Add(detailTable.Name, detailTable);
    }

    /// <summary>
    /// Each of the select text, the order text and every execute command is passed through
    /// GetSqlWithoutField.
    /// </summary>
    public void RemoveField(string fieldName) {
      SqlSelect = GetSqlWithoutField(SqlSelect, fieldName);

      SqlOrder = GetSqlWithoutField(SqlOrder, fieldName);
      foreach (var execute in SqlExecute) {
        execute.Command = GetSqlWithoutField(execute.Command, fieldName);
      }
    }

    /// <summary>
    /// Splits the SQL at commas and rebuilds it, dropping the piece that holds the field name,
    /// matched case-insensitively anywhere in the piece. For example, removing B from "SELECT A, B
    /// FROM T": the piece " B FROM T" has FROM after the name, so its prefix and "FROM T" are kept
    /// with no comma, giving " SELECT A   FROM T". SQL without the name comes back unchanged.
    /// </summary>
    private string GetSqlWithoutField(string sql, string fieldName) {
      if (string.IsNullOrEmpty(sql) || string.IsNullOrEmpty(fieldName)) {
        return sql;
      }

      if (sql.IndexOf(fieldName, StringComparison.InvariantCultureIgnoreCase) < 0) {
        return sql;
      }

      var fieldArray = sql.Split(',');
      var sb = new StringBuilder();
      var n = 0;
      var newField = true;
      foreach (var field in fieldArray) {
        var i = field.IndexOf(fieldName, StringComparison.InvariantCultureIgnoreCase);
        string newFieldText;
        // A comma goes before a piece only when an earlier piece was counted and the previous step
        // did not cancel it. Because of short-circuiting, n is not counted while newField is
        // false.
        var commaNeeded = newField && (n++) > 0;
        newField = true;

        if (i >= 0) {
          var fieldNameLen = fieldName.Length;
          var expression = field.Substring(i + fieldNameLen).Replace('\t', ' ').Replace("\r\n", " ").Trim();

          // An assignment such as "=@B WHERE ID=@ID" is cut up to the first space after the
          // parameter, leaving " WHERE ID=@ID", so the value is removed along with the name.
          // Setting newField to false keeps the next piece from taking a comma.
          if (expression.StartsWith("=")) {
            var cmd = expression.IndexOf("@", StringComparison.InvariantCultureIgnoreCase);
            if (cmd < 0) {
              // With no @ marker, cmd points at the first non-blank character after the equals
              // sign; for "= 5 x" that is index 2.
              cmd = expression.Length - expression.Substring(1).TrimStart().Length;
            }
            var spc = expression.IndexOf(" ", cmd, StringComparison.InvariantCultureIgnoreCase);
            expression = spc < 0 ? "" : expression.Substring(spc);
            newField = false;

          }

          // A leading @ belongs to the removed name, as in a list of parameters.
          if (i > 0 && field[i - 1] == '@') {
            i--;
          }

          // If the rest of the piece holds WHERE, FROM or a closing parenthesis, that tail is kept
          // after the text before the name, without a comma. Otherwise only the text before the
          // name survives.
          var j = expression.IndexOf("WHERE", StringComparison.InvariantCultureIgnoreCase);
          if (j < 0) {
            j = expression.IndexOf("FROM", StringComparison.InvariantCultureIgnoreCase);
          }

          if (j < 0) {
            j = expression.IndexOf(")", StringComparison.InvariantCultureIgnoreCase);
          }

          if (j >= 0) {
            commaNeeded = false;
            newFieldText = field.Substring(0, i) + " " + expression;
          } else {
            newFieldText = field.Substring(0, i);
          }
        } else {
          newFieldText = field;
        }

        if (!string.IsNullOrEmpty(newFieldText.Trim())) {
          sb.Append((commaNeeded ? ", " : " ") + newFieldText);
        } else {
          newField = commaNeeded;
        }
      }

      return sb.ToString();
    }

    public bool IgnoreFillErrors { get; set; }
    public bool AutoLoad { get; set; }

    public DbInfo DbInfo { get; set; }
    public int Limit { get; set; }

    public bool ParameterCreated { get; set; }
    public bool AutoPostSubRecords { get; set; }
    public ISqlGenerator SqlGenerator { get; set; }
    public Type RecordType { get; set; }
    public int FirstFieldIndex { get; set; }
    public string FirstFieldName { get; set; }
    public string FieldPrefix { get; set; }
    public string Tablename { get; set; }
    public string Name { get; set; }

    public short TableId {
      // An explicit value wins, then the generator's TableId, then 0.
      get => tableId ?? SqlGenerator?.TableId ?? 0;
      set => tableId = value;
    }

    public string PrimaryKey { get; set; }
    public bool SuppressChangeLog { get; set; }
    public object Tag { get; set; }

    public Dictionary<string, TableDescription> SubTables => subTables;
    /// <summary>
    /// Returns null when no detail tables exist or none has this exact name.
    /// </summary>
    public TableDescription GetDetailTable(string tableName) {
      return detailTables?.FirstOrDefault(p => p.Key.Equals(tableName)).Value;
    }
    public IList<SqlParameterData> Parameters => parameters;
    private Dictionary<string, TableDescription> detailTables;
    private string sqlSelect;
    private short? tableId;
    private Dictionary<string, TableDescription> subTables;
    private IList<SqlParameterData> parameters;
    public Dictionary<string, string> Filter { get; private set; }
    /// <summary>
    /// ParameterCreated is set even without a generator. With a generator, its fresh list replaces
    /// Parameters and also keeps any old parameter whose name it lacks, comparing names
    /// case-insensitively; on a clash the generated parameter wins.
    /// </summary>
    public void CreateParameter() {
      ParameterCreated = true;
      if (SqlGenerator != null) {
        var result = SqlGenerator.CreateParameters();
        foreach (var param in Parameters) {
          if (!result.Any(p => p.Name.Equals(param.Name, StringComparison.InvariantCultureIgnoreCase))) {
            result.Add(param);
          }
        }

        parameters = result;
      }
    }

    /// <summary>
    /// Looks up the name ignoring case. On a miss, it asks the generator to create the parameter
    /// and stores it in Parameters; it returns null when there is no generator or the generator
    /// creates nothing.
    /// </summary>
    public SqlParameterData GetParameterByName(string name) {
      foreach (SqlParameterData param in Parameters) {
        if (param.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase)) {
          return param;
        }
      }

      var retval = SqlGenerator?.CreateParameter(name);
      if (retval != null) {
        Parameters.Add(retval);
      }

      return retval;
    }

    /// <summary>
    /// The command is stored as the first SqlExecute entry with this state and Order 0. Reading
    /// with no such entry gives an empty string, and setting a value adds the entry at the front of
    /// the list.
    /// </summary>
    public string SqlInsert {
      get {
        var sqlExe = SqlExecute.FirstOrDefault(p => p.State == RecordBase.UpdateStates.Inserted && p.Order == 0);
        return sqlExe?.Command ?? "";
      }
      set {
        var sqlExe = SqlExecute.FirstOrDefault(p => p.State == RecordBase.UpdateStates.Inserted && p.Order == 0);
        if (sqlExe != null) {
          sqlExe.Command = value;
        } else {
          SqlExecute.Insert(0, new SqlExecute() { State = RecordBase.UpdateStates.Inserted, Order = 0, Command = value });
        }
      }
    }

    public string SqlDelete {
      get {
        var sqlExe = SqlExecute.FirstOrDefault(p => p.State == RecordBase.UpdateStates.Deleted && p.Order == 0);

        return sqlExe?.Command ?? "";
      }
      set {
        var sqlExe = SqlExecute.FirstOrDefault(p => p.State == RecordBase.UpdateStates.Deleted && p.Order == 0);

        if (sqlExe != null) {
          sqlExe.Command = value;
        } else {
          SqlExecute.Insert(0, new SqlExecute() { State = RecordBase.UpdateStates.Deleted, Order = 0, Command = value });
        }
      }
    }

    public string SqlUpdate {
      get {
        var sqlExe = SqlExecute.FirstOrDefault(p => p.State == RecordBase.UpdateStates.Updated && p.Order == 0);

        return sqlExe?.Command ?? "";
      }

      set {
        var sqlExe = SqlExecute.FirstOrDefault(p => p.State == RecordBase.UpdateStates.Updated && p.Order == 0);

        if (sqlExe != null) {
          sqlExe.Command = value;
        } else {
          SqlExecute.Insert(0, new SqlExecute() { State = RecordBase.UpdateStates.Updated, Order = 0, Command = value });
        }
      }
    }

    /// <summary>
    /// The text is generated when empty, AutoGenerateSelectSql is on and a generator is set, and
    /// then kept. Setting an empty value lets the next read generate it again.
    /// </summary>
    public string SqlSelect {
      get {
        if (string.IsNullOrEmpty(sqlSelect)
            && AutoGenerateSelectSql
            && SqlGenerator != null) {
          sqlSelect = SqlGenerator.GetSqlSelect();
        }

        return sqlSelect;
      }
      set => sqlSelect = value;
    }

    public string SqlCondition { get; set; }

    public string RefreshCondition { get; set; }
    public string RefreshQuery =>
        sqlSelect + "  " + (string.IsNullOrEmpty(RefreshCondition) ? "WHERE ID=@Id" : RefreshCondition);

    public string SqlOrder { get; set; }

    /// <summary>
    /// Limit 0 means no row limit. Otherwise, when DbInfo is null or Mobile, " LIMIT n" goes at the
    /// end; if not, the whole select text is uppercased and "SELECT " becomes "SELECT FIRST n ", so
    /// Limit 10 turns "select a from t" into "SELECT FIRST 10 A FROM T".
    /// </summary>
    public string SelectQuery {
      get {
        if (Limit == 0) {
          return SqlSelect + "  " + GetSelectCondition() + " " + SqlOrder;
        }

        return DbInfo?.Mobile ?? true
          ? SqlSelect + "  " + GetSelectCondition() + " " + SqlOrder + " LIMIT " + Limit
          : SqlSelect.ToUpper().Replace("SELECT ", "SELECT FIRST " + Limit + " ") + "  " + GetSelectCondition() + " " + SqlOrder;
      }
    }

    /// <summary>
    /// SqlCondition is used as given, so it must carry its own WHERE. Filter values are joined with
    /// AND, one per line: filters "X=1" and "Y=2" with no condition give " WHERE X=1" followed by a
    /// line "AND Y=2".
    /// </summary>
    private string GetSelectCondition() {
      if (string.IsNullOrEmpty(SqlCondition) && Filter.Count == 0) {
        return "";
      }

      if (Filter.Count == 0) {
        return SqlCondition;
      }

      var sb = new StringBuilder();
      var i = 0;

      foreach (var filterItem in Filter) {
        if ((i++) > 0) {
          sb.AppendLine("AND " + filterItem.Value);
        } else {
          sb.AppendLine(filterItem.Value);
        }
      }

      return string.IsNullOrEmpty(SqlCondition) ? " WHERE " + sb : SqlCondition + " AND " + sb;
    }


    /// <summary>
    /// Get-only and filled in the constructor, so one description keeps the same list object,
    /// though its copies share it.
    /// </summary>
    public List<SqlExecute> SqlExecute { get; }

  }
}
