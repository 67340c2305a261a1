/*
 * Backs the overview view's property panel with a record holding a search selection. Choosing a
 * search clears all markers, copies the picked text into the search-name property and has the
 * attached view load it. Editing the search name mirrors back into the picker's text. Errors are
 * logged, not rethrown.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using BraneRa;
using static BraneRa.MhLogEntry;
using SketchChim.SCProperties;

namespace SketchChim.Records
{
    public class SCOVViewRecord : SCBaseDrawRecord
    {
        /// <summary>
        /// Set through SetView; while null, a search selection only clears markers and loads
        /// nothing.
        /// </summary>
        SCVBaseView scbv;
        void SearchSelection(SCPicker changedProperty)
        {
            // Markers are cleared in both the overview view data and the record holder before a
            // new search loads, so old markers do not remain.
            try
            {
                ((SCViewData.SCOverViewData)SCViewModel.SketchDataObjekt.Dbrh.Views
                                        .FirstOrDefault(x => x.ViewType == SCViewData.ViewType.Überblick)).RemoveAllMarkers();

                ((SCEngine.RecordHolderOverview)SCViewModel.SketchDataObjekt.Dbrh.RecordHolder).RemoveMarkers();

                if ((string)changedProperty.Value != "" && scbv != null)
                {
                    Properties.FirstOrDefault(x => x.Name.ToString() == "Suchname").Value = changedProperty.Text;
                    scbv.LoadProperties(changedProperty.Text);
                }
                // Runs even for an empty selection, so the panel is redrawn after the markers are
                // cleared.
                SCViewModel.SketchDataObjekt.Dbrh.scpc.RefreshView(PropViewId.PROPERTIES_VIEW);
            }catch(Exception ex)
            {
                // A failure here, such as no overview view in the list, is logged and the
                // selection is abandoned.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MessageStatus.ERROR, null);
            }
        }
        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try{
                if (propname == "Value")
                {
                    // Button value changes are ignored; only the two named properties react.
                    if (!(prop is SCButton))
                    {
                        if (prop.Name.ToString() == "Suche auswählen")
                        {
                            SearchSelection((SCPicker)prop);
                        }
                        if (prop.Name.ToString() == "Suchname")
                        {
                            var scp = (Properties?.FirstOrDefault(x => x.Name.ToString() == "Suche auswählen")) as SCPicker;
                            if(scp != null)
                            {
                                scp.Text = (string)prop.Value;
                            }
                        }
                    }
                }
            }catch(Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MessageStatus.ERROR, null);
            }
            // The base handler still runs after the custom handling, even when that handling
            // threw.
            base.OnPropertyChanged(prop, propname);
        }

        /// <summary>
        /// Uses the view property set defined on the dummy overview record.
        /// </summary>
        public SCOVViewRecord() : base(SCDummyOVViewRecord.VIEWPROPERTIES, null, null)
        {
        }

        public void SetView(SCVBaseView view)
        {
            scbv = view;
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.SCV_OVERVIEW;
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_OVERVIEW;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyOVViewRecord.MEANINGFULNAME;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyOVViewRecord.MENUID;
        }
    }
}
