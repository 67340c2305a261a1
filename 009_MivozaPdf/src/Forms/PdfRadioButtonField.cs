using System;
using System.Linq;

using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Radio-button group field. Checked state lives in the child PdfRadioButtonWidget instances,
	/// and each widget carries its own export value.
	/// </summary>
	public class PdfRadioButtonField : PdfField
	{
		/// <summary>
		/// Creates a new <see cref="PdfRadioButtonField"/> instance.
		/// </summary>
		/// <param name="name">The name of the field.</param>
		public PdfRadioButtonField(string name)
			: base(name)
		{
			ValidateName(name);
			this.Type = PdfFieldType.RadioButton;
			this.FieldDictionary[PdfNames.FT] = PdfNames.Btn;
			this.FieldDictionary[PdfNames.T] = new PdfCosString(name);
			this.FieldDictionary[PdfNames.V] = PdfNames.Off;
			this.FieldDictionary[PdfNames.Kids] = new PdfCosArray();
			// Flag bit 16 (value 32768) marks the button field as a radio group rather than a
			// checkbox. The value starts as /Off, meaning nothing is selected.
			this.FieldDictionary[PdfNames.Ff] = new PdfCosNumber(32768);
			this.ParentFieldDictionary = FieldDictionary.OrderCondition();
		}

		internal PdfRadioButtonField(string fieldName, PdfCosDictionary dictionary, bool initializeName)
			: base(fieldName)
		{
			ValidateName(fieldName);
			this.Type = PdfFieldType.RadioButton;
			this.FieldDictionary = dictionary;
			if (initializeName)
			{
				this.name = fieldName;
				this.ParentFieldDictionary = FieldDictionary.OrderCondition();
			}
			this.LoadWidgets();
		}

		/// <summary>
		/// When set, clicking the selected button deselects it, leaving no button selected. 
		/// When unset, selecting the selected button is a no-operation, and there will always be 
		/// a selected button.
		/// </summary>
		public bool NoToggleToOff
		{
			get
			{
				// 15th bit is set.
				return (this.FieldFlags & 16384) == 16384; 
			}
			set
			{
				int ff = this.FieldFlags;
				if (value) 
				{
					// turn on bit 15
					ff |= 16384; 
				}
				else 
				{
					// turn off bit 15
					ff &= ~16384; 
				}
				this.FieldFlags = ff;
			}
		}

		/// <summary>
		/// When set, a group of radio buttons within a radio button field that use the same value 
		/// for the on state will turn on and off in unison; that is if one is checked, they are all 
		/// checked. If it is not set, then a group of radio buttons within a radio button field 
		/// that use the same value for the on state are mutually exclusive 
		/// (the hole-punch buttons could not all be checked simultaneously, for example - exactly one radio button 
		/// is always selected). 
		/// </summary>
		public bool RadiosInUnison
		{
			get
			{
				// 26th bit is set.
				return (this.FieldFlags & 33554432) == 33554432; 
			}
			set
			{
				int ff = this.FieldFlags;
				if (value)
				{
					// turn on bit 26
					ff |= 33554432; 
				}
				else
				{
					// turn off bit 26
					ff &= ~33554432; 
				}
				this.FieldFlags = ff;
			}
		}

		/// <summary>
		/// Gets or sets an index of the radio button which specified what radio button 
		/// should be seleceted in the field.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				int index = -1;
				for (int i = 0; i < Widgets.Count; i++)
				{
					if ((Widgets[i] as PdfRadioButtonWidget).Checked)
					{
						index = i;
						break;
					}
				}
				return index;
			}
			set
			{
				// -1 is the only valid value outside the widget range, and it clears every button.
				if (value < -1 || value >= Widgets.Count)
				{
					throw new ArgumentOutOfRangeException("SelectedIndex", "SelectedIndex is out of range.");
				}
				if (value == -1)
				{
					Checked = false;
				}
				else
				{
					(Widgets[value] as PdfRadioButtonWidget).Checked = true;
				}
			}
		}

		/// <summary>
		/// Value keyed by export name. Null or "Off" clears the selection. An unknown non-empty
		/// value throws; an empty string just clears.
		/// </summary>
		internal string SelectedValue
		{
			get
			{
				if (SelectedIndex != -1)
				{
					return (Widgets[SelectedIndex] as PdfCheckWidget).ExportValue;
				}
				return null;
			}
			set
			{
				if ((value == null) || value == "Off")
				{
					SelectedIndex = -1;
				}
				else
				{
					bool exists = false;
					for (int i = 0; i < Widgets.Count; ++i)
					{
						if ((Widgets[i] as PdfCheckWidget).ExportValue == value)
						{
							SelectedIndex = i;
							exists = true;
							break;
						}
					}
					if (!exists)
					{
						if (value != string.Empty) // do not throw if empty
							throw new ArgumentOutOfRangeException("SelectedValue", "Field \""+Name+"\" does not contain the value \"" + value + "\"");
						SelectedIndex = -1;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicated whether the radio button field is checked.
		/// </summary>
		public bool Checked
		{
			get
			{
				bool result = false;
				for (int i = 0; i < Widgets.Count; ++i)
				{
					PdfRadioButtonWidget widget = Widgets[i] as PdfRadioButtonWidget;
					// True if any widget is checked. Setting the property applies the same state
					// to every widget.
					result = result || widget.Checked;
				}
				return result;
			}
			set
			{
				for (int i = 0; i < Widgets.Count; ++i)
				{
					(Widgets[i] as PdfRadioButtonWidget).Checked = value;
				}
			}
		}

		/// <summary>
		/// Gets a field's value.
		/// </summary>
		/// <returns>The field's value.</returns>
		protected override object GetFieldValue()
		{
			for (int i = 0; i < Widgets.Count; ++i)
			{
				PdfRadioButtonWidget widget = Widgets[i] as PdfRadioButtonWidget;
				if (widget.Checked)
				{
					return widget.ExportValue;
				}
			}
			// An empty string, not null, means nothing is selected.
			return "";
		}

		/// <summary>
		/// Sets a field's value.
		/// </summary>
		/// <param name="value">The value to set.</param>
		protected override void SetFieldValue(object value)
		{
			if (value == null)
			{
				Checked = false;
			}
			else
			{
				if (value.GetType() == typeof(bool))
				{
					Checked = (bool)value;
				}
				else
				{
					string s = value.ToString();
					// Everything is cleared first, so an export value that matches no widget
					// leaves the group unselected. Only the first matching widget is checked.
					Checked = false;
					for (int i = 0; i < Widgets.Count; ++i )
					{
						PdfRadioButtonWidget widget = Widgets[i] as PdfRadioButtonWidget;
						if (widget.ExportValue == s)
						{
							widget.Checked = true;
							break;
						}
					}
				}
			}
		}

		protected override void SetFieldDefaultValue(object value)
		{
			if (value != Value)
			{
				string valueString = (value != null ? value.ToString() : "");
				this.FieldDictionary[PdfNames.DV] = new PdfCosName(valueString);
			}
		}
		internal override void ImportFdfData(FdfFieldData data)
		{
			// ReadOnly is lifted for the import so imported data can set the value, then restored
			// before the base import runs.
			bool readOnly = this.ReadOnly;
			this.ReadOnly = false;
			if (data.Value.Length > 0)
			{
				// A leading slash is stripped, so "/Yes" imports as "Yes".
				int index = data.Value.StartsWith("/") ? 1 : 0;
				string value = data.Value.Substring(index);
				this.SelectedValue = value;
			}
			this.ReadOnly = readOnly;
			base.ImportFdfData(data);
			// Int64.MaxValue marks a flag source as absent. When the first source is present it
			// alone decides NoToggleToOff. Otherwise, its bit set in the second source turns it on
			// and its bit set in the third turns it off.
			if (data.FieldFlags != Int64.MaxValue)
			{
				this.NoToggleToOff = (data.FieldFlags & 16384) == 16384;
				return;
			}
			if (data.SetFieldFlags != Int64.MaxValue)
			{
				this.NoToggleToOff = this.NoToggleToOff || (data.SetFieldFlags & 16384) == 16384;
			}
			if (data.ClearFieldFlags != Int64.MaxValue)
			{
				this.NoToggleToOff = this.NoToggleToOff && (data.ClearFieldFlags & 16384) != 16384;
			}
		}
		internal override void ImportDataPacket(XfdfField data)
		{
			bool readOnly = this.ReadOnly;
			this.ReadOnly = false;
			this.SelectedValue = data.Value;
			this.ReadOnly = readOnly;
		}
	}
}
