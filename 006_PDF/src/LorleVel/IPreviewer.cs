/*
 * Declares data-change and file-transfer delegates plus a previewer contract that holds previews,
 * adds new ones and loads resized images.
 */
using System.Collections.Generic;

namespace LorleVel
{
    public delegate void DataChangeEventHandler(object sender, DataChangeEventArgs e);
    public delegate void FileTransferCompletedEventHandler(object sender, FileTransferCompletedEventArgs e);
    public interface IPreviewer
    {
        List<IPreview> Previews { get; }
        void AddNew(object preview);

        object LoadAndResize(string path, int size);
    }

}
