namespace QuaneNo.Records
{
	using QuaneNo.Records;
    using LorleVel;
    using MeldaVex.DBConnection;
    using QuaneNo.Base;

    public class RecordArbeit : RecArbeit
	{
        public EKontoname RecKontoname { get; private set; }

        protected override void RegisterSubRecord(string name, IRecBase subRec)
        {
            base.RegisterSubRecord(name, subRec);
            if (subRec is EKontoname){
                RecKontoname = subRec as EKontoname;
            }
        }


        protected override void SetUstProz(float? value)
        {
            if (RecKontoname == null)
            {
                base.SetUstProz(value);
            }else
                RecKontoname.Ust_proz = value;
        }
        protected override float? GetUstProz()
        {
            var t = RecKontoname?.Ust_proz;
            if (t == null)
                return base.GetUstProz();
            return t;
        }
    }
}
