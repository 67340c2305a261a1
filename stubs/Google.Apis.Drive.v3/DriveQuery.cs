// Part of the Google.Apis.Drive.v3 stand-in: the search query of Files.List, as far as the
// libraries use it: terms joined by "and", each "appProperties has { key='k' and value='v' }" or
// "trashed = true|false".
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using File = Google.Apis.Drive.v3.Data.File;

namespace Google.Apis.Drive.v3
{
    internal static class DriveQuery
    {
        public static bool Matches(File file, string query)
        {
            foreach (string term in Terms(query ?? ""))
            {
                Match m = Regex.Match(term, @"^appProperties\s+has\s*\{\s*key\s*=\s*'([^']*)'\s+and\s+value\s*=\s*'([^']*)'\s*\}$");
                if (m.Success)
                {
                    string value;
                    if (file.AppProperties == null || !file.AppProperties.TryGetValue(m.Groups[1].Value, out value) || value != m.Groups[2].Value)
                    {
                        return false;
                    }
                    continue;
                }
                m = Regex.Match(term, @"^trashed\s*=\s*(true|false)$");
                if (m.Success)
                {
                    if ((file.Trashed ?? false) != bool.Parse(m.Groups[1].Value))
                    {
                        return false;
                    }
                    continue;
                }
                throw new NotSupportedException("Query term not known to the local drive: " + term);
            }
            return true;
        }

        /// <summary>
        /// Splits at each "and" that stands outside braces.
        /// </summary>
        private static IEnumerable<string> Terms(string query)
        {
            int depth = 0, start = 0;
            for (int i = 0; i < query.Length; i++)
            {
                if (query[i] == '{')
                {
                    depth++;
                }
                else if (query[i] == '}')
                {
                    depth--;
                }
                else if (depth == 0 && string.Compare(query, i, " and ", 0, 5, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    yield return query.Substring(start, i - start).Trim();
                    start = i + 5;
                }
            }
            if (query.Substring(start).Trim().Length > 0)
            {
                yield return query.Substring(start).Trim();
            }
        }
    }
}
