namespace SketchChim.SCProperties
{
    /// <summary>
    /// Pairs an AppearanceEnum value with the text shown for it in the property settings.
    /// </summary>
    public class AppearanceType
    {
        public AppearanceEnum appearance;

        public string Text { get; set; }

        public AppearanceType(AppearanceEnum appearance, string text)
        {
            this.appearance = appearance;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
