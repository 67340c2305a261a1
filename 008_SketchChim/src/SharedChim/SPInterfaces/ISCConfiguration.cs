using MDSharedContent;

namespace SharedChim.SPInterfaces
{
    /// <summary>
    /// The configuration of the SketchChim host: it also hands shared files to their recipient.
    /// </summary>
    public interface ISCConfiguration
    {
        void LoadSharedFile(string file, ISharedFileRecipient recipient);
    }
}
