/*
 * Supplies this application's configuration and database module to the inherited platform adapter.
 * The configuration is an SCBeldadexConfiguration, and SCDbConnModul is built from the adapter's
 * Configuration property.
 */
using BraneRa;
using Microsoft.Win32;
using SketchChim.Wpf.FirebirdConnection;
using LorleVel;
using MeldaVex.PlattformExtensions;

namespace SketchChim.Wpf.PlattformAdapter
{
    /// <summary>
    /// Legt nach dem Start die Standard - konfiguration fest.
    /// </summary>

    public class SCPlattformAdapterBeldadex : MHPlattformAdapter.PlattformAdapterBeldadex
    {
        protected override IConfiguration CreateConfiguration()
        {
            return new SCBeldadexConfiguration();
        }
        protected override MeldaVex.DBConnection.IDbConnectionModul CreateDbConnectionModul()
        {
            return new SCDbConnModul(this.Configuration);
        }
    }
}
