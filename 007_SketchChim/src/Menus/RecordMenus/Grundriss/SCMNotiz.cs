/*
 * Menu entry for notes that adds nothing to SCMABase; it only forwards parent, name, icon and the
 * action id, which defaults to ENTER.
 */
using SketchChim.FileSync;
using SketchChim.SCViewModel;
using SketchChim.SCDrawables;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using BraneRa;
using SketchChim.Interfaces.ISCRecords;

namespace SketchChim.Menus.RecordMenus.Grundriss
{
	public class SCMNotiz : SCMABase
	{
		public SCMNotiz(ISCActionMenu parent, string Name, SCFileInfo File, MENUACTIONID actionId = MENUACTIONID.ENTER) : base(parent, Name, File, actionId) { }
	}
}
