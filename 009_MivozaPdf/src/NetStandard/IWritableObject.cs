/*
 * Internal contract for numbered objects written out with an untyped object save context.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal interface IWritableObject
    {
        long Number { get; set; }

        long AssignObjectNumber(object saveContext, long objectNumber);

        void Write(object saveContext, long objectNumber);
    }
}
