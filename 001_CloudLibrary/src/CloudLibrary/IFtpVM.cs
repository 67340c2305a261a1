/*
 * View state that UploadContainerParts updates when it skips a file.
 */
namespace CloudLibrary
{
    public interface IFtpVM
    {
        int SingleFileUploadPercent { get; set; }
        int UnzipFilesCount { get; set; }
        int UploadCurrentFilesCount { get; set; }

        void Skip(string message);
    }
}
