/*
 * Loads the content of an ISCFileReceiver from the first usable entry of its FileInfos list,
 * picking a local file, embedded resource or URL loader from each entry's FILETYPE. LoadFile does
 * this as an awaited task, while LoadFileAsync runs the same fallback on a BackgroundWorker and
 * reports the outcome from its completion handler. Both paths guard the receiver through its
 * Semaphore with a 3000 ms wait, so a receiver that stays locked longer is left unchanged.
 * MainLoad is the single dispatch point every path uses, and subclasses supply bitmap and image
 * handling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using CloudLibrary;
using BraneRa;
using SketchChim.SCDrawables.Images;
using SketchChim.SCViewData;
using SkiaSharp;

namespace SketchChim.FileSync
{
    public abstract class BaseFileHelper : ISCFileHelper
	{
		/// <summary>
		/// Reading this creates the folder SketchChimPath/objekt if needed and returns its full
		/// path, so SetObjektPath has to be called first; objekt starts out null.
		/// </summary>
		public string ObjektPath
		{
			get
			{
				DirectoryInfo d = Directory.CreateDirectory(Path.Combine( SketchChimPath, objekt));
				return d.FullName;
			}
		}

		public string SketchChimPath { get; protected set; }

		private string objekt;

		/// <summary>
		/// Creates the SketchChim folder under local application data; Directory.CreateDirectory
		/// leaves an existing folder as it is.
		/// </summary>
		protected BaseFileHelper()
		{
			DirectoryInfo d = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim"));
			SketchChimPath = d.FullName;
		}

		public void SetObjektPath(string objektnr)
		{
			objekt = objektnr;
		}

        /// <summary>
        /// Runs on worker completion after DoLoadFile has released the semaphore, and takes it
        /// again for up to 3000 ms before reporting. Status becomes true only when the worker's
        /// Result is the boolean true; a null or false result reports false. If the wait times out,
        /// no status is set at all.
        /// </summary>
        private void LoadFileCompleted(ISCFileReceiver sci,RunWorkerCompletedEventArgs e)
        {
            try
            {
                bool semaphoreworked = sci.Semaphore.Wait(3000);
                if (semaphoreworked)
                {
                    if ((e != null && e.Result != null && (bool)e.Result))
                    {
                        sci.SetStatus(true, false);
                    }
                    else
                    {
                        sci.SetStatus(false, false);
                    }
                    sci.Semaphore.Release();
                }
            }
            catch (Exception ex)
            {
                // The log entry gets the receiver's file names joined by commas, for example
                // "a.jpg, b.png", or no extra data when the list is empty.
                List<string> fnames = new List<string>();
                Dictionary<string, string> add = null;
                if (sci != null && sci.FileInfos != null && sci.FileInfos.Count > 0)
                {
                    fnames = sci.FileInfos.Select(x => x.Filename).ToList();
                    add = new Dictionary<string, string>();
                    add.Add("Filenames:", string.Join(", ", fnames.ToArray()));
                }
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, add);
            }
        }

		/// <summary>
		/// The receiver looks the name up in the assembly's resources itself; its boolean is passed
		/// straight through.
		/// </summary>
		private bool LoadResourceFile(SCFileInfo current, ISCFileReceiver fileReceiver)
		{
			if (fileReceiver.GetAssemblyFileStream(current.Filename))
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Returns false without logging when the path does not exist. Otherwise the open stream
		/// goes to the receiver and is disposed once FillFileContainer returns, so the receiver has
		/// to read what it needs during that call.
		/// </summary>
		private bool GetLocalFile(SCFileInfo current, ISCFileReceiver fileReceiver)
		{
			try
			{
				if (!System.IO.File.Exists(current.File))
				{
					return false;
				}
				using (var stream = System.IO.File.OpenRead(current.File))
				{
					fileReceiver.FillFileContainer(stream, FILETYPE.FROMFILE);
					return true;
				}
			}
			catch(Exception e)
			{
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
				return false;
			}

		}

        /// <summary>
        /// Worker body for LoadFileAsync. It tries at most the first three FileInfos in order and
        /// stops at the first one MainLoad reports as loaded; each attempt has its own try, so an
        /// exception only moves on to the next entry. MainLoad is waited on synchronously through
        /// Result on the worker thread. e.Result carries the outcome to LoadFileCompleted, and a
        /// timed-out wait yields false.
        /// </summary>
        private void DoLoadFile(ISCFileReceiver sci,ICloudConnect icc,DoWorkEventArgs e)
        {
            bool semaphoreworked = sci.Semaphore.Wait(3000);
            if (semaphoreworked)
            {
                List<SCFileInfo> fileinfos = sci.FileInfos;
                SCFileInfo current = null;
                bool loaded = false;
                try
                {
                    if (fileinfos == null || fileinfos.Count <= 0)
                    {
                        // This early exit has to release the semaphore itself, because the release
                        // at the end of the method is never reached.
                        sci.Semaphore.Release();
                        return;
                    }
                    current = fileinfos[0];
                    loaded = MainLoad(current, sci,icc).Result;
                    
                }
                catch(Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                }
                try
                {
                    if (!loaded)
                    {
                        // Example: with two entries where the first fails, the second is tried
                        // here, and the third step is skipped because Count is 2.
                        if (fileinfos.Count > 1 && fileinfos[1] != null)
                        {
                            current = fileinfos[1];
                            loaded = MainLoad(current, sci, icc).Result;
                        }
                    }
                }
                catch(Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                }
                try
                {
                    if (!loaded)
                    {
                        if (fileinfos.Count > 2 && fileinfos[2] != null)
                        {
                            current = fileinfos[2];
                            loaded = MainLoad(current, sci, icc).Result;
                        }
                    }
                }
                catch(Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                    e.Result = false;
                }
                sci.Semaphore.Release();
                e.Result = loaded;
            }
            else
            {
                e.Result = false;
            }
        }

		/// <summary>
		/// Picks the loader from current.Type; a type without a case, such as DROPBOX, falls
		/// through to false. Exceptions are logged and also become false, so callers only ever see
		/// a boolean.
		/// </summary>
		protected async Task<bool> MainLoad(SCFileInfo current, ISCFileReceiver sci, ICloudConnect idc)
		{
            try
            {
                switch (current.Type)
                {

                    case FILETYPE.FROMFILE:
                        return (GetLocalFile(current, sci));
                    case FILETYPE.FROMRESOURCES:
                        return (LoadResourceFile(current, sci));
                    case FILETYPE.FROMURL:
                        return await GetOnlineFile(current, sci);
                }

            }
            catch(Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
                return false;
            }

			return false;
		}

		public abstract SKBitmap GetBitmap(string file, int? width, int? height);

        protected abstract SKImage Resize(SKImage srcImg, int resizedWidth, int resizedHeight);

        public abstract object GetImage(SCImage image, int? width = null, int? height = null);



        /// <summary>
        /// Returns at once: DoLoadFile runs on a background thread, and the completion handler then
        /// sets the receiver's status.
        /// </summary>
        public void LoadFileAsync(ISCFileReceiver sci,ICloudConnect icc=null)
        {
            var worker = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };
            worker.DoWork += (obj,e) =>
            {
                DoLoadFile(sci, icc, e);
            };
            worker.RunWorkerCompleted += (obj,e) => { LoadFileCompleted(sci, e); };
            worker.RunWorkerAsync(sci);
        }

		/// <summary>
		/// Awaitable variant that runs the same three-entry fallback inside the semaphore and sets
		/// the status itself before the finally block releases it. A null receiver, a timed-out
		/// wait or an empty list return without setting any status; the early return still releases
		/// through finally. The third attempt has no try of its own, so its exception reaches the
		/// outer catch, which logs it and reports false.
		/// </summary>
		public async Task LoadFile(ISCFileReceiver sci,ICloudConnect icc)
		{
			if (sci != null)
			{
				bool semaphoreworked = sci.Semaphore.Wait(3000);
				if (semaphoreworked)
				{
					try
					{
						List<SCFileInfo> fileinfos = sci.FileInfos;
						SCFileInfo current = null;
						bool loaded = false;
						try
						{
							if (fileinfos == null || fileinfos.Count <= 0 )
							{
								return;
							}
							current = fileinfos[0];
							loaded = await MainLoad(current, sci,icc);
						}
						catch(Exception ex)
						{
							SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
						}
						try
						{
							if (!loaded)
							{
								if (fileinfos.Count > 1 && fileinfos[1] != null)
								{
									current = fileinfos[1];
									loaded = await MainLoad(current, sci,icc);
								}
							}
						}
						catch(Exception ex)
						{
							SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
						}
						if (!loaded)
						{
							if (fileinfos.Count > 2 && fileinfos[2] != null)
							{
								current = fileinfos[2];
								loaded = await MainLoad(current, sci,icc);
							}
						}
						sci.SetStatus(loaded,false);
					}
					catch (Exception ex)
					{
						SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
						sci.SetStatus(false,false);
					}
					finally
					{
						sci.Semaphore.Release();
					}
				}
			}
		}

		/// <summary>
		/// current.File must be an absolute URI; otherwise creating the request fails and false is
		/// returned without logging. The request has no timeout, and the whole body is copied into
		/// memory in 100-byte reads before the receiver gets it, so the receiver's result becomes
		/// the return value.
		/// </summary>
		public virtual async Task<bool> GetOnlineFile(SCFileInfo current, ISCFileReceiver fileReceiver)
		{
			try
			{
				const int BytesToRead = 100;
				System.Net.WebRequest oRequest = null;
				try
				{
					oRequest = System.Net.WebRequest.Create(new Uri(current.File, UriKind.Absolute));
				}
				catch
				{
					return false;
				}
				oRequest.Timeout=System.Threading.Timeout.Infinite;
				WebResponse response = await oRequest.GetResponseAsync();
				BinaryReader reader = new BinaryReader(response.GetResponseStream());
				
				MemoryStream memoryStream = new MemoryStream();
				
				var buffer = new byte[BytesToRead];
				int length = reader.Read(buffer, 0, BytesToRead);

				while (length > 0)
				{
					memoryStream.Write(buffer, 0, length);
					length = reader.Read(buffer, 0, BytesToRead);
				}

				// Rewinds to position 0 so the receiver reads from the start and not from the end
				// just written.
				memoryStream.Seek(0,SeekOrigin.Begin);
				return fileReceiver.FillFileContainer(memoryStream, FILETYPE.FROMURL);
			}
			catch (Exception e)
			{
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
                return false;
			}
		}

		/// <summary>
		/// Polls until the file can be opened exclusively for read and write and one byte read,
		/// meaning no other handle holds it. Each failure sleeps 50 ms and the 51st failure gives
		/// up, so after about 2.5 seconds of sleeping it returns false. Failures are logged only
		/// for files whose lowercased extension is neither .jpg nor .png.
		/// </summary>
		public static bool WaitForFile(string fullPath)
		{
			int numTries = 0;
			while (true)
			{
				++numTries;
				try
				{
					using (FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 100))
					{
						fs.ReadByte();
						break;
					}
				}
				catch (Exception ex)
				{
					if (numTries > 50)
					{
						if (Path.GetExtension(fullPath).ToLower() != ".jpg" && Path.GetExtension(fullPath).ToLower() != ".png")
						{
                            SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                        }
						return false;
					}
					Thread.Sleep(50);
				}
			}
			return true;
		}

    }
}
