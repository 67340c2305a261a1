/*
 * Delete step for buildings that refuses to remove the last building on the floor plan.
 */
using MDPlattformAdapter;
using System;
using System.Linq;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewModel;
using Xamarin.Forms;

namespace SketchChim.Menus
{
    public class SCMGebaeudeDelete : SCMDeleteRecord
    {
       
        public override void DoOnFinish(SCMenuEventParams menuParams)
        {
            // With exactly one building left, an alert with the DELETING_GEBAUEDE_IMPOSSIBLE id is
            // shown, passing this menu and the owner, and base.DoOnFinish is skipped. With two or
            // more buildings, or none, deletion goes ahead through the base class.
            if (SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>().Count() == 1)
            {
                var bezeichnung = Owner?.GetProperty("Bezeichnung")?.Value;
                DependencyService.Get<IViewDependency>().Alert("Löschen nicht möglich", 
                                                                $"Es muss sich immer mindestens ein Gebäude am Grundriss befinden. Wenn Sie dieses Gebäude löschen wollen, erstellen Sie vorher ein anderes.", 
                                                               false, ALERTID.DELETING_GEBAUEDE_IMPOSSIBLE, this, Owner);
            }
            else
            {
                base.DoOnFinish(menuParams);
            }


        }

        public SCMGebaeudeDelete(ISCActionMenu parent) : base(parent)
        { }

    }
}
