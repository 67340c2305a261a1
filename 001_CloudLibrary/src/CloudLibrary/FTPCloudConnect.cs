using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace CloudLibrary
{
    public abstract class FTPCloudConnect : BaseCloudConnect, ICloudConnect 
    {
        public static string Debug = "";

        /// <summary>
        /// Supplies server, path and user for every request; WebPassword stays encrypted here and
        /// goes through FTPStaticHelper.Decrypt each time credentials are built.
        /// </summary>
        private MyWebCredentials mwc;

        public FTPCloudConnect(MyWebCredentials mwc)
        {
            this.mwc = mwc;
        }

        /// <summary>
        /// Uploads one file synchronously with a raw STOR request and blocks until the server's
        /// final reply. Nothing is caught here, so a WebException from the request reaches the
        /// caller.
        /// </summary>
        public void UploadSingleFileThread(string file, string targetFolder)
        {
            string dbg = Debug;

            // A slash is appended only when Debug is set, so an empty Debug leaves the path
            // exactly as WebPath plus folder.
            if (!string.IsNullOrEmpty(dbg))
            {
                dbg += @"/";
            }

            var req = (FtpWebRequest)WebRequest.Create(@"ftp://" + mwc.FtpServer + mwc.WebPath + dbg + targetFolder + "/" + Path.GetFileName(file));
            req.Method = "STOR";
            req.Credentials = new NetworkCredential(mwc.WebUser, FTPStaticHelper.Decrypt(mwc.WebPassword));
            // A null proxy sends the request straight to the server, bypassing any system proxy.
            req.Proxy = null;
            req.KeepAlive = true;
            // Binary mode sends the bytes unchanged, where ASCII mode could rewrite line endings.
            req.UseBinary = true;
            req.Method = "STOR";

            using (Stream fs = File.OpenRead(file))
            {
                using (var str = req.GetRequestStream())
                {
                    byte[] buffer = new byte[10240];
                    int read;
                    while ((read = fs.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        str.Write(buffer, 0, read);
                        // fs.Position is the running total, not the chunk size, so the output
                        // grows 10240, 20480 and so on up to the file length.
                        Console.WriteLine("Uploaded {0} bytes", fs.Position);
                    }
                }
            }
            // The request stream is already closed by the using block, so GetResponse waits for
            // the server to confirm the whole transfer.
            FtpWebResponse response = (FtpWebResponse)req.GetResponse();
            Console.WriteLine("Upload File Complete, status {0}", response.StatusDescription);
        }

        /// <summary>
        /// Returns true only when the server already lists a file of this name whose timestamp is
        /// at least the local last-write time. Otherwise it starts an asynchronous upload and
        /// returns false without waiting, so callers learn of the finished upload only through
        /// Completed.
        /// </summary>
        public async Task<bool> UploadSingleFile(string file, string targetFolder, UploadFileCompletedEventHandler Completed = null, UploadProgressChangedEventHandler ProgressChanged = null)
        {
            string dbg = Debug;

            if (!string.IsNullOrEmpty(dbg))
            {
                dbg += @"/";
            }

            using (var client = new MyWebClient() { Path = file })
            {
                Uri remoteFileUri = null;
                try
                {
                    // GetFilesOnFTP is lazy, so its listing request runs inside Contains, and a
                    // listing failure is thrown here into the WebException catch below.
                    IEnumerable<string> filesOnFTP = GetFilesOnFTP(targetFolder);

                    if (filesOnFTP.Contains(Path.GetFileName(file)))
                    {
                        remoteFileUri = new Uri(@"ftp://" + mwc.FtpServer + mwc.WebPath + dbg + targetFolder + "/" + Path.GetFileName(file));
                        FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(remoteFileUri);
                        reqFTP.Credentials = new NetworkCredential(mwc.WebUser, FTPStaticHelper.Decrypt(mwc.WebPassword));
                        reqFTP.Method = WebRequestMethods.Ftp.GetDateTimestamp;
                        FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                        // Compares the server's MDTM time with the local write time. For example,
                        // remote 10:05 against local 10:00 returns true and skips the upload,
                        // while a newer local file falls through to the upload.
                        if (response.LastModified >= new FileInfo(file).LastWriteTime)
                        {
                            return true;
                        }
                    }
                }
                catch (WebException ex)
                {
                    var response = (FtpWebResponse)ex.Response;
                    var respStatus = response.StatusCode;
                }

                try
                {
                    // The handlers are attached before UploadFileAsync, so they receive every
                    // progress and completion event of this upload.
                    await Task.Run(() =>
                    {
                        if (Completed != null)
                        {
                            client.UploadFileCompleted += Completed;
                        }

                        if (ProgressChanged != null)
                        {
                            client.UploadProgressChanged += ProgressChanged;
                        }

                        client.Credentials = new NetworkCredential(mwc.WebUser, FTPStaticHelper.Decrypt(mwc.WebPassword));
                        // UploadFileAsync only starts the transfer, so Task.Run ends at once and
                        // the catch below sees only errors raised while starting it.
                        client.UploadFileAsync(new Uri(@"ftp://" + mwc.FtpServer + mwc.WebPath + dbg + targetFolder + "/" + Path.GetFileName(file)), "STOR", file);
                    });
                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Reports success when file is null or empty, when the server answers 250, or when it
        /// answers 550 (file unavailable, for example already gone). Any other outcome is logged
        /// and returns false.
        /// </summary>
        public bool DeleteFile(string file, string targetFolder)
        {
            try
            {
                if (string.IsNullOrEmpty(file))
                {
                    return true;
                }

                string dbg = Debug;

                if (!string.IsNullOrEmpty(dbg))
                {
                    dbg += @"/";
                }

                Uri remoteFileUri = new Uri(@"ftp://" + mwc.FtpServer + mwc.WebPath + dbg + targetFolder + "/" + Path.GetFileName(file));
                FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(remoteFileUri);
                reqFTP.Method = WebRequestMethods.Ftp.DeleteFile;
                reqFTP.Credentials = new NetworkCredential(mwc.WebUser, FTPStaticHelper.Decrypt(mwc.WebPassword));

                using (FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse())
                {
                    // StatusDescription begins with the numeric FTP reply code, so the code is
                    // checked as text.
                    if (response.StatusDescription.StartsWith("250"))
                    {
                        return true;
                    }
                }
            }
            catch (WebException ex)
            {
                // The inner try guards reading the error reply, because a WebException can arrive
                // without a response; any reply other than 550 falls through to log ex and return
                // false.
                try
                {
                    var response = (FtpWebResponse)ex.Response;
                    if (response.StatusDescription.StartsWith("550"))
                    {
                        return true;
                    }
                }
                catch (Exception ex2)
                {
                    LogError(ex2);
                }
                LogError(ex);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Removes the remote folder named by the last segment of file under targetFolder. Unlike
        /// DeleteFile it catches nothing, so any refusal from the server reaches the caller as a
        /// WebException.
        /// </summary>
        public void DeleteDirectory(string file, string targetFolder)
        {
            string dbg = Debug;

            if (!string.IsNullOrEmpty(dbg))
            {
                dbg += @"/";
            }

            FtpWebRequest reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(@"ftp://" + mwc.FtpServer + mwc.WebPath + dbg +
                                                    targetFolder + "/" + Path.GetFileName(file)));
            reqFTP.Method = WebRequestMethods.Ftp.RemoveDirectory;
            reqFTP.Credentials = new NetworkCredential(mwc.WebUser, FTPStaticHelper.Decrypt(mwc.WebPassword));

            FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();

            response.Close();
        }

        /// <summary>
        /// Uploads a container file only when its MD5 differs from the web site's record. The hash
        /// is md5hash or, when that is empty, CalculateMD5 of filepath. GetHash.php is asked with
        /// table = type and tstamp = the file name without extension, and the file goes to the
        /// folder type + "s". For example, type "image" and @"C:\x\123.zip" post table=image and
        /// tstamp=123, then upload to .../images/123.zip. Returns the hash used: "" when fileExists
        /// is false or an error comes first, or null when CalculateMD5 cannot read the path.
        /// </summary>
        public string UploadContainerParts(IFtpVM vm, bool fileExists, string filepath, string md5hash, string type, UploadFileCompletedEventHandler Completed = null, UploadProgressChangedEventHandler ProgressChanged = null)
        {
            string md5 = "";
            try
            {
                if (fileExists)
                {
                    string dbg = Debug;

                    if (!string.IsNullOrEmpty(dbg))
                    {
                        dbg += @"/";
                    }

                    if (string.IsNullOrEmpty(md5hash))
                    {
                        md5 = FTPStaticHelper.CalculateMD5(filepath);
                    }
                    else
                    {
                        md5 = md5hash;
                    }
                    byte[] result;
                    using (WebClient wb = new WebClient())
                    {
                        var data = new System.Collections.Specialized.NameValueCollection();
                        data["table"] = type;
                        data["tstamp"] = Path.GetFileNameWithoutExtension(filepath);
                        result = wb.UploadValues("http://" + mwc.WebSite + "/GetHash.php", "POST", data);
                    }
                    string md5web = System.Text.Encoding.UTF8.GetString(result);

                    // An empty reply counts as no record, so the file is uploaded; a matching hash
                    // means the server copy is current and the file is only reported as skipped.
                    if (md5web != md5 || string.IsNullOrEmpty(md5web))
                    {
                        using (var client = new MyWebClient() { Path = Path.GetFileName(filepath) })
                        {
                            client.Credentials = new NetworkCredential(mwc.WebUser, FTPStaticHelper.Decrypt(mwc.WebPassword));
                            // Subscribed before the caller's Completed, so the hash is posted to
                            // SetHash.php before Completed runs.
                            client.UploadFileCompleted += Client_UploadFileCompleted;

                            if (Completed != null)
                            {
                                client.UploadFileCompleted += Completed;
                            }

                            if (ProgressChanged != null)
                            {
                                client.UploadProgressChanged += ProgressChanged;
                            }

                            // Upload the file to the URI.
                            // The "UploadFileAsync" method will return immediately.
                            client.UploadFileAsync(new Uri(@"ftp://" + mwc.FtpServer + mwc.WebPath + dbg + type + "s/" + Path.GetFileName(filepath)), "STOR", filepath,
                                new MD5Stamp() { type = type, tstamp = Path.GetFileNameWithoutExtension(filepath), md5 = md5 });
                        }
                    }
                    else
                    {
                        vm.Skip("Skipped \"" + Path.GetFileName(filepath) + "\"");
                    }
                }
                else
                {
                    // A missing local file is skipped and also counted in UploadCurrentFilesCount,
                    // while a file skipped for a matching hash is not counted.
                    vm.Skip("Skipped \"" + Path.GetFileName(filepath) + "\"");
                    vm.UploadCurrentFilesCount++;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return md5;
        }

        /// <summary>
        /// User state carried from UploadContainerParts to Client_UploadFileCompleted: the table
        /// name, the stamp taken from the file name, and the hash to record.
        /// </summary>
        public class MD5Stamp
        {
            public string type;
            public string tstamp;
            public string md5;
        }

        /// <summary>
        /// Posts the hash only for an upload that ended without error and was not cancelled, so a
        /// failed or cancelled upload sends nothing to SetHash.php.
        /// </summary>
        private void Client_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            if (e.Error == null && e.Cancelled == false)
            {
                byte[] result = null;
                using (WebClient wb = new WebClient())
                {
                    // The cast needs the MD5Stamp passed as user state, so this handler suits only
                    // uploads started by UploadContainerParts.
                    MD5Stamp stamp = (MD5Stamp)e.UserState;
                    var data = new System.Collections.Specialized.NameValueCollection();
                    data["table"] = stamp.type;
                    data["tstamp"] = stamp.tstamp;
                    data["md5"] = stamp.md5;
                    result = wb.UploadValues("http://" + mwc.WebSite + "/SetHash.php", "POST", data);
                    string md5web = System.Text.Encoding.UTF8.GetString(result);
                }
            }
        }

        /// <summary>
        /// With structure you have to start with name of the folder directly after "ftp://:@server/"
        /// </summary>
        public bool CreateBaseDirectory(string structure)
        {
            try
            {
                List<string> folders = structure.Split('/').ToList();
                List<string> foldersCreated = new List<string>();
                for (int i = 1; i < folders.Count(); i++)
                {
                    string folder = "";

                    if (foldersCreated.Count() > 0)
                    {
                        folder = string.Join("/", foldersCreated.ToArray()) + "/";
                    }
                    WebRequest request = WebRequest.Create("ftp://" + mwc.FtpServer + "/" + folder + folders[i]);
                    request.Method = WebRequestMethods.Ftp.MakeDirectory;
                    // Normalize applies Unicode form C to the user name and password before they
                    // are sent.
                    request.Credentials = new NetworkCredential(mwc.WebUser.Normalize(), FTPStaticHelper.Decrypt(mwc.WebPassword).Normalize());
                    ((FtpWebRequest)request).UsePassive = true;
                    ((FtpWebRequest)request).UseBinary = true;
                    request.Proxy = null;

                    try
                    {
                        using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                        {
                            // Only a 257 reply, or the 550 error below taken as an existing
                            // folder, adds the segment to the prefix for deeper levels; any other
                            // error ends the walk with false.
                            if (response.StatusCode == FtpStatusCode.PathnameCreated)
                            {
                                foldersCreated.Add(folders[i]);
                            }
                            Console.WriteLine(response.StatusCode);
                        }
                    }
                    catch (WebException wex)
                    {
                        LogError(wex);
                        if (((FtpWebResponse)wex.Response).StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                        {
                            foldersCreated.Add(folders[i]);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Create directory on FTP
        /// </summary>
        public bool CreateDirectory(string foldername)
        {
            // A 200, 250 or 257 reply and a 550 error all count as success, so an existing folder
            // also returns true; any other reply is printed and ends in false.
            try
            {
                string dbg = Debug;

                if (!string.IsNullOrEmpty(dbg))
                {
                    dbg += @"/";
                }

                WebRequest request = WebRequest.Create("ftp://" + mwc.FtpServer + "/" + mwc.WebPath + dbg + foldername);
                request.Method = WebRequestMethods.Ftp.MakeDirectory;
                request.Credentials = new NetworkCredential(mwc.WebUser.Normalize(), FTPStaticHelper.Decrypt(mwc.WebPassword).Normalize());
                ((FtpWebRequest)request).UsePassive = true;
                ((FtpWebRequest)request).UseBinary = true;
                request.Proxy = null;

                try
                {
                    using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                    {
                        if (response.StatusCode == FtpStatusCode.FileActionOK || response.StatusCode == FtpStatusCode.CommandOK || response.StatusCode == FtpStatusCode.PathnameCreated)
                        {
                            return true;
                        }
                        Console.WriteLine(response.StatusCode);
                    }
                }
                catch (WebException wex)
                {
                    LogError(wex);
                    if (((FtpWebResponse)wex.Response).StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Gets filenames on ftp server
        /// </summary>
        public IEnumerable<string> GetFilesOnFTP(string foldername)
        {
            // As an iterator it sends no request until the result is enumerated, and each new
            // enumeration sends a fresh NLST listing. Blank lines are dropped and names come back
            // as the server writes them.
            string dbg = Debug;

            if (!string.IsNullOrEmpty(dbg))
            {
                dbg += @"/";
            }

            WebRequest request = WebRequest.Create("ftp://" + mwc.FtpServer + "/" + mwc.WebPath + dbg + foldername);

            request.Method = WebRequestMethods.Ftp.ListDirectory;
            request.Credentials = new NetworkCredential(mwc.WebUser.Normalize(), FTPStaticHelper.Decrypt(mwc.WebPassword).Normalize());

            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(responseStream))
            {
                while (!reader.EndOfStream)
                {
                    string filename = reader.ReadLine();
                    if (!string.IsNullOrWhiteSpace(filename))
                    {
                        yield return filename;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the listed names that have no extension, so "docs" is kept and "a.txt" dropped,
        /// and a file without an extension is kept too. Only Filename is filled, and the listing
        /// runs before the completed task is returned.
        /// </summary>
        public override Task<List<ServerFile>> GetFolders(string parentFolder)
        {
            List<ServerFile> subFolders = new List<ServerFile>();
            IEnumerable<string> names = GetFilesOnFTP(parentFolder);

            foreach (string name in names)
            {
                if (string.IsNullOrEmpty(Path.GetExtension(name)))
                {
                    subFolders.Add(new ServerFile { Filename = name });
                }
            }          
            return Task.FromResult(subFolders);
        }

        /// <summary>
        /// Takes the owner's CloudName, or null when no owner is set.
        /// </summary>
        public override string GetBaseDirectoryName()
        {
            return Owner?.CloudName;
        }
    }
}
