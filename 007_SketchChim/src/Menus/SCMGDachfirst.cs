/*
 * On entering a ridge record, shows its floor plan path as click markers and flags the record as
 * being edited.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;

namespace SketchChim.Menus
{
    public class SCMGDachfirst : SCMABase
    {
        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            // Runs only on a fresh entry, meaning this menu was not the previous selection, and
            // only when there is an owner record.
            if (menuParams.PreviousSelected != this && Owner != null)
            {
                // Do this menu's functions:

                // Find canvas to draw markers on, create if necessary
                List<SCCClickmarker> marker = Owner.FindDrawables<SCCClickmarker>();
                // An existing click-marker container on the owner is reused; otherwise one is
                // created for the owner's current view type.
                if (marker != null && marker.Count > 0)
                {
                    Markers = Owner.FindDrawables<SCCClickmarker>()[0];
                }
                else
                {
                    Markers = Owner.AddClickMarkerContainer(Owner.CurrentViewProperty().VType);
                }
                SCCClickmarker scc = Markers;

                // Fill canvas with markers
                List<SCPoint> path = Owner.GetPath(ViewType.Grundriss, out ISCPathTraceable marker1);
                // If the owner has no floor plan path, no markers are added and InBearbeitung is
                // left as it was.
                if (path != null)
                {
                    foreach (SCPoint point in path)
                    {
                        // Each new circle is linked through the SCPath tracer to the index of its
                        // point in the path.
                        SCMarkerCircle circle = scc.AddMarker(point);
                                ((SCPath)marker1).SetPointFor(circle, path.IndexOf(point));
                    }
                    Owner.InBearbeitung = true;
                }
            }
            return await base.DoOnSelect(iar, menuParams);
        }

        public SCMGDachfirst(ISCActionMenu parent, string Name, FileSync.SCFileInfo File, MENUACTIONID actionId = MENUACTIONID.ENTER) : base(parent, Name, File, actionId)
        { }
    }
}
