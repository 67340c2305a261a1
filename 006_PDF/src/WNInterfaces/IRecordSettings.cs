namespace WNInterfaces
{
    /// <summary>
    /// The user's list settings that records ask for through GetExternalObject("Settings").
    /// </summary>
    public interface IRecordSettings
    {
        EnumZusatzLeistung ZusatzLeistung1 { get; set; }
        EnumZusatzLeistung ZusatzLeistung2 { get; set; }
        bool KehrschemaInErsterZeile { get; set; }
        bool KehrbuchtextVerwenden { get; set; }
        bool FangStattStk { get; set; }
        int Listentyp { get; set; }
        string Tarifkategorie { get; set; }
        IRecordSettings Copy();
    }
}
