namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// An object written as an indirect object ("n 0 obj ... endobj") and referenced as "n 0 R":
    /// it takes a number before the save and writes itself under it.
    /// </summary>
    internal interface IIndirectObject
    {
        /// <summary>
        /// The object number given for the current save.
        /// </summary>
        long Number { get; }

        /// <summary>
        /// Takes objectNumber as this object's number if it has none in this save, and returns the
        /// next free number.
        /// </summary>
        long AssignObjectNumber(object saveContext, long objectNumber);

        /// <summary>
        /// Writes the indirect object to the save context's stream.
        /// </summary>
        void Write(object saveContext, long objectNumber);
    }
}
