namespace QuaneNo.Records.Anlage.CalcHandler
{
    /// <summary>
    /// Calculations on one emission measurement; FactoryLand hands it out for every state.
    /// </summary>
    public class EmissionCalcHandler
    {
        public EmissionCalcHandler(IMessung messung)
        {
            Messung = messung;
        }

        protected IMessung Messung { get; }
    }
}
