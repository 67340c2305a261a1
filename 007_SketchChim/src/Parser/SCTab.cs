/*
 * Wraps a list of records of its own, built once from the constructor's sequence, so RemoveField
 * changes only the tab and later changes to the caller's collection do not reach it. Every query
 * builds a fresh list from that one: either the records alone or, through GetAllControls, the
 * records flattened with their controls, which the field and template queries reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PDF.Parser.Interfaces;
using ScriptEngine;
using SketchChim.Records;

namespace SketchChim.Parser
{
    /// <summary>
    /// One tab of a sketch document for the parser: its controls are the database records of the
    /// sketch (or its deleted records), and each record's own controls are its properties. The
    /// tab has no value or form control of its own; those members throw NotSupportedException.
    /// </summary>
    public class SCTab : IParserContainerControl
    {
        private readonly List<ISCDBRecord> records;

        public SCTab(IEnumerable<ISCDBRecord> records)
        {
            // ToList throws ArgumentNullException on a null sequence; an empty one gives a tab
            // with no controls.
            this.records = records.ToList();
        }

        /// <summary>
        /// A new list is built on each call, so adding to it does not change the tab.
        /// </summary>
        public List<IParserControl> SubControls => records.Cast<IParserControl>().ToList();

        /// <summary>
        /// The records and, after each record, all of its own controls.
        /// </summary>
        public List<IParserControl> GetAllControls()
        {
            // Order: for records A and B, where A has controls a1 and a2, the list is A, a1, a2,
            // B, then B's controls.
            var all = new List<IParserControl>();
            foreach (var rec in records)
            {
                all.Add(rec);
                all.AddRange(rec.GetAllControls());
            }
            return all;
        }

        public List<IParserControl> GetAllTemplateFieldCompatibles() => GetAllControls();

        /// <summary>
        /// Each control in the flattened list must also be an IParserField, or Cast throws
        /// InvalidCastException while the list is built.
        /// </summary>
        public List<IParserField> GetAllFields() => GetAllControls().Cast<IParserField>().ToList();

        public List<IParserField> GetNextLevelFields() => records.Cast<IParserField>().ToList();

        public void RemoveField(string fieldname)
        {
            // Removes every record with that field name, not just the first, and nothing if none
            // matches; the records' own controls are not searched.
            records.RemoveAll(x => x.FieldName == fieldname);
        }

        public bool Invisible => false;

        public void RefreshMandatory(bool childIsMandatory)
        {
        }

        public string Name { get; set; }

        /// <summary>
        /// Follows Name, so renaming the tab changes its field name.
        /// </summary>
        public string FieldName => Name;

        public bool Mandatory { get; set; }

        public int RowConfig { get; set; }

        public FieldType FieldType => FieldType.Tab;

        public bool ReadOnly { get; set; }

        public int FieldWidth { get; set; }

        public bool Visible { get; set; } = true;

        public object FieldTag { get; set; }

        public string Description { get; set; }

        public bool Collapsed { get; set; }

        public Dictionary<INJECTIONTYPE, string> DocFunctions { get; set; }

        public TemplateField SavedTemplateField { get; set; }

        public bool Initialized => true;

        public IParserMandatoryCollection MandatoryListener => null;

        public bool RequiresValue => false;

        public object Control => throw new NotSupportedException();

        public object Value
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public object ValueAfterInit
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public string VisibleText => throw new NotSupportedException();

        public void DoOn(INJECTIONTYPE itype, ScriptExecuter se, IScriptData data, string function)
        {
            throw new NotSupportedException();
        }

        public void Init()
        {
        }

        public void DoAfterInit()
        {
        }

        public void HandleAction(IList<object> parameter)
        {
            throw new NotSupportedException();
        }

        public void DetachEvents()
        {
        }
    }
}
