/*
 * Describes one table column and turns its SQL type name into the C# type, DbType, default value
 * and reader statement text that generated entity code needs. The constructor stores the column
 * facts and fixes EntityTypeName once, from FbToDataType plus a trailing question mark when
 * CanBeNull allows it. AccessMethod, DbTypeName and DbType are recomputed on each read from
 * SqlDataTypeName, DomainName, Size and EntityTypeName. Type names are matched exactly and in
 * lower case, so a name such as "INTEGER" falls to the fallback branches.
 */
using System.Data;
using LorleVel;

namespace MeldaVex.DBConnection {
  public class RecordProperty {
    private object fDefaultValue;

    /// <summary>
    /// sqlFieldName must not be null, since it is lowercased to form PrivateName.
    /// </summary>
    public RecordProperty(string sqlFieldName, string sqlDataType, int size, string domainName = "", bool isPrimary = false, bool isNullable = true,
                          bool isReadonly = false, string defaultValue = null) {
      SqlFieldName = sqlFieldName;
      PrivateName = sqlFieldName.ToLower();
      SqlDataTypeName = sqlDataType;
      Size = size;
      DomainName = domainName;
      IsNullable = isNullable;
      IsReadonly = isReadonly;
      IsPrimaryKey = isPrimary;
      // The value is computed here and stored, so later changes to DomainName do not update it.
      // For example, "integer" gives "int?" and "varchar" gives "string".
      EntityTypeName = FbToDataType() + (CanBeNull() ? "?" : "");
    }

    public string SqlDataTypeName { get; }
    public string SqlFieldName { get; set; }
    public int Size { get; set; }
    public string DomainName { get; set; }
    public bool IsPrimaryKey { get; set; }
    public bool IsNullable { get; set; }
    public bool IsReadonly { get; set; }
    public string EntityTypeName { get; set; }
    public string PublicName => PrivateName.Capitalize();
    public string PrivateName { get; set; }
    /// <summary>
    /// An explicitly set value wins. Otherwise numeric types yield a number, and the other types
    /// yield text such as "null", "false" or an empty string.
    /// </summary>
    public object DefaultValue {
      get {
        if (fDefaultValue != null) {
          return fDefaultValue;
        }

        switch (SqlDataTypeName) {
          case "integer":
            return 0;
          case "byte":
            return 0;
          case "varchar":
            return "null";
          case "smallint":
            return 0;
          case "blob sub_type 1":
            return "";
          case "numeric":
            return 0.0;
          case "decimal":
            return 0.0;
          case "double precision":
            return 0.0;
          case "timestamp":
            return "null";
          case "blob":
            return "";
          // Only char columns in the two boolean domains default to the text "false".
          case "char":
            return DomainName.Equals("W$BOOL_F") || DomainName.Equals("W$BOOL_T")
              ? "false"
              : "null";
          default:
            return "null";
        }
      }
      set => fDefaultValue = value;
    }

    public string AccessMethod => FbToAccessMethod();
    public string DbTypeName => FbToDbTypeName(FbToDbType(), Size);
    public DbType DbType => FbToDbType();

    /// <summary>
    /// Text, binary and char types never get a question mark, so the boolean domains give a plain
    /// bool. Every other name, including unknown ones, counts as nullable.
    /// </summary>
    private bool CanBeNull() {
      switch (SqlDataTypeName) {
        case "varchar":
          return false;
        case "blob sub_type 1":
          return false;
        case "blob":
          return false;
        case "char":
          return false;
      }

      return true;
    }

    /// <summary>
    /// Unknown type names map to DbType.Object. Note that "numeric" gives Single while "decimal"
    /// gives Double.
    /// </summary>
    private DbType FbToDbType() {
      switch (SqlDataTypeName) {
        case "integer":
          return DbType.Int32;
        case "varchar":
          return DbType.String;
        case "smallint":
          return DbType.Int16;
        case "blob sub_type 1":
          return DbType.String;
        case "numeric":
          return DbType.Single;
        case "decimal":
          return DbType.Double;
        case "double precision":
          return DbType.Double;
        case "timestamp":
          return DbType.DateTime;
        case "blob":
          return DbType.Binary;
        case "char":
          return DomainName.Equals("W$BOOL_F") || DomainName.Equals("W$BOOL_T") ? DbType.String : DbType.String;
      }

      return DbType.Object;
    }

    /// <summary>
    /// Strings shorter than 5000 carry their size: varchar with size 80 gives "DbType.String, 80".
    /// A size of 5000 or more, or any other type, gives only the name, such as "DbType.Int32".
    /// </summary>
    private static string FbToDbTypeName(DbType type, int size) {
      if (type == DbType.String && size < 5000) {
        return "DbType.String, " + size;
      }

      return "DbType." + type.ToString();
    }

    /// <summary>
    /// Returns C# statement text that reads column "index" from "reader". The branch follows
    /// CanBeNull, but the case follows EntityTypeName with the question mark removed, so assigning
    /// EntityTypeName changes the text.
    /// </summary>
    private string FbToAccessMethod() {
      if (CanBeNull()) {
        switch (EntityTypeName.Replace("?", "")) {
          case "int":
            return "reader.IsDBNull(index) ? (int?) null : reader.GetInt32(index);";
          case "byte":
            return "reader.IsDBNull(index) ? (byte?) null : reader.GetByte(index);";
          case "string":
            return "reader.IsDBNull(index) ? null : reader.GetString(index);";
          case "short":
            return "reader.IsDBNull(index) ? (short?) null : reader.GetInt16(index);";
          case "float":
            return "reader.IsDBNull(index) ? (float?) null : reader.GetFloat(index);";
          case "double":
            return "reader.IsDBNull(index) ? (double?) null : reader.GetDouble(index);";
          case "DateTime":
            return "reader.IsDBNull(index) ? (DateTime?) null : reader.GetDateTime(index);";
          case "byte[]":
            return "reader.IsDBNull(index) ? (byte[]) null : reader.GetBlob(index);";
          // Boolean columns read as true only when the stored string equals "J"; a database null
          // reads as false.
          case "bool":
            return "reader.IsDBNull(index) ? false : reader.GetString(index) == \"J\";";
          // Unmatched type names fall back to a bare GetValue call.
          default:
            return "GetValue(index);";
        }
      } else {
        switch (EntityTypeName.Replace("?", "")) {
          case "int":
            return "reader.GetInt32(index);";
          case "byte":
            return "reader.GetByte(index);";
          case "string":
            return "reader.IsDBNull(index) ? null : reader.GetString(index);";
          case "short":
            return "reader.GetInt16(index);";
          case "float":
            return "reader.GetFloat(index);";
          case "double":
            return "reader.GetDouble(index);";
          case "DateTime":
            return "reader.GetDateTime(index);";
          case "byte[]":
            return "reader.IsDBNull(index) ? null : reader.GetBlob(index);";
          case "bool":
            return "reader.IsDBNull(index) ? false : reader.GetString(index) == \"J\";";
          default:
            return "GetValue(index);";
        }
      }
    }

    /// <summary>
    /// Public, so callers can get the bare C# type name. Unknown SQL names come back unchanged, and
    /// "char" becomes bool only in the two boolean domains.
    /// </summary>
    public string FbToDataType() {
      switch (SqlDataTypeName) {
        case "integer":
          return "int";
        case "varchar":
          return "string";
        case "smallint":
          return "short";
        case "blob sub_type 1":
          return "string";
        case "numeric":
          return "float";
        case "double precision":
          return "double";
        case "decimal":
          return "double";
        case "timestamp":
          return "DateTime";
        case "blob":
          return "byte[]";
        case "char":
          return DomainName.Equals("W$BOOL_F") || DomainName.Equals("W$BOOL_T") ? "bool" : "string";
      }

      return SqlDataTypeName;
    }
  }
}
