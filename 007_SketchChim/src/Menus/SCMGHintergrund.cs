/*
 * Background menu level whose submenus offer adding a building, attaching a photo, adding a note
 * and adding a drawing.
 */
using System.Collections.Generic;
using MDPlattformAdapter;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Records;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;

namespace SketchChim.Menus
{
	public class SCMGHintergrund : SCMAction
	{
		protected List<ISCVisibleMenu> templates;

		[JsonIgnore]
		public override List<ISCVisibleMenu> InnerMenus
		{
			get
			{
				if (templates == null)
				{
					// The list is built once on first access and cached in templates, and
					// JsonIgnore keeps it out of serialized menu data. Each entry gets this menu
					// as its parent, and the building and photo entries carry dummy records of
					// their kind.
					SCMGGebauedeAdd an = new SCMGGebauedeAdd(this, "Gebäude hinzufügen", new SCFileInfo(FILETYPE.FROMRESOURCES, "Plus.png"), new SCDummyGebaeudeRecord());
					SCMAddRecord aPh = new SCMAddRecord(MENUACTIONID.ADD_FOTO, this, "Foto anhängen", new SCFileInfo(FILETYPE.FROMRESOURCES, "Foto.png"), new SCDummyFotoRecord());
					SCMAddRecord am = new SCMAddRecord(MENUACTIONID.ADD_NOTIZ, this, "Notiz", new SCFileInfo(FILETYPE.FROMRESOURCES, "Note.png"), new SCDummyNotizRecord());
					SCMAddZeichnung azn = new SCMAddZeichnung(this);

					templates = new List<ISCVisibleMenu> { an, aPh, am, azn };

				}

				return templates;
			}
		}

		public SCMGHintergrund(ISCActionMenu parent, string Name, SCFileInfo File)
			: base(MENUACTIONID.ENTER, parent, Name, File) { }
	}
}
