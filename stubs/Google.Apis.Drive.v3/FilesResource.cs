// Stand-in for Google.Apis.Drive.v3's Files resource (not served here): list with a query, get
// with its media download, create and update with their uploads, on the local drive (LocalDrive).
// The uploads and downloads are the served Google.Apis ResumableUpload and MediaDownloader, whose
// requests LocalDriveHandler answers. Fields is taken but every field is returned.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Download;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Upload;
using File = Google.Apis.Drive.v3.Data.File;

namespace Google.Apis.Drive.v3
{
    public class FilesResource
    {
        private readonly DriveService service;

        public FilesResource(DriveService service)
        {
            this.service = service;
        }

        public ListRequest List()
        {
            return new ListRequest();
        }

        public GetRequest Get(string fileId)
        {
            return new GetRequest(service, fileId);
        }

        public CreateRequest Create(File body)
        {
            return new CreateRequest(body);
        }

        public CreateMediaUpload Create(File body, Stream stream, string contentType)
        {
            return new CreateMediaUpload(service, body, stream, contentType);
        }

        public UpdateMediaUpload Update(File body, string fileId, Stream stream, string contentType)
        {
            return new UpdateMediaUpload(service, body, fileId, stream, contentType);
        }

        public class ListRequest
        {
            public string Q { get; set; }

            public string PageToken { get; set; }

            public string Fields { get; set; }

            public FileList Execute()
            {
                // The page token is the number of items on the pages before. As the service says,
                // a page may hold fewer files than its size, or none, before the end: a page is
                // cut from all items and then filtered by the query.
                int offset = string.IsNullOrEmpty(PageToken) ? 0 : int.Parse(PageToken);
                const int size = 100;
                var all = LocalDrive.All();
                return new FileList
                {
                    Files = all.Skip(offset).Take(size).Where(f => DriveQuery.Matches(f, Q)).ToList(),
                    NextPageToken = offset + size < all.Count ? (offset + size).ToString() : null
                };
            }

            public Task<FileList> ExecuteAsync()
            {
                return Task.Run(() => Execute());
            }
        }

        public class GetRequest
        {
            private readonly DriveService service;

            public GetRequest(DriveService service, string fileId)
            {
                this.service = service;
                FileId = fileId;
                MediaDownloader = new MediaDownloader(service);
            }

            public string FileId { get; }

            public IMediaDownloader MediaDownloader { get; }

            public IDownloadProgress Download(Stream stream)
            {
                return MediaDownloader.Download(service.BaseUri + "files/" + Uri.EscapeDataString(FileId) + "?alt=media", stream);
            }
        }

        public class CreateRequest
        {
            private readonly File body;

            public CreateRequest(File body)
            {
                this.body = body;
            }

            public string Fields { get; set; }

            public File Execute()
            {
                return LocalDrive.Save(body, null, null);
            }
        }

        public class CreateMediaUpload : ResumableUpload<File, File>
        {
            public CreateMediaUpload(DriveService service, File body, Stream stream, string contentType)
                : base(service, "files", "POST", stream, contentType)
            {
                Body = body;
            }

            public string Fields { get; set; }

            public override Task<Uri> InitiateSessionAsync(CancellationToken cancellationToken = default(CancellationToken))
            {
                return Task.FromResult(LocalDriveHandler.OpenSession(Body, null));
            }
        }

        public class UpdateMediaUpload : ResumableUpload<File, File>
        {
            private readonly string fileId;

            public UpdateMediaUpload(DriveService service, File body, string fileId, Stream stream, string contentType)
                : base(service, "files/" + fileId, "PATCH", stream, contentType)
            {
                Body = body;
                this.fileId = fileId;
            }

            public override Task<Uri> InitiateSessionAsync(CancellationToken cancellationToken = default(CancellationToken))
            {
                return Task.FromResult(LocalDriveHandler.OpenSession(Body, fileId));
            }
        }
    }
}
