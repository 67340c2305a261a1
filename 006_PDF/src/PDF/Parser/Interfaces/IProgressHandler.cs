/*
 * Reports progress with messages, returning an int, and signals completion through Finish.
 */
namespace PDF.Parser.Interfaces
{
    public interface IProgressHandler
    {
        int CheckProgress(string message);

        void Finish();
    }
}
