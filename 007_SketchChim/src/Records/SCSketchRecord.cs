/*
 * Record type identified as REC_SKETCH and DUMMY_SKETCH. It borrows its view properties,
 * meaningful name and menu id from SCDummyParteiRecord.
 */
using Newtonsoft.Json;
using SketchChim.SCProperties;

namespace SketchChim.Records
{
  public class SCSketchRecord : SCBaseDBRecord
  {


    /// <summary>
    /// A null id makes the record new; otherwise it is treated as existing.
    /// </summary>
    public SCSketchRecord(int? id) : base(SCDummyParteiRecord.VIEWPROPERTIES, StaticPropInfo.REC_SKETCH, id)
    {

    }

    [JsonConstructor]
    public SCSketchRecord() : base() { }

    public override void InitRecord()
    {
      base.InitRecord();

    }


    public override StaticPropInfo GetPropInfoType()
    {
      return StaticPropInfo.REC_SKETCH;
    }

    public override StaticPropInfo GetDummyPropInfoType()
    {
      return StaticPropInfo.DUMMY_SKETCH;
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
