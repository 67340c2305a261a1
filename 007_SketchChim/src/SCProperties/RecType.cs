namespace SketchChim.SCProperties
{
    /// <summary>
    /// A record category that can carry properties: its StaticPropInfo code (none for "all") and its
    /// heading.
    /// </summary>
    public class RecType
    {
        public StaticPropInfo? Reference { get; set; }

        public string Text { get; set; }

        public RecType()
        {
        }

        public RecType(StaticPropInfo? reference, string text)
        {
            Reference = reference;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
