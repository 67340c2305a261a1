/*
 * Record type whose view properties, meaningful name and menu id come from SCDummyParteiRecord. It
 * adds no state or behaviour beyond its fixed REC_PARTEI and DUMMY_PARTEI type identifiers.
 */
using BraneRa;
using Newtonsoft.Json;
using Xamarin.Forms;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.SCDrawables.Paths;

namespace SketchChim.Records
{
    public class SCParteiRecord : SCBaseDBRecord
    {
        /// <summary>
        /// An id marks the record as existing; null marks it new and leaves the id to be allocated
        /// on first read.
        /// </summary>
        public SCParteiRecord(int? id) : base(SCDummyParteiRecord.VIEWPROPERTIES, StaticPropInfo.REC_PARTEI, id) { }

        [JsonConstructor]
        public SCParteiRecord() : base() { }

        public override void InitRecord()
        {
            base.InitRecord();
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_PARTEI;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_PARTEI;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyParteiRecord.MEANINGFULNAME;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyParteiRecord.MENUID;
        }
    }
}
