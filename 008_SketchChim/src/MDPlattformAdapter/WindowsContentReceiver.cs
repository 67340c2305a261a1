/*
 * Reads and writes shared content as plain files on the local file system, behind the
 * IContentReceiver interface. LoadFile runs the loading on a worker task: LoadSharedFile puts a
 * fresh SharedFile under the file's path, and GetStringFile reads the text and completes that
 * entry's Successful source with true or false. The worker hands the data to the recipient on
 * success, and LoadFile reports failure when the result is false or the work takes longer than one
 * second. The other members either pass values through, return null or a completed task, or ask
 * the sketch database loader for the next id.
 */
using MDSharedContent;
using BraneRa;
using Microsoft.Win32;
using SketchChim.SCViewModel;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MeldaVex.DBConnection;

namespace MDPlattformAdapter
{
    public class WindowsContentReceiver : IContentReceiver
    {
        #region Instanzenvariablen

        /// <summary>
        /// Created on first access through Instance and shared by every later caller.
        /// </summary>
        static WindowsContentReceiver instance;

        #endregion
        #region Eigenschaften
        /// <summary>
        /// Keyed by the file path exactly as passed to LoadFile, so each load of the same path
        /// replaces the earlier entry.
        /// </summary>
        SynchronizedDictionary<string, SharedFile> sharedFiles { get; set; } = new SynchronizedDictionary<string, SharedFile>();

        #endregion

        /// <summary>
        /// Protected, so instances come only from Instance or a subclass.
        /// </summary>
        protected WindowsContentReceiver()
        {
        }

        /// <summary>
        /// Singleton
        /// </summary>
        public static WindowsContentReceiver Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new WindowsContentReceiver();
                }
                return instance;
            }
        }

        #region IDataReceiver

        public SynchronizedDictionary<string, SharedFile> SharedFiles
        {
            get
            {
                return this.sharedFiles;
            }
        }

        /// <summary>
        /// Löscht eine Datei 
        /// </summary>
        /// <param name="path">Der Pfad zu der Datei.</param>
        /// <returns>Liefert true wenn die Datei aus dem System entfernt wurde.</returns>
        public bool DeleteFile(string path)
        {
            // File.Delete does nothing for a missing file in an existing directory, so such a path
            // also returns true.
            System.IO.File.Delete(path);
            if (System.IO.File.Exists(path) == true)
            {
                return false;
            }
            return true;
        }

        private void GetStringFile(string file)
        {
            try
            {
                // Blocks until the read finishes; ReadStringFile returns null only when the file
                // does not exist, so an empty file still counts as success with an empty string.
                string resultString = ReadStringFile(file).Result;

                if (resultString == null)
                {
                    //kein Inhalt 
                    SharedFiles[file]?.ReceivingData?.Successful?.TrySetResult(false);

                }
                else
                {
                    // Data is set before the result is completed, so whoever awaits Successful
                    // sees the content.
                    SharedFiles[file].ReceivingData.Data = resultString;
                    SharedFiles[file]?.ReceivingData?.Successful?.TrySetResult(true);
                }
            }
            catch (Exception e)
            {
                SharedFiles[file]?.ReceivingData?.Successful?.TrySetResult(false);
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
            }
        }

        /// <summary>
        /// Liefert die Uri zu der Datei am Pfad filePath.
        /// </summary>
        /// <param name="filePath">Der Pfad zu der Datei.</param>
        /// <returns>Die Uri als String.</returns>
        public async System.Threading.Tasks.Task<string> GetUriStringForFile(string filePath)
        {
            // The path itself serves as the URI string, unchanged.
            await System.Threading.Tasks.Task.CompletedTask;
            return filePath;
        }

        protected void LoadSharedFile(string file)
        {
            // Replaces any earlier entry before reading, so a waiter never sees a result left from
            // a previous load.
            SharedFiles[file] = new SharedFile();
            try
            {
                GetStringFile(file);
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
            }
        }

        /// <summary>
        /// Lädt die geteilte Datei im Hintergrund und benachrichtigt im Erfolgsfall den Empfänger.
        /// </summary>
        /// <param name="filename">Der Name der zu ladenden Datei.</param>
        /// <param name="recipient">Der Empfänger der Datei.</param>
        public void LoadFile(string filename, ISharedFileRecipient recipient)
        {
            try
            {
                CancellationTokenSource cts = new CancellationTokenSource();
                if (!Task.Run(async () =>
                {

                    LoadSharedFile(filename);
                    try
                    {
                        // Awaits the result that GetStringFile has already set, and passes the
                        // text on only when it is true.
                        if (await this.SharedFiles[filename]?.ReceivingData?.Successful?.Task)
                            recipient.OnReceiveFileSuccess(filename, this.SharedFiles[filename].ReceivingData.Data);
                        // Clears the text after delivery so the dictionary entry does not keep the
                        // file content.
                        SharedFiles[filename].ReceivingData.Data = null;
                    }
                    catch (Exception e)
                    {
                        SharedFiles[filename]?.ReceivingData?.Successful?.TrySetResult(false);
                        SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
                    }
                }, cts.Token).Wait(1000))
                {
                    recipient.OnReceiveFileFailure(filename);
                }
                else if (SharedFiles[filename].ReceivingData.Successful.Task.Result == false)
                {
                    recipient.OnReceiveFileFailure(filename);
                }

            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
            }

        }

        /// <summary>
        /// Fordert zukünftige Rückgabe der gerade geteilten Dateien an.
        /// </summary>
        public void ReleaseUriPermissions()
        {
        }

        public void SetContext(object context)
        {

        }

        #region write-read File
        public async Task<bool> WriteFileStream(string uri, Object toWrite)
        {
            try
            {
                await Task.CompletedTask;
                // FileMode.Create makes the file or truncates an existing one, so the old content
                // is replaced completely.
                using (FileStream fs = File.Open(uri, FileMode.Create, FileAccess.Write))
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    // Writes the object's ToString text; a null object leaves an empty file.
                    sw.Write(toWrite);
                }
                // Failures are logged and turned into false instead of being thrown.
                return true;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Fehler);
            }
            return false;
        }

        public async Task<Stream> ReadFileStream(string filepath)
        {
            // A missing file yields null instead of an exception.
            if (File.Exists(filepath))
            {
                var inputStream = new StreamReader(filepath).BaseStream;
                return await Task.FromResult(inputStream);
            }
            return null;
        }

        public async Task<string> ReadStringFile(string filepath)
        {
            if (File.Exists(filepath))
            {
                // Reads the whole file at once, so a large file is held fully in memory.
                string resultString = File.ReadAllText(filepath);

                return await Task.FromResult(resultString);
            }
            return null;
        }

        public string CheckDB()
        {
            // No database check is made here; callers get null.
            return null;
        }

        public System.Collections.Generic.List<string> GetConfigFile()
        {
            // No config lines are provided; callers get null.
            return null;
        }

        public Task GetDataList()
        {
            return Task.CompletedTask;
        }

        public void ToastMessage(string msg)
        {
        }

        /// <summary>
        /// Opens a connection and a transaction, both disposed when the id is returned, and lets
        /// the sketch data loader work out the next id inside that transaction.
        /// </summary>
        public int GetNextId(int idrange, IDbConnectionModul DbConn)
        {
            using (IDataConnection dc = DbConn.OpenDataConnection())
            {
                using (IDataTransaction idt = dc.GetDataTransaction())
                {
                    var sketchloader = SketchDataObjekt.Controller.DevInfo.DbLoader;
                    return sketchloader.GetNextId(idt);
                }
            }
        }
        #endregion
        #endregion
    }
}
