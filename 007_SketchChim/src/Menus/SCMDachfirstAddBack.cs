/*
 * Back step for adding ridges, enabled while the parent menu still has clicked path points or has
 * already created records.
 */
using System;
using System.Linq;
using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;

namespace SketchChim.Menus
{
    public class SCMDachfirstAddBack : SCMAddBack
    {
        public override bool IsExecutable()
        {
            ISCPathTraceable markers;
            IsEnabled = (Parent.Markers != null && Parent.Markers.GetPath(out markers).Count() > 0) || ( Parent.CreatedRecords != null && Parent.CreatedRecords.Count() > 0);
            return (bool)IsEnabled;
        }

        public SCMDachfirstAddBack(ISCActionMenu parent) : base(parent) { }
    }
}
