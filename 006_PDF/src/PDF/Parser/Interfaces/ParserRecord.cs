using System;
using System.Collections.Generic;

namespace PDF.Parser.Interfaces
{
  public class ParserRecord
  {
    public string FieldName;

    public int? RecordNo;

    public List<string> Properties = new List<string>();

    /// <summary>
    /// Parses "table.field", "table.field*3" (absolute, 1-based, stored as 2) or
    /// "table.field*P1/32" (position/page size, relative to currentPage).
    /// </summary>
    public ParserRecord(string function, int currentPage)
    {
      //"tablename.*"
      var ar = function.Split('.');
      var rec = ar[ar.Length - 1].Split('*');
      // Strip the "*..." suffix so FieldName and the last Properties entry hold the bare field
      // name.
      ar[ar.Length - 1] = ar[ar.Length - 1].Split('*')[0];
      FieldName = ar[ar.Length - 1];
      foreach (var s in ar)
        Properties.Add(s);
      if (rec.Length == 2)
      {
        try
        {
          // absolute record call (1= first record ...)
          RecordNo = Convert.ToInt32(rec[1]) - 1;
        }
        catch
        {
          //relative record call p = position, s = pagesize -> there could be some fields on the page (1 begins! -> 1/32 -> first field of page 2)
          if (rec[1].Trim().ToUpper().StartsWith("P"))
          {
            var i = rec[1].Trim().IndexOf("/", StringComparison.Ordinal);
            var position = Convert.ToInt32(rec[1].Trim().Substring(1, i - 1)) - 1;
            var size = Convert.ToInt32(rec[1].Trim().Substring(i + 1));
            // currentPage counts from 0: P1/32 on currentPage 1 gives 1*32+0 = 32, the first
            // record of page 2.
            RecordNo = currentPage * size + position;
          }
        }
      }

      // No suffix, or one that is neither a number nor a P form, falls back to the first record.
      if (!RecordNo.HasValue)
        RecordNo = 0;
    }
  }
}
