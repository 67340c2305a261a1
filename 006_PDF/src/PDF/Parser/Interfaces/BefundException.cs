using System;

namespace PDF.Parser.Interfaces
{
    /// <summary>
    /// An error of the form engine, with its kind (e.g. "TEMPLATE", "TABLENOTDEFINED").
    /// </summary>
    public class BefundException : Exception
    {
        public BefundException(string type, string message) : base(message)
        {
            Type = type;
        }

        public string Type { get; }
    }
}
