/*
 * Finishes an add flow for records that need no path. When the owner is an SCGebaeudeRecord, each
 * created record's "Gebäude" property takes the owner's "Bezeichnung" value, and then every
 * created record leaves InBearbeitung.
 */
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Interfaces;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using Xamarin.Forms;

//Add a record without getting a path as an argument
namespace SketchChim.Menus
{
    public class SCMAddRauchfangRecord : SCMAddRecord
	{

		public SCMAddRauchfangRecord(MENUACTIONID actionId, ISCActionMenu parent, string Name, SCFileInfo File, ISCDummyRecord rec) : base(actionId, parent, Name, File, rec)
		{
		}
        public override void DoOnFinish(SCMenuEventParams menuParams)
        {
			base.DoOnFinish(menuParams);
			if(Owner is SCGebaeudeRecord equalrec)
            {
				foreach (var rec in this.CreatedRecords)
				{
					// Both GetProperty results are used directly, so each created record needs a
					// "Gebäude" property and the owner needs a "Bezeichnung" property.
					rec.GetProperty("Gebäude").Value = equalrec.GetProperty("Bezeichnung").Value;
				}
			}
			foreach(var rec in this.CreatedRecords)
            {
				rec.InBearbeitung = false;
            }
			base.DoOnFinish(menuParams);
        }

    }
}
