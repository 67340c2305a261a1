/*
 * Init finds the door's owning chimney and shows a prompt naming it; DoOnFinish later uses only
 * that stored chimney.
 */
using System;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCViewModel;
using Xamarin.Forms;

namespace SketchChim.Menus
{
    /// <summary>
    /// Delete entry for a chimney's cleaning door. When finished, it clears the "Putztürchen
    /// vorhanden" flag on the chimney that owns the door.
    /// </summary>
    public class SCMPutztuerchenDelete : SCMDeleteRecord
    {
        /// <summary>
        /// Set by Init; it stays null when the door has no database owner, in which case DoOnFinish
        /// changes nothing.
        /// </summary>
        private SCRauchfangRecord scrr = null;

        public override void DoOnFinish(SCMenuEventParams menuParams)
        {
            try
            {
                if (scrr != null)
                {
                    scrr.GetProperty("Putztürchen vorhanden").Value = false;
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }
        }

        public override void Init(ISCDrawRecord owner)
        {
            try
            {
                // The cast throws for an owner that is not a cleaning door; that is logged and
                // base.Init is not reached.
                SCPutztuerchen putztuerchen = (SCPutztuerchen)owner;
                base.Init(owner);
                // base.Init runs before the owner lookup, so the menu is initialised even when no
                // chimney is found.
                scrr = (SCRauchfangRecord)putztuerchen.GetDBOwner();
                if(scrr == null)
                {
                    return;
                }

                // With no IViewDependency registered, the prompt is skipped. The callback has its
                // own try/catch, so a failure inside it is logged wherever Dispatch runs it.
                DependencyService.Get<IViewDependency>()?.Dispatch(() =>
                {
                    try
                    {
                        ChangeInfo("Wollen Sie, dass der Rauchfang  '" + (string)scrr.GetProperty("Bezeichnung").Value + "'  kein Putztürchen mehr besitzt?");
                    }
                    catch (Exception e)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
                    }
                });
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }
        }

        public SCMPutztuerchenDelete(ISCActionMenu parent) : base(parent)
        { }

    }
}
