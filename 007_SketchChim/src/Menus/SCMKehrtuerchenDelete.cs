/*
 * Delete menu for an SCKehrtuerchen drawable. Init finds the SCRauchfangRecord that owns the
 * drawable and sends a prompt naming its Bezeichnung to the UI dispatcher. DoOnFinish then sets
 * that record's "Kehrtürchen vorhanden" property to false. Init must run first, because DoOnFinish
 * does nothing while scrr is null.
 */
using Microsoft.CSharp.RuntimeBinder;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Records;
using SketchChim.SCViewModel;
using System;
using SketchChim.PlatformAdapter;
using Xamarin.Forms;

namespace SketchChim.Menus
{
    public class SCMKehrtuerchenDelete : SCMDeleteRecord
    {
        /// <summary>
        /// Set by Init. While it is null, DoOnFinish returns without changing anything.
        /// </summary>
        SCRauchfangRecord scrr;
        public override void DoOnFinish(SCMenuEventParams menuParams)
        {
            try
            {
                if (scrr == null)
                    return;
                scrr.GetProperty("Kehrtürchen vorhanden").Value = false;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }
        public override void Init(ISCDrawRecord owner)
        {
            try
            {
                // If owner is not an SCKehrtuerchen, this cast throws. The catch below logs the
                // error, and both base.Init and the assignment of scrr are skipped.
                SCKehrtuerchen tmp = (SCKehrtuerchen)owner;
                base.Init(owner);
                scrr = (SCRauchfangRecord)tmp.GetDBOwner();
                if (scrr == null)
                    return;
                var ctrls = Xamarin.Forms.DependencyService.Get<IViewDependency>();
                // The prompt text is set through the dispatcher. If no IViewDependency is
                // registered, ctrls is null and no prompt is set.
                ctrls?.Dispatch(() =>
                {
                    try
                    {
                        ChangeInfo($"Wollen Sie, dass der Rauchfang  '{(string)scrr.GetProperty("Bezeichnung").Value}'  kein Kehrtürchen mehr besitzt?");
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }
        public SCMKehrtuerchenDelete(ISCActionMenu parent) : base(parent)
        {
        }
    }
}
