/*
 * Implements the desktop content resolver, where a content URI is a plain file path used
 * unchanged, so copying, reading and writing go straight to the File APIs. Copying and writing log
 * any exception and return false; stream copying and image streams throw NotSupportedException.
 */
using BraneRa;
using SketchChim.FileSync;
using System;
using System.IO;
using System.Threading.Tasks;

namespace SketchChim.Wpf.FileSync
{
    public class WPFContentResolver : IContentResolver
    {
        /// <summary>
        /// content must be a string path, and an existing target file is overwritten; a failed cast
        /// or IO error is logged and gives false.
        /// </summary>
        public async Task<bool> CopyContentToFile(object content, string file)
        {
            try
            {
                File.Copy((string)content, file, true);
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                return false;
            }
        }

        public Task<bool> CopyStreamToFile(Stream content, string file)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Opens the file read-only and throws if it is missing; the caller owns the returned
        /// stream and must dispose it.
        /// </summary>
        public Stream GetFileStream(string contentUri)
        {
            Stream read_stream = File.Open(contentUri, FileMode.Open, FileAccess.Read);
            return (read_stream);
        }

        public Task<Stream> GetImageStreamAsync(object context)
        {
            throw new NotSupportedException();
        }

        public string GetUriStringForFile(string filepath)
        {
            return filepath;
        }

        /// <summary>
        /// FileMode.Create truncates an existing file, and the writer writes the text form of
        /// stuff; disposing the writer flushes and closes the file before true is returned.
        /// </summary>
        public async Task<bool> WriteFileStream(string contentUri, object stuff)
        {
            try
            {
                using (FileStream fs = File.Open(contentUri, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(stuff);
                    }
                }
                return await Task.FromResult(true);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                return false;
            }

        }
    }
}
