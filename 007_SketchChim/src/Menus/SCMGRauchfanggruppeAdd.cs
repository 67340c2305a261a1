using SketchChim.SCViewModel;
using SketchChim.FileSync;
using System;
using System.Collections.Generic;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using SketchChim.SCProperties;
using SketchChim.Records;
using BraneRa;

namespace SketchChim.Menus
{
    /// <summary>
    /// Special Menu for adding a Rauchfanggruppe to a building
    /// </summary>
    public class SCMGRauchfanggruppeAdd : SCMAddRecord
    {

        public SCMGRauchfanggruppeAdd(ISCActionMenu parent) : base(MENUACTIONID.ADD_RAUCHFANGGRUPPE, parent, "Rauchfanggruppe", new SCFileInfo(FILETYPE.FROMRESOURCES, "Fanggruppe.png"), new SCDummyRauchfangGruppeRecord(new List<SCProperty>()))
        {
        }

        /// <summary>
        /// Add Rauchfanggruppe and assign the building at the clicked point
        /// </summary>
        /// <param name="point"></param>
        /// <param name="paintedView"></param>
        /// <param name="vb"></param>
        public override ISCDrawRecord AddFromTemplate(SCPoint point, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
        {

            try
            {
                //die grundrissgeschosse haben eine gebaeude zugewiesen zum suchen. das muss auch bei den etagensachen geschehen.
                //sie kennen darüber ihren grundriss, die wiederum ihr gebaeude kennen
                ISCDrawRecord owner = base.AddFromTemplate(point, paintedView, vb, menuParams);

                // The record under the tap is taken as the building. If there is none, the next
                // line throws and the catch returns null.
                ISCDrawRecord gebaeude = vb.GetReference(point);

                // The link to the building is stored as a copy of its "Bezeichnung" value, not as
                // a reference to the record.
                owner.GetPicker("Gebäude").Value =  gebaeude.GetProperty("Bezeichnung").Value;

                return owner;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                // On failure the load type is popped and null is returned, so the caller gets no
                // record.
                SketchDataObjekt.Dbrh.PopLoadType();
                return null;
            }
        }
    }
}
