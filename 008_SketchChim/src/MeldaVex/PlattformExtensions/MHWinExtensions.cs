using System;
using System.Collections.Generic;
using LorleVel;
using static LorleVel.UnitTypeDefs;
using MeldaVex.PlattformExtensions;

namespace MeldaVex.PlattformExtensions
{
    /// <summary>
    /// Grafische Erweiterungsklassen (Wpf)
    /// </summary>
    public static class MHWinExtensions
    {
        /// <summary>
        /// Betriebssystemklassen
        /// </summary>
        public enum OsType { Pc, Mobile, Android, Apple }

        public static MHWinExtensions.OsType GetOsType()
        {
            return MHWinExtensions.OsType.Pc;
        }

        public static bool IsWindowsCe
        {
            get
            {
               return false;
            }
        }
       
        /// <summary>
        /// Terminiert die Applikation
        /// </summary>
        public static void ExitApplication()
        {
            System.Windows.Forms.Application.Exit();
            
        }
        /// <summary>
        /// Holt den Anwendungspfad
        /// </summary>
        /// <returns>Anwendungspfad mit \</returns>
        public static String GetApplicationPath()
        {
            // CodeBase is a URI string, not a plain path, so it needs stripping or unescaping
            // before use.
            string codeBase = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            // A prefix of "file:\\" is six characters, so Remove(0, 6) leaves the path itself,
            // which is returned as is, without cutting the file name.
            if (codeBase.StartsWith("file:\\"))
                return MhFunctions.EnsureDelimiter(codeBase.Remove(0, 6), "\\");
           
            // UriBuilder turns the URI into a path; UnescapeDataString restores characters such as
            // spaces that appear as %20.
            UriBuilder uri = new UriBuilder(codeBase);
            string directory = System.IO.Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            // GetDirectoryName returns null for a root path, and that null is passed on to the
            // caller.
            return directory == null ? null : MhFunctions.EnsureDelimiter(directory, "\\");
        }
        /// <summary>
        /// Hängt das Pfad-Trennzeichen dieses Systems an, wenn es fehlt
        /// </summary>
        public static string EnsureDelimiter(this string path)
        {
            return MhFunctions.EnsureDelimiter(path, System.IO.Path.DirectorySeparatorChar.ToString());
        }
        /// <summary>
        /// Holt den Pfad zu Beldadex, wenn vorhanden, sonst irgendeinen Pfad
        /// </summary>
        /// <returns></returns>
        public static string GetBeldadexPath()
        {
            // The App Paths entry's default value holds the full path of the executable, so its
            // folder is the install directory.
            Microsoft.Win32.RegistryKey rk = Open32Key(Microsoft.Win32.Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\App Paths\Beldadex.exe");
            if (rk != null)
            {
                try
                {
                    // A missing default value makes ToString throw; the catch then falls through
                    // to the next candidate.
                    string s = System.IO.Path.GetDirectoryName(rk.GetValue("").ToString());
                    if (s != null && System.IO.Directory.Exists(s))
                        return s;
                }
                catch
                {
                }
            }
            // Second candidate: a sibling folder next to the application folder, accepted only if
            // it holds Beldadex.exe.
            string mypath = GetApplicationPath() + @"..\Beldadex 2_0\";
            if (System.IO.File.Exists(System.IO.Path.Combine(mypath, "Beldadex.exe")))
                return mypath;
                
            // Last resort, returned without checking that it exists, so callers may get a folder
            // that is not there.
            return @"C:\Program Files (x86)\Beldadex Software Engineering\Beldadex 2_0\";
        }
        /// <summary>
        /// Registry32 offnen
        /// </summary>
        /// <param name="rkey"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static Microsoft.Win32.RegistryKey Open32Key(this Microsoft.Win32.RegistryKey rkey, string key)
        {
            // Only LocalMachine is redirected; other hives are opened unchanged.
            if (rkey == Microsoft.Win32.Registry.LocalMachine)
            {
                // A pointer size of 8 means a 64-bit process, which reads the 32-bit view under
                // Wow6432Node. ToUpper runs first, so "Software\\X" becomes
                // "SOFTWARE\\Wow6432Node\\X"; registry names ignore case.
                string useKey = 8 == System.IntPtr.Size ? key.ToUpper().Replace("SOFTWARE", @"SOFTWARE\Wow6432Node") : key;
                return rkey.OpenSubKey(useKey);
            }
            return rkey.OpenSubKey(key);
        }
        /// <summary>
        /// Registry32 offnen
        /// </summary>
        /// <param name="rkey"></param>
        /// <param name="key"></param>        
        /// <param name="writeable"></param>
        /// <returns></returns>
        public static Microsoft.Win32.RegistryKey Open32Key(this Microsoft.Win32.RegistryKey rkey, string key, bool writeable)
        {
            // Unlike the other overload, this redirects under any hive, not just LocalMachine.
            string useKey = 8 == System.IntPtr.Size ? key.ToUpper().Replace("SOFTWARE", @"SOFTWARE\Wow6432Node") : key;
            return rkey.OpenSubKey(useKey, writeable);
        }
      
        /// <summary>
        /// Gibt Botschaft aus 
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        /// <param name="mTyp"></param>
        /// <returns></returns>
        public static DlgResult ShowMessage(string message, string caption, MessageTyp mTyp)
        {
            // Each MessageTyp chooses icon and buttons; only Question offers Cancel, and unknown
            // types show as a warning.
            System.Windows.Forms.DialogResult dr;
            if (mTyp == MessageTyp.Warning)
                dr = System.Windows.Forms.MessageBox.Show(message, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            else if (mTyp == MessageTyp.Error)
                dr = System.Windows.Forms.MessageBox.Show(message, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            else if (mTyp == MessageTyp.Info)
                dr = System.Windows.Forms.MessageBox.Show(message, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            else if (mTyp == MessageTyp.Question)
                dr = System.Windows.Forms.MessageBox.Show(message, caption, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            else
                dr = System.Windows.Forms.MessageBox.Show(message, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            
            // Maps the Windows Forms result onto DlgResult; any other result, such as Abort, gives
            // None.
            if (dr == System.Windows.Forms.DialogResult.OK)
                return DlgResult.Ok;
            else if (dr == System.Windows.Forms.DialogResult.Cancel)
                return DlgResult.Cancel;
            else if (dr == System.Windows.Forms.DialogResult.Yes)
                return DlgResult.Yes;
            else if (dr == System.Windows.Forms.DialogResult.No)
                return DlgResult.No;

            return DlgResult.None;
        }
        /// <summary>
        /// Liest einen Schlüssel aus der Registry
        /// </summary>
        /// <param name="regType"></param>
        /// <param name="subKey"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static String ReadRegistryKey(Microsoft.Win32.RegistryKey regType, string subKey, String name)
        {
            // Returns null both when the key is missing and when the value is missing.
            Microsoft.Win32.RegistryKey regKey = Open32Key(regType, subKey);
            if (regKey == null)
                return null;

            return regKey?.GetValue(name)?.ToString();
        }
        /// <summary>
        /// Schreibt einen Schlüssel in die Registry
        /// </summary>
        /// <param name="regType"></param>
        /// <param name="subKey"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void WriteRegistryKey(Microsoft.Win32.RegistryKey regType, string subKey, String name, Object value)
        {
            // Opens the key for writing, or creates it when absent. Under LocalMachine on 64-bit
            // CreateSubKey gets the same redirected name that Open32Key reads from.
            Microsoft.Win32.RegistryKey regKey =
                Open32Key(regType, subKey, true) ??
                regType.CreateSubKey(regType == Microsoft.Win32.Registry.LocalMachine && 8 == System.IntPtr.Size ? subKey.ToUpper().Replace("SOFTWARE", @"SOFTWARE\Wow6432Node") : subKey);

            regKey?.SetValue(name, value);
        }
        /// <summary>
        /// Erweit. Methode zur Umwandlung einer enumerable-Strings-Auflösung in ein AutoCompleteStringCollection (wg. Win-AutoComplete-USerControl)
        /// </summary>
        /// <param name="enumerable"></param>
        /// <returns></returns>
        public static System.Windows.Forms.AutoCompleteStringCollection ToAutoCompleteStringCollection(this System.Collections.Generic.IEnumerable<string> enumerable)
        {
            if (enumerable == null)
            {
                // Thrown before anything is built, so a null input never yields an empty
                // collection.
                throw new ArgumentNullException("enumerable");
            }
            var autocompleteStrings = new System.Windows.Forms.AutoCompleteStringCollection();
            foreach (var item in enumerable)
            {
                autocompleteStrings.Add(item);
            }

            return autocompleteStrings;
        }

        /// <summary>
        /// In .NET gibt es für diese Methode keinen Code. In der mobilen Plattform können Apps keinen eigenen Ordner wählen, desshalb stets true
        /// </summary>
        /// <returns>True</returns>
        public static bool ApplicationPathOk()
        {
            // Always true on the desktop; it exists to match the shared platform API.
            return true;
        }
    }
}
