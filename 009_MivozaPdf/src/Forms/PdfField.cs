/*
 * Serves as the base form field, whose properties all read or write a COS field dictionary: flags
 * go through the /Ff integer and the name comes from /T entries. Assigning FieldDictionary
 * rebuilds the dotted full name from the /Parent chain and reloads the JavaScript actions from
 * /AA. The action properties then write back into /AA. Subclasses set Type before calling
 * LoadWidgets, since CreateWidget picks the widget class from it, and they override the value
 * hooks and CreateAppearance. Renaming re-registers the field with its form, and FDF, XFDF and XML
 * imports go through the flag properties and the Value setter.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Represents PDF form field.
	/// </summary>
    public class PdfField
    {
		#region instance variables region

        /// <summary>
        /// The dictionary every property reads and writes. When field and widget are merged, it
        /// also holds the widget entries.
        /// </summary>
        private PdfCosDictionary fieldDictionary;
        /// <summary>
        /// Set from FormFieldHelper.SplitDottedName each time /T is written.
        /// </summary>
        private PdfCosDictionary parentFieldDictionary;
        protected bool updateInProgress;
        private PdfForm form;
        private PdfFieldWidgetCollection widgets;
        private PdfFieldType fieldType;

        protected string name;
		protected object value;
		protected object defaultValue;
		/// <summary>
		/// Wrappers of the /AA entries K, F, V and C. LoadScriptActions fills them, and the action
		/// property setters keep them in step with /AA.
		/// </summary>
		private PdfJavaScriptAction keyPressAction;
        private PdfJavaScriptAction formatAction;
        private PdfJavaScriptAction validateAction;
        private PdfJavaScriptAction calculateAction;

		#endregion

		internal PdfField(string name)
		{
			this.name = name;
			widgets = new PdfFieldWidgetCollection(this);
			// Starts as Unknown. Subclass constructors set Type before loading widgets so that
			// CreateWidget builds the right widget class.
			fieldType = PdfFieldType.Unknown;

			// Starts empty. Subclasses either fill entries on it or replace it through
			// FieldDictionary.
			fieldDictionary = new PdfCosDictionaryContainer();
		}

		internal PdfCosDictionary FieldDictionary
		{
			get
			{
				return fieldDictionary;
			}
			set
			{
				fieldDictionary = value;

				// Walks up /Parent, prefixing each /T with a dot. A kid with /T city under a
				// parent with /T address, whose own parent has no /T, gives address.city. An empty
				// /T is allowed on the starting dictionary, so a kid without /T takes its parent's
				// name. Beyond the start, an empty /T ends the walk.
				string fn = "";
				PdfCosDictionary dc = fieldDictionary;
				bool firstPass = true;
				while (true)
				{
					string fpn = dc.CleanPath("/T", "");
					if (fpn == "" && !firstPass)
					{
						break;
					}
					if (fn != "")
					{
						fn = fpn + "." + fn;
					}
					else
					{
						fn = fpn;
					}
					PdfCosDictionary pc = (dc[PdfNames.Parent]) as PdfCosDictionary;
					firstPass = false;
					if (pc == null)
					{
						break;
					}
					dc = pc;
				}
				name = fn;

				// Runs after the new dictionary is in place. Entries missing from /AA leave any
				// previously loaded action fields untouched.
				LoadScriptActions();
			}
		}

		internal PdfCosDictionary ParentFieldDictionary
		{
			get
			{
				return parentFieldDictionary;
			}
			set
			{
				parentFieldDictionary = value;
			}
		}

		internal List<PdfCosDictionary> DictionaryHierarchy
		{
			get
			{
				// Builds the list top-down, inserting each ancestor at the front. The walk stops
				// at the top or at an ancestor holding a /Fields array, and that ancestor is left
				// out. A field under parent P, whose own parent has /Fields, gives [P, field].
				List<PdfCosDictionary> fdl = new List<PdfCosDictionary>();
				fdl.Add(fieldDictionary);

				PdfCosDictionary pc = fieldDictionary;

				while (true)
				{
					PdfCosDictionary npc = (pc[PdfNames.Parent]) as PdfCosDictionary;
					if (npc == null)
					{
						break;
					}
					pc = npc;

					if ((pc[PdfNames.Fields]) is PdfCosArray)
					{
						break;
					}

					fdl.Insert(0, pc);

				}

				return fdl;
			}
		}

		internal int FieldFlags
		{
			get
			{
				// Uses 0 as the default, so a dictionary without /Ff reads as no flags set.
				return fieldDictionary.EditMenu("/Ff", 0);
			}
			set
			{
				// Replaces the whole word. Each flag property reads it, changes one bit and writes
				// it back.
				fieldDictionary[PdfNames.Ff] = new PdfCosNumber(value);
			}
		}

		internal bool UpdateInProgress
		{
			get
			{
				return updateInProgress;
			}
			set
			{
				updateInProgress = value;
			}
		}

		/// <summary>
		/// Gets reference to form to which field belongs.
		/// </summary>
		public PdfForm Form
		{
			get
			{
				return form;
			}
			internal set
			{
				form = value;
			}
		}

		/// <summary>
		/// Gets field widgets.
		/// </summary>
		public PdfFieldWidgetCollection Widgets
		{
			get
			{
				return widgets;
			}
		}

		/// <summary>
		/// Gets the type of the field.
		/// </summary>
		public PdfFieldType Type
		{
			get
			{
				return fieldType;
			}
			internal set
			{
				fieldType = value;
			}
		}

		/// <summary>
		/// Gets or sets a fully qualified name of the field. 
		/// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
				// Validation comes first, so a bad name throws before the form or the dictionary
				// is changed.
				ValidateName(value);

                if (Form != null)
                {
					// If a field is already registered under the new name, this field is also
					// removed from the form's field list and from each page's list before the
					// form-level removal.
					if (Form.Fields[value] != null)
					{
						Form.Fields.RemoveField(this);

						for (int i = 0; i < Form.Document.Pages.Count; i++)
						{
							Form.Document.Pages[i].Fields.RemoveField(this);
						}
					}
					
                    Form.RemoveField(this);
                }

				// /T receives the whole new value and the parent dictionary is recomputed. The
				// field is then registered under the new name, and name is updated last.
				FieldDictionary[PdfNames.T] = new PdfCosString(value);
				parentFieldDictionary = FormFieldHelper.SplitDottedName(fieldDictionary);

                if (Form != null)
                {
					Form.RegistryField(this, value);
				}

				name = value;
			}
		}

        /// <summary>
        /// Gets or sets field value.
        /// </summary>
        public object Value
        {
            get
            {
				// Value and DefaultValue go through virtual hooks so that subclasses decide how
				// values are stored.
				return GetFieldValue();
            }
            set
            {
				SetFieldValue(value);
			}
		}

        /// <summary>
        /// Gets or sets field default value.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return GetFieldDefaultValue();
            }
            set
            {
                SetFieldDefaultValue(value);
            }
        }

        /// <summary>
        /// Gets or sets alternate name (Tooltip) for the field. Can be null or string.Empty.
        /// </summary>
        public virtual string AlternateName
        {
            get
            {
                return fieldDictionary.CleanPath("/TU", null) as string;
            }
            set
            {
                // Writes only when the value differs. A null value writes null to /TU rather than
                // an empty string.
                if (value != AlternateName)
                {
                    if (value != null)
                    {
                        fieldDictionary[PdfNames.TU] = new PdfCosString(value);
                    }
                    else
                    {
                        fieldDictionary[PdfNames.TU] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets name to use when exporting form data as FDF.
        /// </summary>
        public string MappingName
        {
            get
            {
                return fieldDictionary.CleanPath("/TM", null) as string;
            }
            set
            {
                if (value != MappingName)
                {
                    if (value != null)
                    {
                        fieldDictionary[PdfNames.TM] = new PdfCosString(value);
                    }
                    else
                    {
                        fieldDictionary[PdfNames.TM] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value whether the field is read-only. Default value is <c>false</c>.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                // Bits 1, 2 and 4 of /Ff back ReadOnly, Required and Export. Export is the inverse
                // of its bit.
                return (FieldFlags & 1) == 1;
            }
            set
            {
                int flags = FieldFlags;

                if (value)
                {
                    flags = flags | 1;
                }
                else
                {
                    flags = flags & ~1;
                }

                FieldFlags = (flags);
            }
        }

		/// <summary>
		/// Gets or sets a value whether the field is required. Default value is <c>false</c>.
		/// </summary>
        public bool Required
        {
            get
            {
                return (FieldFlags & 2) == 2;
            }
            set
            {
                int flags = FieldFlags;

                if (value)
                {
                    flags = flags | 2;
                }
                else
                {
                    flags = flags & ~2;
                }

                FieldFlags = (flags);
            }
        }

        /// <summary>
        /// Gets or sets a value whether the field will be exportered when form is submitted. Default value is <c>true</c>.
        /// </summary>
        public bool Export
        {
            get
            {
                return (FieldFlags & 4) != 4;
            }
            set
            {
                int flags = FieldFlags;

                if (value)
                {
                    flags = flags & ~4;
                }
                else
                {
                    flags = flags | 4;
                }

                FieldFlags = (flags);
            }
        }

        /// <summary>
        /// Action to perform when keystroke is detected in the field.    
        /// </summary>
        public PdfJavaScriptAction KeyPressAction
        {
            get
			{
				return keyPressAction;
			}
            set
            {
                keyPressAction = value;
                // Each action setter mirrors the action into /AA under its key, here K. Assigning
                // null takes the entry out.
                SetAdditionalAction("/K", keyPressAction);
            }
        }

        /// <summary>
        /// Action to perform when the field is formatted.
        /// </summary>
        public PdfJavaScriptAction FormatAction
        {
            get
			{
				return formatAction;
			}
            set
            {
                formatAction = value;
                SetAdditionalAction("/F", formatAction);
            }
        }

        /// <summary>
        /// Action to perform when field new value is submitted.
        /// </summary>
        public PdfJavaScriptAction ValidateAction
        {
            get
			{
				return validateAction;
			}
            set
            {
                validateAction = value;
                SetAdditionalAction("/V", validateAction);
            }
        }

        /// <summary>
        /// Action to perform when field value is recalculated.
        /// </summary>
        public PdfJavaScriptAction CalculateAction
        {
            get
			{
				return calculateAction;
			}
            set
            {
                calculateAction = value;
                SetAdditionalAction("/C", calculateAction);
            }
        }

		/// <summary>
		/// Gets the value of the field.
		/// </summary>
		protected virtual object GetFieldValue()
		{
			// Returns the /V entry, or an empty string when it is absent.
			return fieldDictionary.CleanPath("/V", "");
		}

		protected virtual void SetFieldValue(object value)
		{
			// Both operands are typed object, so != compares references, and an equal string held
			// in another instance is still written. Null is stored as an empty string.
			if (value != Value)
			{
				string val = value != null ? value.ToString() : "";
				fieldDictionary[PdfNames.V] = new PdfCosString(val);
			}
		}

		protected virtual object GetFieldDefaultValue()
		{
			return fieldDictionary.CleanPath("/DV", "");
		}

		protected virtual void SetFieldDefaultValue(object value)
		{
			// Checks against the current default value, so a value equal to Value is still stored.
			if (value != DefaultValue)
			{
				string val = value != null ? value.ToString() : "";
				fieldDictionary[PdfNames.DV] = new PdfCosString(val);
			}
		}

		/// <summary>
		/// Creates field widgets visual representation (appearance stream).
		/// </summary>
		protected internal virtual void CreateAppearance()
		{
		}

		internal void SplitWidgetDictionary()
		{
			// Acts only on a merged field-and-widget dictionary. The widget's slot in its page's
			// annotation list is found while the widget still holds the merged dictionary. After
			// the split, the widget gets the returned dictionary and that slot in the page's
			// /Annots array is replaced with it. A null result changes nothing, and a widget on no
			// page updates only the widget.
			if (fieldDictionary.CleanPath("/Subtype", "") == "/Widget")
			{
				int index = -1;
				if (widgets[0].Page != null)
				{
					if (widgets[0].Page.Annotations != null)
					{
						index = widgets[0].Page.Annotations.IndexOf(widgets[0]);
					}
				}

				PdfCosDictionary nlist = FormFieldHelper.SplitWidget(fieldDictionary);
				if (nlist != null)
				{
					widgets[0].AnnotationDictionary = nlist;

					if (index != -1)
					{
						((widgets[0].Page.ContentStreamContainer[PdfNames.Annots])as PdfCosArray)[index] = nlist;
					}
				}
			}
		}

        internal void ValidateName(string name)
        {
            // Null and empty names both raise ArgumentNullException. After that, each
            // dot-separated part must contain non-blank text: a.b passes, while a..b, .a and a. .b
            // raise ArgumentException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", "Name cannot be null or empty.");
            }

            string[] fna = name.Split('.');

            foreach (string fpn in fna)
            {
                if (fpn.Trim() == "")
                {
                    throw new ArgumentException("Invalid field name \"" + name + "\". Empty string is not allowed between dots (.)", "name");
                }
            }
        }

        internal void LoadWidgets()
        {
            // A merged dictionary becomes one widget wrapping the field dictionary itself.
            // Otherwise each /Kids entry becomes a widget. Widgets are appended, and the
            // collection is not cleared first.
            if (fieldDictionary.CleanPath("/Subtype", "") == "/Widget")
            {
                PdfFieldWidget widget = CreateWidget(fieldDictionary);
                widgets.Add(widget);
            }
            else
            {
                PdfCosArray kids = (fieldDictionary[PdfNames.Kids]) as PdfCosArray;

                if (kids != null)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary widgetDictionary = (kids[i]) as PdfCosDictionary;
                        PdfFieldWidget widget = CreateWidget(widgetDictionary);

                        widgets.Add(widget);
                    }
                }
            }
        }

        private PdfFieldWidget CreateWidget(PdfCosDictionary dictionary)
        {
            PdfFieldWidget field = null;

            // fieldType must be set before this runs. A type without a case here yields null.
            switch (fieldType)
            {
                case PdfFieldType.TextBox:
                    field = new PdfTextBoxWidget(dictionary);
                    break;
                case PdfFieldType.PushButton:
                    field = new PdfPushButtonWidget(dictionary);
                    break;
                case PdfFieldType.CheckBox:
                    field = new PdfCheckBoxWidget(dictionary);
                    break;
                case PdfFieldType.RadioButton:
                    field = new PdfRadioButtonWidget(dictionary);
                    break;
                case PdfFieldType.ComboBox:
                    field = new PdfComboBoxWidget(dictionary);
                    break;
                case PdfFieldType.ListBox:
                    field = new PdfListBoxWidget(dictionary);
                    break;
                case PdfFieldType.Signature:
                    field = new PdfSignatureWidget(dictionary);
                    break;
                case PdfFieldType.Unknown:
                    field = new PdfFieldWidget(dictionary);
                    break;
            }

            return field;
        }

        private void LoadScriptActions()
        {
            // Only entries that are dictionaries are wrapped. A present entry that is not a
            // dictionary is treated like a missing one.
            PdfCosDictionary aaDictionary = FieldDictionary[PdfNames.AA] as PdfCosDictionary;

            if (aaDictionary != null)
            {
                PdfCosDictionary calculateDictionary = aaDictionary[PdfNames.C] as PdfCosDictionary;
                if (calculateDictionary != null)
                {
                    calculateAction = new PdfJavaScriptAction(calculateDictionary);
                }

                PdfCosDictionary formatDictionary = aaDictionary[PdfNames.F] as PdfCosDictionary;
                if (formatDictionary != null)
                {
                    formatAction = new PdfJavaScriptAction(formatDictionary);
                }

                PdfCosDictionary valueDictionary = aaDictionary[PdfNames.V] as PdfCosDictionary;
                if (valueDictionary != null)
                {
                    validateAction = new PdfJavaScriptAction(valueDictionary);
                }

                PdfCosDictionary keyDictionary = aaDictionary[PdfNames.K] as PdfCosDictionary;
                if (keyDictionary != null)
                {
                    keyPressAction = new PdfJavaScriptAction(keyDictionary);
                }
            }
        }

        private void SetAdditionalAction(string name, PdfAction action)
        {
            // A non-null action creates /AA on demand and stores its COS dictionary under the key.
            // Null removes the key and drops /AA once it is empty, so no empty /AA is left behind.
            if (action != null)
            {
                PdfCosDictionary aaDictionary = FieldDictionary[PdfNames.AA] as PdfCosDictionary;

                if (aaDictionary == null)
                {
                    aaDictionary = new PdfCosDictionary();
                    FieldDictionary[PdfNames.AA] = aaDictionary;
                }

                aaDictionary[name] = action.CosAction;

                return;
            }

            PdfCosDictionary adic = FieldDictionary[PdfNames.AA] as PdfCosDictionary;

            if (adic != null)
            {
                adic[name] = null;
                if (adic.Count == 0)
                {
                    FieldDictionary[PdfNames.AA] = null;
                }
            }
        }

		internal virtual void ImportFdfData(FdfFieldData lt)
		{
			// long.MaxValue marks an absent mask. A full mask sets each flag outright. Otherwise
			// SetFieldFlags can only turn flags on and ClearFieldFlags can only turn them off.
			// Export is inverted because bit 4 stores no-export, so a ClearFieldFlags of 4 makes
			// Export true.
			if (lt.FieldFlags != long.MaxValue)
			{
				ReadOnly = ((lt.FieldFlags & 1L) == 1L);
				Required = ((lt.FieldFlags & 2L) == 2L);
				Export = ((lt.FieldFlags & 4L) != 4L);
			}
			else
			{
				if (lt.SetFieldFlags != long.MaxValue)
				{
					ReadOnly = ReadOnly || ((lt.SetFieldFlags & 1L) == 1L);
					Required = Required || ((lt.SetFieldFlags & 2L) == 2L);
					Export = Export && ((lt.SetFieldFlags & 4L) != 4L);
				}

				if (lt.ClearFieldFlags != long.MaxValue)
				{
					ReadOnly = ReadOnly && !((lt.ClearFieldFlags & 1L) == 1L);
					Required = Required && !((lt.ClearFieldFlags & 2L) == 2L);
					Export = Export || !((lt.ClearFieldFlags & 4L) != 4L);
				}
			}
		}

		internal virtual void ImportDataPacket(XfdfField fieldName)
		{
			// Both imports assign through Value, so a subclass's SetFieldValue decides how the
			// text is stored.
			Value = fieldName.Value;
		} 

		internal virtual void ImportXmlValue(string fieldValue)
		{
			Value = fieldValue;
		}
	}
}
