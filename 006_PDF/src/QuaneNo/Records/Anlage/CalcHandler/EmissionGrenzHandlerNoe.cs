namespace QuaneNo.Records.Anlage.CalcHandler
{
    /// <summary>
    /// Emission limits for Niederösterreich: the general rules of EmissionGrenzHandler apply.
    /// </summary>
    public class EmissionGrenzHandlerNoe : EmissionGrenzHandler
    {
        public EmissionGrenzHandlerNoe(IKessel feuer) : base(feuer)
        {
        }
    }
}
