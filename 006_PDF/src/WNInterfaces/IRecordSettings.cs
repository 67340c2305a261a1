namespace WNInterfaces
{
    /// <summary>
    /// The user's list settings that records ask for through GetExternalObject("Settings").
    /// </summary>
    public interface IRecordSettings
    {
        EnumZusatzLeistung ZusatzLeistung1 { get; }
        EnumZusatzLeistung ZusatzLeistung2 { get; }
        bool KehrschemaInErsterZeile { get; }
        bool KehrbuchtextVerwenden { get; }
        bool FangStattStk { get; }
        int Listentyp { get; }
        string Tarifkategorie { get; }
    }
}
