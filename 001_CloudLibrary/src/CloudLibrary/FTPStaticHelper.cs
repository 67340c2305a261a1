/*
 * Static helpers for the FTP code: a local Web folder path, fixed DB strings, MD5 hashing of a
 * file or a whole folder tree, and string encryption. Encrypt and Decrypt each build an Encryptor
 * from the same GetCodeWord value, which is how FTPCloudConnect turns the stored WebPassword back
 * into plain text for every request.
 */
using System;
using System.Linq;
using System.Text;
using System.Security;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace CloudLibrary
{
    public static class FTPStaticHelper
    {
        /// <summary>
        /// Recomputed on each read as a Web folder under the user's local application data.
        /// </summary>
        public static string WebFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Web");
        public static string DBUser { get; } = "DBUser";
        public static string DBPassword { get; } = "DBPassword";
        public static string DBName { get; } = "DBName";

        /// <summary>
        /// A file gives the lowercase hex MD5 of its bytes, and a folder gives one hash over every
        /// file below it. Returns "" for a folder with no files, and null when the path is neither
        /// or any exception occurs.
        /// </summary>
        public static string CalculateMD5(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    using (var md5 = System.Security.Cryptography.MD5.Create())
                    {
                        using (var stream = File.OpenRead(filename))
                        {
                            var hash = md5.ComputeHash(stream);
                            return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                        }
                    }
                }
                else if(Directory.Exists(filename))
                {
                    // Sorting the full paths fixes the order, so the same tree always gives the
                    // same hash.
                    var files = Directory.GetFiles(filename, "*.*", SearchOption.AllDirectories).OrderBy(p => p).ToList();
                    MD5 md5 = MD5.Create();

                    for (int i = 0; i < files.Count; i++)
                    {
                        string file = files[i];

                        // hash path
                        string relativePath = file.Substring(filename.Length + 1);
                        // Each file adds its lowercased relative path, then its bytes; folder C:\d
                        // holding C:\d\Sub\A.txt feeds "sub\a.txt". The +1 skips the separator, so
                        // the folder path must not end with one.
                        byte[] pathBytes = Encoding.UTF8.GetBytes(relativePath.ToLower());
                        md5.TransformBlock(pathBytes, 0, pathBytes.Length, pathBytes, 0);

                        // hash contents
                        byte[] contentBytes = File.ReadAllBytes(file);
                        // Only the last file's bytes finalize the hash, which makes md5.Hash
                        // readable after the loop.
                        if (i == files.Count - 1)
                            md5.TransformFinalBlock(contentBytes, 0, contentBytes.Length);
                        else
                            md5.TransformBlock(contentBytes, 0, contentBytes.Length, contentBytes, 0);
                    }
                    return files.Count ==  0 ? "" :BitConverter.ToString(md5.Hash).Replace("-", "").ToLower();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string Encrypt(string text)
        {
            Encryptor crypter = new Encryptor(GetCodeWord());
            return crypter.Encrypt(text);
        }

        /// <summary>
        /// Decrypt builds its Encryptor from the same word as Encrypt, so each reverses the other.
        /// </summary>
        public static string Decrypt(string encrypted)
        {
            Encryptor crypter = new Encryptor(GetCodeWord());
            return crypter.Decrypt(encrypted);
        }

        /// <summary>
        /// Builds a new SecureString on each call, so every Encryptor gets its own copy of the same
        /// fixed word.
        /// </summary>
        public static SecureString GetCodeWord()
        {
            SecureString myword = new SecureString();
            myword.AppendChar('C');
            myword.AppendChar('O');
            myword.AppendChar('D');
            myword.AppendChar('E');
            myword.AppendChar('W');
            myword.AppendChar('O');
            myword.AppendChar('R');
            myword.AppendChar('D');
            myword.AppendChar('X');
            myword.AppendChar('X');
            return myword;
        }
    }
}
