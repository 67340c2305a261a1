/*
 * Attribute that tags fields, parameters, properties or return values with a database type and a
 * read-only flag. Without an argument, the type is dbtString.
 */
using System;

namespace MeldaVex.DBConnection
{
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue)]
  public class DbPropertyAttribute : Attribute
  {
    public DataBaseTypes DbtType { get; set; }
    public bool ReadOnly { get; set; }
    public DbPropertyAttribute(DataBaseTypes type)
    {
      DbtType = type;
    }

    public DbPropertyAttribute()
    {
      DbtType = DataBaseTypes.dbtString;
    }
  }
}
