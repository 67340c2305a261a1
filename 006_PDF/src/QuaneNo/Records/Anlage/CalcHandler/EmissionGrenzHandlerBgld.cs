namespace QuaneNo.Records.Anlage.CalcHandler
{
    /// <summary>
    /// Emission limits for the Burgenland: the general rules of EmissionGrenzHandler apply.
    /// </summary>
    public class EmissionGrenzHandlerBgld : EmissionGrenzHandler
    {
        public EmissionGrenzHandlerBgld(IKessel feuer) : base(feuer)
        {
        }
    }
}
