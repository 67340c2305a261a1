/*
 * Declares a file transfer channel that is also an IPublisher: it raises transfer completion
 * events, reports its status and readiness per transfer mode, prepares and closes connections,
 * sends, receives and deletes files, and can be cancelled. DeleteFiles takes either explicit file
 * names or a file mask within a subdirectory.
 */
using System.Collections.Generic;


namespace LorleVel
{
    public delegate void TransferCompletedEventHandler(object sender,
        TransferCompletedEventArgs e);

    public interface ITransferChannel : IPublisher
    {
        /// <summary>
        /// Event that is raised when a download has been completed.
        /// </summary>
        event TransferCompletedEventHandler TransferCompleted;
        event FileTransferCompletedEventHandler FileTransferCompleted;


        bool Configuration(bool enabled);

        ChannelStatus GetChannelStatus();

        bool PrepareConnection(bool readFileList, bool retryChannels);

        int SendFiles();

        List<FileInformation> ReceiveFiles();

        bool DeleteFiles(string subDir, string[] filenames);

        bool DeleteFiles(string subDir, string filemask);

        bool CloseConnection();

        void Cancel();

        bool IsActive();

        bool IsEnabled();

        bool IsReady(TransferModes transferMode);

        string Name();
    }
}
