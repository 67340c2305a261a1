/*
 * Describes a person's or firm's postal address and contact details as read-only properties, with
 * salutation, title, three name lines, street, house number, postcode, town, district, phone and
 * email.
 */
namespace QuaneNo.Base
{
    /// <summary>
    /// A record with a postal address.
    /// </summary>
    public interface IRecAnschrift
    {
        string Anrede { get; }
        string Titel { get; }
        string Vorname { get; }
        string Name1 { get; }
        string Name2 { get; }
        string Name3 { get; }
        string Strasse { get; }
        /// <summary>
        /// Hnr is nullable, so a record may have no numeric house number.
        /// </summary>
        short? Hnr { get; }
        string Hnrtxt { get; }
        string Plz { get; }
        string Ort { get; }
        string Bezirk { get; }
        string Tel1 { get; }
        string Email { get; }
    }
}
