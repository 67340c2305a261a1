using System;
using System.IO;

namespace LorleVel
{
  /// <summary>
  /// Reads an INI file and hands each entry NAME=VALUE to the callback. Section headers ([...]),
  /// empty lines and comment lines (; or #) are skipped. Name and value are trimmed; the value is
  /// everything after the first '='.
  /// </summary>
  public class MhIniReader
  {
    public MhIniReader(string fileName, Action<string, string> readEntry)
    {
      foreach (var line in File.ReadAllLines(fileName))
      {
        var text = line.Trim();
        if (text.Length == 0 || text.StartsWith("[") || text.StartsWith(";") || text.StartsWith("#"))
          continue;

        var i = text.IndexOf('=');
        if (i <= 0)
          continue;

        readEntry(text.Substring(0, i).Trim(), text.Substring(i + 1).Trim());
      }
    }
  }
}
