/*
 * Cancel step for adding buildings that returns to the view's first menu.
 */
using SketchChim.Records;
using System;
using System.Threading.Tasks;
using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;

namespace SketchChim.Menus
{
    public class SCMGebaeudeCancel : SCMCancel
    {
        /// <summary>
        /// Same cast-based Parent as the back step; a non-null parent that is not an
        /// ISCMAddRecordPath throws on access.
        /// </summary>
        public ISCMAddRecordPath Parent { get { return (ISCMAddRecordPath)base.Parent; } }

        public SCMGebaeudeCancel(ISCActionMenu parent) : base(parent)
        {
        }

        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            // Navigation is set only if no earlier handler has claimed the event.
            if (!menuParams.Handled)
            {
                menuParams.goTo = MENUSWITCHER.FIRST_FROM_VIEW;
                menuParams.Handled = true;
            }

            return await base.DoOnSelect(iar, menuParams);
        }
    }

}
