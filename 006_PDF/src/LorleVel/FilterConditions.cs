using System;
using System.Collections.Generic;
using System.Linq;

namespace LorleVel
{
    /// <summary>
    /// The conditions of a filter text, separated by ';' (see FilterCondition); all must hold.
    /// </summary>
    public class FilterConditions : List<FilterCondition>
    {
        public FilterConditions(string conditions)
        {
            AddRange((conditions ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => new FilterCondition(p)));
        }
    }
}
