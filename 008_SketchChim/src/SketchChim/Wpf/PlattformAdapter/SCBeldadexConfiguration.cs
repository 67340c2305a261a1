/*
 * Supplies the registry key from which the inherited configuration logic reads its settings, and
 * forwards shared files to a content receiver. The key is looked up under SOFTWARE\Beldadex\Config
 * through Open32Key. The lookup tries a configuration named on the command line first, then fixed
 * fallback names. configurationName is returned alongside the key so the base class knows which
 * entry was used.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using LorleVel;
using MeldaVex.PlattformExtensions;
using JALVORO.Config;
using MHPlattformAdapter;
using SketchChim.Wpf.PlattformAdapter;
using SharedChim.SPInterfaces;

namespace SketchChim.Wpf.PlattformAdapter
{
    /// <summary>
    /// Holt die Konfigurationsstandardwerte aus der in $HKEY_LOCAL_MACHINE$/SOFTWARE/Beldadex festgelegten Eintragung
    /// </summary>

    public class SCBeldadexConfiguration : BeldadexConfiguration, ISCConfiguration
    {

        protected override void ReadConfiguration()
        {
            base.ReadConfiguration();
        }
        /// <summary>
        /// Liest die Registry in --> Beldadex\Config\Standard.
        /// 
        /// Der Eintrag dort gibt die Datenbank für die Verbindung an
        /// </summary>

        protected override RegistryKey GetRegistryKey(out string configurationName)
        {
            RegistryKey key = null;
            configurationName = "";
            string[] args = System.Environment.GetCommandLineArgs();
            // GetCommandLineArgs includes the program path at index 0. Example: { app.exe, -arg1,
            // Test } gives index 1, and 1 < 3 - 1, so Config\Test is tried. If -arg1 is the last
            // argument, no value follows it and this step is skipped.
            int index = Array.IndexOf(args, "-arg1");
            if (index > -1 && index < args.Count() - 1)
            {
                key = Registry.LocalMachine.Open32Key(@"SOFTWARE\Beldadex\Config\" + args[index + 1]);
                configurationName = args[index + 1];
            }
            // Fallback order is the named configuration, then Standard, then MobileSync.
            // configurationName always names the last key tried, so when all three are missing it
            // reads MobileSync while null is returned.
            if (key == null)
            {
                configurationName = "Standard";
                key = Registry.LocalMachine.Open32Key(@"SOFTWARE\Beldadex\Config\" + "Standard");
            }

            if (key == null)
            {
                configurationName = "MobileSync";
                key = Registry.LocalMachine.Open32Key(@"SOFTWARE\Beldadex\Config\" + "MobileSync");
            }

            return key;
        }

        public void LoadSharedFile(string file, MDSharedContent.ISharedFileRecipient recipient)
        { 
               // Hands the file and recipient straight to the shared WindowsContentReceiver
               // instance without looking at them.
               MDPlattformAdapter.WindowsContentReceiver.Instance.LoadFile(file, recipient);
        }
    }
}
