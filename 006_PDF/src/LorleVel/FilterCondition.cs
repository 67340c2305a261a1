using System.Linq;

namespace LorleVel
{
    /// <summary>
    /// One condition "Name Op Value" of a filter, e.g. "JAHR>=2020" or "TYP=G". The operator is
    /// one of =, &lt;&gt;, !=, &lt;, &lt;=, &gt;, &gt;=; values compare as MhFunctions.Compare does.
    /// </summary>
    public class FilterCondition
    {
        private static readonly string[] Operators = { "<>", "!=", "<=", ">=", "=", "<", ">" };

        public FilterCondition(string condition)
        {
            var text = condition ?? "";
            var pos = text.IndexOfAny(new[] { '<', '>', '!', '=' });
            if (pos <= 0)
            {
                Name = text.Trim();
                return;
            }
            Operator = Operators.FirstOrDefault(op => string.CompareOrdinal(text, pos, op, 0, op.Length) == 0) ?? "";
            Name = text.Substring(0, pos).Trim();
            Value = text.Substring(pos + Operator.Length).Trim().Trim('\'', '"');
        }

        public string Name { get; }
        public string Operator { get; } = "";
        public string Value { get; }

        /// <summary>
        /// A condition without operator holds for every value that is true (MhFunctions.IsTrue).
        /// </summary>
        public bool IsTrue(object value)
        {
            if (Operator.Length == 0)
                return MhFunctions.IsTrue(value);
            if (value is bool b)
                return MhFunctions.Compare(b ? "J" : "N", Operator, Value);
            if (Value.Length == 0 && (Operator == "=" || Operator == "<>" || Operator == "!="))
                return (Operator == "=") == string.IsNullOrEmpty(value?.ToString());
            return MhFunctions.Compare(value, Operator, Value);
        }
    }
}
