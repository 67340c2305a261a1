/*
 * Keeps key-value pairs inside one text field of a record, stored as lines of the form key, colon,
 * tab, value. The field is parsed into a dictionary on first access. SetValue writes the rebuilt
 * text back to the record; MergeValue only returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MeldaVex.DBConnection
{
   public class StringFeldHandler
   {
      private readonly IStringFeldRecord record;
      private Dictionary<string, string> stringList;

      public StringFeldHandler(IStringFeldRecord strFeldRec)
      {
         record = strFeldRec;
      }

      /// <summary>
      /// Before any parsing this is the record's raw text; afterwards it is rebuilt from the
      /// dictionary with one line per pair, so the order and line endings may differ from the
      /// stored text.
      /// </summary>
      public string StringFeld
      {
         get
         {
            if (stringList == null)
            {
               return record.Stringfeld;
            }
            if (stringList == null)
            {
               return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in stringList)
            {
               sb.AppendLine(pair.Key + ":\t" + pair.Value);
            }
            return sb.ToString();
         }
      }

      public object GetValue(string name)
      {
         if (stringList == null)
         {
            SplitStringFeld();
         }
         if (stringList == null)
         {
            return null;
         }
         if (stringList.TryGetValue(name, out string val))
         {
            return val;
         }
         return null;
      }

      /// <summary>
      /// Creates an empty dictionary when the record's field is null, so the first SetValue on an
      /// empty record starts the text.
      /// </summary>
      public void SetValue(string name, string wert)
      {
         if (stringList == null)
         {
            SplitStringFeld();
         }
         if (stringList == null)
         {
            stringList = new Dictionary<string, string>();
         }
         if (!stringList.ContainsKey(name))
         {
            stringList.Add(name, wert);
         }
         else
         {
            stringList[name] = wert;
         }
         record.SetValue(nameof(IStringFeldRecord.Stringfeld), StringFeld);
      }

      /// <summary>
      /// A null value keeps the current value as a string. If the record's field is null, the new
      /// text is returned unchanged. Otherwise its pairs overwrite or extend the dictionary and the
      /// rebuilt text is returned.
      /// </summary>
      public string MergeValue(object currentValue, object value)
      {
         if (value == null)
         {
            return currentValue?.ToString();
         }
         if (stringList == null)
         {
            SplitStringFeld();
         }
         if (stringList == null)
         {
            return value.ToString();
         }
         foreach (KeyValuePair<string, string> pair in InternalSplitString(value.ToString()))
         {
            if (stringList.ContainsKey(pair.Key))
            {
               stringList[pair.Key] = pair.Value;
            }
            else
            {
               stringList.Add(pair.Key, pair.Value);
            }
         }
         return StringFeld;
      }

      private void SplitStringFeld()
      {
         if (record.Stringfeld != null)
         {
            stringList = InternalSplitString(record.Stringfeld);
         }
      }

      /// <summary>
      /// Example: lines "A:\t1\r" and "B:\t2" give A to "1" and B to "2", because TrimEnd(null)
      /// strips the carriage return. A line without the separator, or with it twice, is dropped. A
      /// repeated key makes ToDictionary throw.
      /// </summary>
      private Dictionary<string, string> InternalSplitString(string str)
      {
         return str.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { ":\t" }, StringSplitOptions.None))
                .Where(part => part.Length == 2).ToDictionary(split => split[0], split => split[1].TrimEnd(null));
      }
   }
}
