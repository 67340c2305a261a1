/*
 * Connects to the database through the shared module, but takes its entity generator from the
 * Xamarin dependency service. That means an IXamarinUnitSdkHelper has to be registered before any
 * generator is created.
 */
using LorleVel;
using MeldaVex.DBConnection;
using SharedChim.SPShared.SPSingleton.Interfaces;
using Xamarin.Forms;

namespace SketchChim.Wpf.FirebirdConnection
{
    public class SCDbConnModul : DbConnModul
    {
        public SCDbConnModul(IDbConfiguration configuration) :
           base(configuration) { }
        protected override IEntityGenerator CreateEntityGenerator(IDataConnection configuration)
        {
            return Xamarin.Forms.DependencyService.Get<IXamarinUnitSdkHelper>().
                GetEntityGenerator(configuration);
        }
    }
}
