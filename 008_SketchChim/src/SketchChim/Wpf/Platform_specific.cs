namespace SketchChim.Wpf
{
    /// <summary>
    /// Klasse für WPF-versch. LAyoutcontainer, die ihre Position u. Größe nachträglich/manuell ändern können müssen
    /// </summary>
    public interface IRelocatable
    {
        /// <summary>
        /// Sets position and size together in one call, so callers can move a layout container
        /// after it is built.
        /// </summary>
        void Relocate(double left, double top, double width, double height);
    }
    /// <summary>
    /// Behavior-Button/Button-Interface f. arbeitsplattformspezifische Anforderungen
    /// </summary>
    public interface ISCButton
    {
        /// <summary>
        /// Button-Tag -> Per OscA wird von außen die dynamische Button-Enable-Funktion angegeben
        /// </summary>
        object Tag { get; set; }
        /// <summary>
        /// Im DataTemplate identifierbare Wpf-Buttons
        /// </summary>
        object DataContext { get; set; }
    }
}
