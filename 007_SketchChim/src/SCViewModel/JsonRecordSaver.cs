using System;
using System.Collections.Generic;
using System.Linq;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Records;
using SketchChim.SCEngine;

namespace SketchChim.SCViewModel
{
    /// <summary>
    /// Keeps a snapshot of records as JSON before a menu changes them (redrawing an outline,
    /// downloading a building), so that Cancel can put them back. One snapshot is kept at a time;
    /// finishing the menu drops it. The JSON settings are those of data.sc.
    /// </summary>
    public class JsonRecordSaver
    {
        public static string SavedRecords { get; set; }

        private static JsonSerializerSettings Settings => new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
            SerializationBinder = new TypeNameSerializationBinder()
        };

        public static void SaveRecords(List<ISCDrawRecord> records)
        {
            try
            {
                SavedRecords = JsonConvert.SerializeObject(records, Formatting.None, Settings);
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        /// <summary>
        /// Each saved record replaces the record with its id, or comes back when it has been
        /// deleted since. A selected record that is replaced stays selected as its restored copy.
        /// </summary>
        public static void RecoverRecords(SCSelection selection)
        {
            // As data.sc is loaded: under FROMFILE a rebuilt record doesn't add itself, so
            // ReplaceRecord adds it once.
            SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMFILE);
            try
            {
                var restored = JsonConvert.DeserializeObject<List<ISCDrawRecord>>(SavedRecords, Settings);
                foreach (var rec in restored)
                {
                    var current = SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => x.GetId() == rec.GetId());
                    rec.InitRecord();
                    SketchDataObjekt.Dbrh.ReplaceRecord(current, rec);
                    if (selection != null && current != null && selection.SelectedRecord == current)
                        selection.SelectedRecord = rec;
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
            finally
            {
                SketchDataObjekt.Dbrh.PopLoadType();
            }
        }
    }
}
