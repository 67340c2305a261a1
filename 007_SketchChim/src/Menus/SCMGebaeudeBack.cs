/*
 * Back step for adding buildings, enabled while the parent's click-marker path still has points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;

namespace SketchChim.Menus
{ 
    public class SCMGebaeudeBack : SCMAddBack
    {
        /// <summary>
        /// Hides the inherited Parent behind a cast to ISCMAddRecordPath; a non-null parent of
        /// another type makes access throw InvalidCastException.
        /// </summary>
        public ISCMAddRecordPath Parent { get { return (ISCMAddRecordPath)base.Parent; } }

        public SCMGebaeudeBack(ISCActionMenu parent): base(parent)
        { }

        public override bool IsExecutable()
        {
            ISCPathTraceable markers;
            // Unlike the ridge back step, created records do not count here; only marker points
            // do.
            IsEnabled = Parent.Markers != null && Parent.Markers.GetPath(out markers).Count() > 0;
            return (bool)IsEnabled;
        }


        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            List<SCPoint> path = Parent.GetCreatedPath();
            if (Parent.PaintActive && path?.Count > 1)
            {
                var createdLastRec = (SCGebaeudeRecord)Parent?.GetLastCreatedRecord(); //Get the record before this removal

            }

            // The step back itself is left to the SCMAddBack implementation.
            return await base.DoOnSelect( iar, menuParams);
        }
    

    }


}
