/*
 * Chooses the emission handler classes: the calculation handler is always the same type, while the
 * limit handler is picked by dbInfo.Land.
 */
using MeldaVex.DBConnection;
using QuaneNo.Records.Anlage.CalcHandler;

namespace QuaneNo.Records.Anlage.CalcHandler
{
    public static class FactoryLand
    {
        public static EmissionCalcHandler GetEmissionCalcHandler(IMessung eRec, DbInfo dbInfo)
        {
            return new EmissionCalcHandler(eRec);
        }
        public static EmissionGrenzHandler GetEmissionGrenzHandler(IKessel eRec, DbInfo dbInfo)
        {
            // Each Land code maps to its own subclass; for example, Land 7 gives the Steiermark
            // limits, and codes 3 and 10 share the Salzburg handler.
            switch (dbInfo.Land)
            {
                case 1: //NÖ
                    return new EmissionGrenzHandlerNoe(eRec);
                case 7: //Stk
                    return new EmissionGrenzHandlerStmk(eRec);
                case 2: //OÖ
                    return new EmissionGrenzHandlerOoe(eRec);
                case 6: //Burgenland
                    return new EmissionGrenzHandlerBgld(eRec);
                case 3: //Salzburg
                    return new EmissionGrenzHandlerSbg(eRec);
                case 10: //TG
                    return new EmissionGrenzHandlerSbg(eRec);
                // Any other code uses the base limits.
                default:
                    return new EmissionGrenzHandler(eRec);
            }
        }
    }
}
