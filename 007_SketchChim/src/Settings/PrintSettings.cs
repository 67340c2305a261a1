namespace SketchChim.Settings
{
    /// <summary>
    /// The print settings kept in PrintSettings.json: which parts the PDF holds (ground plan,
    /// elevation, property table), whether it is shown after it is made and whether it goes
    /// straight to the printer. A new PDF holds all parts and is shown.
    /// </summary>
    public class PrintSettings
    {
        public bool ShowGrundriss { get; set; } = true;

        public bool ShowAufriss { get; set; } = true;

        public bool ShowTabelle { get; set; } = true;

        public bool PdfAnzeigen { get; set; } = true;

        public bool DirectPrint { get; set; }
    }
}
