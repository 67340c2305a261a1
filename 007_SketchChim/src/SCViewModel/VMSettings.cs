/*
 * Loads, saves and resets the property configuration that the view models share through
 * SketchDataObjekt.Dbrh.scpc. It is stored as Settings.json in a SketchChim folder under the local
 * application data directory. SCPropConf only passes through to that shared field, so constructing
 * a VMSettings or calling SetDefaultSettings replaces the configuration for every reader, and a
 * successful LoadSettings replaces it again. Saving and loading use matching Json.NET settings, so
 * type names and shared references written by one are restored by the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using BraneRa;
using Xamarin.Forms;
using System.IO;
using SketchChim.SCProperties;
using LorleVel;
using Newtonsoft.Json;

namespace SketchChim.SCViewModel
{
    public class VMSettings : INotifyPropertyChanged, ISCViewModel
    {

        #region Interface dependings

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        #endregion

        public SCPropertiesConfiguration SCPropConf { get => SketchDataObjekt.Dbrh.scpc; set => SketchDataObjekt.Dbrh.scpc = value; }

        public VMSettings()
        {
            // Constructing this view model discards whatever configuration was shared before, so
            // LoadSettings has to run afterwards to bring back saved values.
            SCPropConf = new SCPropertiesConfiguration();
        }

        public bool LoadSettings()
        {
            try
            {
                // CreateDirectory also returns a folder that already exists, so the folder is
                // ensured before the file check.
                var path = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim")).FullName;
                var file = Path.Combine(path, "Settings.json");
                // A missing file returns false and leaves the current configuration unchanged.
                if (!File.Exists(file))
                {
                    return false;
                }
                // Objects carry $type names and $id/$ref markers, matching SaveSettings. Replace
                // makes deserialized collections take the place of those the constructors create
                // instead of being appended to them.
                SCPropConf = Newtonsoft.Json.JsonConvert.DeserializeObject<SCPropertiesConfiguration>(File.ReadAllText(file), new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects, PreserveReferencesHandling = PreserveReferencesHandling.Objects, TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple, ObjectCreationHandling = ObjectCreationHandling.Replace });

                return true;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                // Any read or parse failure is logged and reported as false, with the
                // configuration left as it was, since the assignment happens only after
                // deserializing succeeds.
                return false;
            }
        }

        public void SetDefaultSettings()
        {
            SCPropConf = new SCPropertiesConfiguration();
        }

        public void SaveSettings()
        {
            try
            {
                var output = Newtonsoft.Json.JsonConvert.SerializeObject(SCPropConf, Formatting.Indented, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects, PreserveReferencesHandling = PreserveReferencesHandling.Objects, TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple });
                var path = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim")).FullName;
                var file = Path.Combine(path, "Settings.json");
                // FileMode.Create truncates an existing file, so each save rewrites the whole
                // settings file.
                using (FileStream fs = File.Open(file, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(output);
                    }
                }
            }
            catch (Exception e)
            {
                // Write failures are logged only; callers get no indication that saving failed.
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        /// <summary>
        /// Fixed list pairing each record constant with a display label, exposed to bindings
        /// through RecordTypes.
        /// </summary>
        [JsonIgnore]
        public static List<RecType> RECORDTYPES = new List<RecType>() {
             new RecType(StaticPropInfo.REC_OBJEKT, "Objekt-Eigenschaften"),
             new RecType(StaticPropInfo.REC_FEUERSTAETTE,"Feuerstätten-Eigenschaften"),
             new RecType(StaticPropInfo.REC_RAUCHFANG, "Rauchfänge-Eigenschaften"),
             new RecType(StaticPropInfo.REC_NORD, "Kompass-Eigenschaften"),
             new RecType(StaticPropInfo.REC_STRASSE, "Strassen-Eigenschaften"),
             new RecType(StaticPropInfo.REC_STOCKWERK, "Stockwerk-Eigenschaften"),
             new RecType(StaticPropInfo.REC_FRONTBACKGROUND, "Frontansichthintergrundbild-Eigenschaften"),
             new RecType(StaticPropInfo.REC_GOOGLEBACKGROUND, "Satellitenhintergrundbild-Eigenschaften"),
             new RecType(StaticPropInfo.REC_ENTRY, "Eingangstür-Eigenschaften"),
             new RecType(StaticPropInfo.REC_RIDGE, "Dachfirst-Eigenschaften"),
             new RecType(StaticPropInfo.REC_RAUCHFANGGRUPPE, "Rauchfanggruppen-Eigenschaften"),
             new RecType(StaticPropInfo.REC_NOTIZ, "Notiz-Eigenschaften"),
             new RecType(StaticPropInfo.REC_FOTO, "Foto-Eigenschaften")
         };
        [JsonIgnore]
        public List<RecType> RecordTypes => RECORDTYPES;

        #region Interface ISCViewModel
        public async Task OnReconnect()
        {
            await Task.CompletedTask;
        }

        public async Task OnDisconnect()
        {
            await Task.CompletedTask;
        }
        #endregion

    }
}
