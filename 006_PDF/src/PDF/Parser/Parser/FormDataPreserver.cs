using System;
using System.Collections.Generic;
using System.Linq;
using BraneRa;
using PDF.Parser.Interfaces;
using LorleVel;


namespace PDF.Parser.Parser
{
    /// <summary>
    /// Preserves field values when switching pages in multi-page forms.
    /// </summary>
    public class FormDataPreserver : IDataModul
    {
        private Dictionary<string, object> preservedValues;
        private IBefundParams preservedMasterRec;

        /// <summary>
        /// Preserves current form field values before page switching.
        /// </summary>
        /// <param name="masterRec">Current master record</param>
        /// <param name="Tabs">Current parser tabs/pages</param>
        public void PreserveData(IBefundParams masterRec, List<IParserContainerControl> Tabs)
        {
            // Every call discards the earlier values, even when Tabs is null. In that case nothing
            // is restored later.
            preservedValues = new Dictionary<string, object>();
            preservedMasterRec = masterRec;

            if (Tabs == null)
            {
                return;
            }

            // Preserve values from all controls across all tabs
            foreach (var t in Tabs)
            {
                foreach (var c in t.GetAllControls())
                {
                    try
                    {
                        // Runs before the list-box check, so list boxes have their events detached
                        // too.
                        c.DetachEvents();

                        // Skip list box controls
                        if (c is IParserListBoxControl)
                        {
                            continue;
                        }

                        // Store the raw value - control key is the field name
                        if (!preservedValues.ContainsKey(c.Name))
                        {
                            preservedValues.Add(c.Name, c.Value);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing control is logged and skipped, and the remaining controls are
                        // still read.
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Loads preserved value for a specific control if master record matches.
        /// </summary>
        /// <param name="masterRec">Current master record</param>
        /// <param name="control">Control to restore value for</param>
        public void LoadPreservedValue(IBefundParams masterRec, IParserControl control)
        {
            if (preservedValues == null)
            {
                return;
            }

            // Skip if no preserved master record exists
            if (preservedMasterRec == null)
            {
                return;
            }

            // Restore value only if master records match (same ID)
            if (masterRec != preservedMasterRec)
            {
                if (masterRec?.Id != preservedMasterRec.Id)
                {
                    return;
                }
            }

            // Check if we have a preserved value for this control
            if (preservedValues.TryGetValue(control.Name, out var preservedValue) && preservedValue != null)
            {
                // Restore the preserved value
                control.Value = preservedValue;
            }
        }
    }
}
