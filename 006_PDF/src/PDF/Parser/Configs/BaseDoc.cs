/*
 * Provides an abstract document base on top of the config-file holder. Its property list is built
 * lazily, from the subclass's GetProperties plus any user overrides read from UserConfig for this
 * file. Callers can look up, split, change or delete properties, and can rename or remove template
 * fields. PresetTypes and RefreshConfig sync the template into the main config. PresetTypes copies
 * field types into undefined template fields. RefreshConfig replaces MainConfig.TemplatePages with
 * a single merged page built from the existing template fields and the fields of every tab.
 */
using PDF.Parser.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using BraneRa;
using LorleVel;

namespace PDF.Parser.Configs
{
    public abstract class BaseDoc : ConfigFilesHolder
    {
        /// <summary>
        /// Cache for Properties; stays null until the first read, and assigning null makes the next
        /// read rebuild it.
        /// </summary>
        private PropertyList properties;

        protected abstract PropertyList GetProperties();

        protected abstract void SaveProperties();
        protected BaseDoc(System.IO.FileInfo fileInfo, string configDir) : base(fileInfo, configDir)
        {
        }

        /// <summary>
        /// Each access calls GetTemplate again, so repeated uses of Template within one method may
        /// get different objects.
        /// </summary>
        public virtual IParserFieldCollection Template => GetTemplate();

        public PropertyList Properties
        {
            // The list is loaded only once; later reads return the cached list until it is
            // replaced through the setter.
            get => properties ?? (properties = LoadUserProperties());
            set => properties = value;
        }

        private PropertyList LoadUserProperties()
        {
            var ret = GetProperties();
            if (UserConfig != null)
            {
                // Matching uses only the file name, not its folder, compared case-insensitively
                // under the current culture; only the first matching user entry is applied.
                var userProp =
                    UserConfig.UserProperties.FirstOrDefault(p =>
                        p.FormularName.Equals(FileInfo.Name, StringComparison.CurrentCultureIgnoreCase));
                // User entries are added after the subclass's own properties, into the same list
                // that GetProperties returned.
                if (userProp != null)
                    foreach (var propertyItem in userProp.Properties.Items)
                        ret.Add(propertyItem.Key, propertyItem.Value);
            }

            return ret;
        }

        protected abstract IParserFieldCollection GetTemplate();
        /// <summary>
        /// Returns null by default, which makes RefreshConfig do nothing unless a subclass
        /// overrides this.
        /// </summary>
        public virtual List<IParserPage> Tabs => null;

        public PropertyItem GetProperty(string key)
        {
            // Keys are upper-cased on both sides, so the lookup ignores case; returns null when no
            // key matches.
            return Properties.Items.FirstOrDefault(x => x.Key.ToUpper().Equals(key.ToUpper()));
        }

        public override List<string> GetSplittedStringProperty(string propertyname)
        {
            if (Properties == null)
                return null;
            var p = Properties.Items.FirstOrDefault(x => x.Key.ToUpper().Equals(propertyname.ToUpper()));
            if (p == null) return null;
            // Empty pieces are dropped but spaces are kept, e.g. "a.xml;;b.xml" gives
            // ["a.xml","b.xml"], while "a.xml; b.xml" gives "a.xml" and " b.xml".
            var ret = p.Value.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries).ToList();
            return ret;
        }
        public void ChangeProperty(string propertyName, string propValue)
        {
            // Unlike GetProperty, this lookup is ordinal and case-sensitive, so "Key" and "KEY"
            // count as different properties here.
            var propertyObject = Properties.Items.FirstOrDefault(x => string.Equals(x.Key, propertyName, StringComparison.Ordinal));
            // A null value deletes an existing property; a null value for an unknown key falls
            // through and adds an item with a null Value.
            if (propertyObject != null && propValue == null)
            {
                Properties.Items.Remove(propertyObject);
                return;
            }
            if (propertyObject != null)
                propertyObject.Value = propValue;
            else
            {
                propertyObject = new PropertyItem
                {
                    Key = propertyName,
                    Value = propValue
                };
                Properties.Items.Add(propertyObject);
            }
        }

        public List<string> GetFieldNames()
        {
            return Template.GetAllFields().Select(p => p.FieldName).ToList();
        }

        public void ChangeOrDeleteTemplateField(string oldname, string newname)
        {
            try
            {
                // The matches are copied into a list first, so removing fields inside the loop
                // does not change the sequence being enumerated.
                var delList = Template.GetAllFields().Where(p => p.Name.Equals(oldname, StringComparison.CurrentCultureIgnoreCase)).ToList();
                foreach (var p in delList)
                {
                    // A null or empty new name deletes every field whose Name matches oldname;
                    // otherwise each match is renamed.
                    if (string.IsNullOrEmpty(newname))
                        Template.GetAllFields().Remove(p);
                    else
                        p.Name = newname;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller gets no signal that the rename or
                // delete failed.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Fehler);
            }
        }

        public void PresetTypes()
        {
            if (Template == null) return;
            var fields = Template.GetAllFields();
            foreach (var p in fields)
            {
                // Only the main config (position 0) is consulted, and only types that are still
                // Undefined are filled in.
                var tpf = GetTemplateField(p.Name);
                // The template field is found by the template field's Name through the holder's
                // lookup, which goes through ConfigHandler's name handling.
                if (tpf != null && tpf.Fieldtype == FieldType.Undefined)
                    tpf.Fieldtype = p.FieldType;
            }
        }

        /// <summary>
        /// build template information without page-dependent information
        /// </summary>
        public virtual void RefreshConfig()
        {
            // Without tabs, the main config's template pages are left untouched.
            if (Tabs == null)
                return;

            var newPages = new BindingList<TemplatePage>();
            var newPage = new TemplatePage(0, "Standard Page");
            // With no existing template pages, the merged page is built from the tabs' fields
            // alone.
            if (MainConfig?.TemplatePages == null || MainConfig.TemplatePages.Count == 0)
            {
                for (var pagenumber = 0; pagenumber < Tabs.Count; pagenumber++)

                {
                    // Nested pages are skipped, as are fields whose trimmed name starts with
                    // "RBT_" in any case.
                    foreach (var f in from x in Tabs[pagenumber].GetAllFields()
                        where !(x is IParserPage) && !x.FieldName.ToUpper().Trim().StartsWith("RBT_")
                        select x)
                    {
                        var tf = new TemplateField(f.FieldName, f.FieldType);
                        // Names are compared trimmed and upper-cased, so "Name " and "NAME"
                        // collapse into one field, and the first one seen is kept.
                        if (newPage.TemplateFields.FirstOrDefault(
                            x => x.TemplateName.ToUpper().Trim().Equals(tf.TemplateName.ToUpper().Trim())) == null)
                            newPage.TemplateFields.Add(tf);
                    }
                }
            }
            else
            {
                if (MainConfig?.TemplatePages != null && MainConfig.TemplatePages.Count > 0)
                    foreach (var pages in MainConfig.TemplatePages)
                    {
                        // Existing template fields are added first and kept as the same objects,
                        // so their settings win over the bare fields made from tabs below.
                        foreach (var item in pages.TemplateFields.Where(x =>!x.TemplateName.ToUpper().Trim().StartsWith("RBT_")))
                        {
                            if (newPage.TemplateFields.FirstOrDefault(
                                x => x.TemplateName.ToUpper().Trim().Equals(item.TemplateName.ToUpper().Trim())) == null)
                                newPage.TemplateFields.Add(item);
                        }
                    }

                // Tab fields are then appended only where no existing field already has the same
                // name.
                foreach (var page in Tabs)
                foreach (var f in from x in page.GetAllFields()
                    where !(x is IParserPage) && !x.FieldName.ToUpper().Trim().StartsWith("RBT_")
                    select x)
                {
                    var tf = new TemplateField(f.FieldName, f.FieldType);
                    if (newPage.TemplateFields.FirstOrDefault(
                        x => x.TemplateName.ToUpper().Trim().Equals(tf.TemplateName.ToUpper().Trim())) == null)
                        newPage.TemplateFields.Add(tf);
                }
            }

            // The single page replaces all previous template pages; if there is no main config,
            // the built page is discarded.
            newPages.Add(newPage);
            if (MainConfig != null)
                MainConfig.TemplatePages = newPages;
        }
    }
}
