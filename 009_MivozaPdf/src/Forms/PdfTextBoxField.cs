/*
 * Represents a text form field whose value, default value, maximum length and behavior flags live
 * in its merged field and widget dictionary. Each flag property reads or toggles one bit of
 * FieldFlags, and some setters clear flags that exclude each other. Multiline, Password and Comb
 * turn each other off, and FileSelect also turns off SpellCheck and forces Scroll on. Setting Text
 * goes through SetFieldValue, which rewrites V and regenerates every widget appearance. FDF and
 * XFDF imports clear ReadOnly while writing the value, restore it afterwards, and FDF imports then
 * apply flag masks.
 */
using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Forms
{
	public class PdfTextBoxField : PdfField
	{
		/// <summary>
		/// Creates a text box with a unit Rect, the print flag and a border of width 1. Scroll on
		/// and ReadOnly off are set before LoadWidgets, and Helvetica 10 in black goes on
		/// Widgets[0] after LoadWidgets has run.
		/// </summary>
		public PdfTextBoxField(string name)
			: base(name)
		{
			this.ValidateName(name);

			this.Type = PdfFieldType.TextBox;
			this.FieldDictionary[PdfNames.FT] = PdfNames.Tx;
			this.FieldDictionary[PdfNames.Type] = PdfNames.Annot;
			this.FieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
			this.FieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[4] { 0, 0, 1, 1 });
			this.FieldDictionary[PdfNames.F] = new PdfCosNumber((Int32)PdfAnnotationFlags.Print);
			this.FieldDictionary[PdfNames.T] = new PdfCosString(name);
			PdfCosDictionary borderStyle = new PdfCosDictionary();
			borderStyle[PdfNames.S] = PdfNames.S;
			borderStyle[PdfNames.W] = new PdfCosNumber(1);
			this.FieldDictionary[PdfNames.BS] = borderStyle;

			this.Scroll = true;
			this.ReadOnly = false;
			this.ParentFieldDictionary = this.FieldDictionary.OrderCondition();
			this.LoadWidgets();

			this.Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			this.Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		/// <summary>
		/// When initializeState is false, neither name nor ParentFieldDictionary is set here.
		/// Widgets are loaded in both cases.
		/// </summary>
		internal PdfTextBoxField(string fieldName, PdfCosDictionary dictionary, bool initializeState)
			: base(fieldName)
		{
			this.Type = PdfFieldType.TextBox;
			this.FieldDictionary = dictionary;

			if (initializeState)
			{
				this.name = fieldName;
				this.ParentFieldDictionary = this.FieldDictionary.OrderCondition();
			}

			this.LoadWidgets();
		}

		public string Text
		{
			get
			{
				return this.FieldDictionary.CleanPath("/V");
			}

			set
			{
				this.SetFieldValue(value);
			}
		}

		public bool Multiline
		{
			get
			{
				return (this.FieldFlags & (Int32)PdfTextBoxFieldFlagMasks.Multiline) == (Int32)PdfTextBoxFieldFlagMasks.Multiline;
			}

			set
			{
				// Each flag setter reads FieldFlags, ORs the mask in to set the bit or ANDs with
				// its complement to clear it, and then writes the result back.
				Int32 flags = this.FieldFlags;
				if (value)
				{
					flags |= (Int32)PdfTextBoxFieldFlagMasks.Multiline;
				}
				else
				{
					flags &= (Int32)(~PdfTextBoxFieldFlagMasks.Multiline);
				}

				this.FieldFlags = flags;

				// Turning Multiline on clears Password and Comb. Those setters only clear
				// Multiline when they are turned on, so the calls do not loop.
				if (Multiline)
				{
					this.Password = false;
					this.Comb = false;
				}
			}
		}

		public bool Scroll
		{
			get
			{
				// Stored inverted: Scroll is true when the DoNotScroll bit is clear, so the setter
				// clears the bit for true and sets it for false.
				return !((this.FieldFlags & (Int32)PdfTextBoxFieldFlagMasks.DoNotScroll) == (Int32)PdfTextBoxFieldFlagMasks.DoNotScroll);
			}

			set
			{
				Int32 flags = this.FieldFlags;
				if (value)
				{
					flags &= (Int32)(~PdfTextBoxFieldFlagMasks.DoNotScroll);
				}
				else
				{
					flags |= (Int32)PdfTextBoxFieldFlagMasks.DoNotScroll;
				}

				this.FieldFlags = flags;
			}
		}

		public bool SpellCheck
		{
			get
			{
				// Uses the same inverted storage as Scroll, over the DoNotSpellCheck bit.
				return !((this.FieldFlags & (Int32)PdfTextBoxFieldFlagMasks.DoNotSpellCheck) == (Int32)PdfTextBoxFieldFlagMasks.DoNotSpellCheck);
			}

			set
			{
				Int32 flags = this.FieldFlags;
				if (value)
				{
					flags &= (Int32)(~PdfTextBoxFieldFlagMasks.DoNotSpellCheck);
				}
				else
				{
					flags |= (Int32)PdfTextBoxFieldFlagMasks.DoNotSpellCheck;
				}

				this.FieldFlags = flags;
			}
		}

		public bool Password
		{
			get
			{
				return (this.FieldFlags & (Int32)PdfTextBoxFieldFlagMasks.Password) == (Int32)PdfTextBoxFieldFlagMasks.Password;
			}

			set
			{
				Int32 flags = this.FieldFlags;
				if (value)
				{
					flags |= (Int32)PdfTextBoxFieldFlagMasks.Password;
				}
				else
				{
					flags &= (Int32)(~PdfTextBoxFieldFlagMasks.Password);
				}

				this.FieldFlags = flags;
				// Turning Password on clears Multiline and Comb. The Multiline(false) call stops
				// there, because its own check reads false.
				if (Password)
				{
					this.Multiline = false;
					this.Comb = false;
				}
			}
		}

		public bool Comb
		{
			get
			{
				return (this.FieldFlags & (Int32)PdfTextBoxFieldFlagMasks.Comb) == (Int32)PdfTextBoxFieldFlagMasks.Comb;
			}

			set
			{
				Int32 flags = this.FieldFlags;
				if (value)
				{
					flags |= (Int32)PdfTextBoxFieldFlagMasks.Comb;
				}
				else
				{
					flags &= (Int32)(~PdfTextBoxFieldFlagMasks.Comb);
				}

				this.FieldFlags = flags;

				// Turning Comb on clears Multiline and Password, and turning it off changes no
				// other flag.
				if (value)
				{
					this.Multiline = false;
					this.Password = false;
				}
			}
		}

		public bool FileSelect
		{
			get
			{
				return (this.FieldFlags & (Int32)PdfTextBoxFieldFlagMasks.FileSelect) == (Int32)PdfTextBoxFieldFlagMasks.FileSelect;
			}

			set
			{
				Int32 flags = this.FieldFlags;
				if (value)
				{
					flags |= (Int32)PdfTextBoxFieldFlagMasks.FileSelect;
				}
				else
				{
					flags &= (Int32)(~PdfTextBoxFieldFlagMasks.FileSelect);
				}

				this.FieldFlags = flags;

				// Turning FileSelect on clears SpellCheck, Password and Multiline and sets Scroll.
				// Turning it off leaves the other flags alone.
				if (FileSelect)
				{
					this.SpellCheck = false;
					this.Scroll = true;
					this.Password = false;
					this.Multiline = false;
				}
			}
		}

		public string DefaultValue
		{
			get
			{
				return this.FieldDictionary.CleanPath("/DV");
			}

			set
			{
				// Null removes DV, and any other string, including an empty one, is stored.
				if (value == null)
				{
					this.FieldDictionary[PdfNames.DV] = null;
					return;
				}

				this.FieldDictionary[PdfNames.DV] = new PdfCosString(value);
			}
		}

		internal bool RichText
		{
			get
			{
				return (this.FieldFlags & (Int32)PdfTextBoxFieldFlagMasks.RichText) == (Int32)PdfTextBoxFieldFlagMasks.RichText;
			}

			set
			{
				Int32 flags = this.FieldFlags;
				if (value)
				{
					flags |= (Int32)PdfTextBoxFieldFlagMasks.RichText;
				}
				else
				{
					flags &= (Int32)(~PdfTextBoxFieldFlagMasks.RichText);
				}

				this.FieldFlags = flags;
			}
		}

		public int MaxLength
		{
			get
			{
				return this.FieldDictionary.EditMenu("/MaxLen");
			}

			set
			{
				// Writes MaxLen only when the value differs from what EditMenu returns for
				// /MaxLen.
				if (this.MaxLength != value)
				{
					this.FieldDictionary[PdfNames.MaxLen] = new PdfCosNumber(value);
				}
			}
		}

		protected override void SetFieldValue(object value)
		{
			// != on object compares references, so an equal string held in a different instance
			// still counts as a change. After V is written or removed, every widget rebuilds its
			// appearance.
			if (value != this.Value)
			{
				if (value != null)
				{
					// A non-null value is stored as its ToString text, and null removes V.
					this.FieldDictionary[PdfNames.V] = new PdfCosString(value.ToString());
				}
				else
				{
					this.FieldDictionary[PdfNames.V] = null;
				}

				for (int i = 0; i < this.Widgets.Count; i++)
				{
					this.Widgets[i].CreateAppearance();
				}
			}
		}

		internal override void ImportFdfData(FdfFieldData fieldData)
		{
			// ReadOnly is saved, cleared while Value and Text are written, and restored before the
			// base import and the flag handling.
			bool readOnly = this.ReadOnly;
			this.ReadOnly = false;

			this.Value = fieldData.Value;
			this.Text = fieldData.Value;

			this.ReadOnly = readOnly;

			base.ImportFdfData(fieldData);

			// A mask equal to long.MaxValue is skipped. When a full FieldFlags mask is present, it
			// sets all five flags and returns, so SetFieldFlags and ClearFieldFlags are ignored.
			// Because later setters clear earlier exclusive flags, order decides conflicts: with
			// Multiline, Password and Comb bits all set, only Comb ends on.
			if (fieldData.FieldFlags != long.MaxValue)
			{
				this.Multiline = (fieldData.FieldFlags & (Int64)PdfTextBoxFieldFlagMasks.Multiline) == (Int64)PdfTextBoxFieldFlagMasks.Multiline;
				this.Password = (fieldData.FieldFlags & (Int64)PdfTextBoxFieldFlagMasks.Password) == (Int64)PdfTextBoxFieldFlagMasks.Password;
				this.SpellCheck = !((fieldData.FieldFlags & (Int64)PdfTextBoxFieldFlagMasks.DoNotSpellCheck) == (Int64)PdfTextBoxFieldFlagMasks.DoNotSpellCheck);
				this.Scroll = !((fieldData.FieldFlags & (Int64)PdfTextBoxFieldFlagMasks.DoNotScroll) == (Int64)PdfTextBoxFieldFlagMasks.DoNotScroll);
				this.Comb = (fieldData.FieldFlags & (Int64)PdfTextBoxFieldFlagMasks.Comb) == (Int64)PdfTextBoxFieldFlagMasks.Comb;
				return;
			}

			// Set bits are applied before clear bits, so a bit present in both masks ends cleared.
			// Inverted flags follow their bit: setting DoNotScroll turns Scroll off, and clearing
			// it turns Scroll back on.
			if (fieldData.SetFieldFlags != long.MaxValue)
			{
				this.Multiline = this.Multiline || (fieldData.SetFieldFlags & (Int64)PdfTextBoxFieldFlagMasks.Multiline) == (Int64)PdfTextBoxFieldFlagMasks.Multiline;
				this.Password = this.Password || (fieldData.SetFieldFlags & (Int64)PdfTextBoxFieldFlagMasks.Password) == (Int64)PdfTextBoxFieldFlagMasks.Password;
				this.SpellCheck = this.SpellCheck && !((fieldData.SetFieldFlags & (Int64)PdfTextBoxFieldFlagMasks.DoNotSpellCheck) == (Int64)PdfTextBoxFieldFlagMasks.DoNotSpellCheck);
				this.Scroll = this.Scroll && !((fieldData.SetFieldFlags & (Int64)PdfTextBoxFieldFlagMasks.DoNotScroll) == (Int64)PdfTextBoxFieldFlagMasks.DoNotScroll);
				this.Comb = this.Comb || (fieldData.SetFieldFlags & (Int64)PdfTextBoxFieldFlagMasks.Comb) == (Int64)PdfTextBoxFieldFlagMasks.Comb;
			}

			if (fieldData.ClearFieldFlags != long.MaxValue)
			{
				this.Multiline = this.Multiline && !((fieldData.ClearFieldFlags & (Int64)PdfTextBoxFieldFlagMasks.Multiline) == (Int64)PdfTextBoxFieldFlagMasks.Multiline);
				this.Password = this.Password && !((fieldData.ClearFieldFlags & (Int64)PdfTextBoxFieldFlagMasks.Password) == (Int64)PdfTextBoxFieldFlagMasks.Password);
				this.SpellCheck = this.SpellCheck || (fieldData.ClearFieldFlags & (Int64)PdfTextBoxFieldFlagMasks.DoNotSpellCheck) == (Int64)PdfTextBoxFieldFlagMasks.DoNotSpellCheck;
				this.Scroll = this.Scroll || (fieldData.ClearFieldFlags & (Int64)PdfTextBoxFieldFlagMasks.DoNotScroll) == (Int64)PdfTextBoxFieldFlagMasks.DoNotScroll;
				this.Comb = this.Comb && !((fieldData.ClearFieldFlags & (Int64)PdfTextBoxFieldFlagMasks.Comb) == (Int64)PdfTextBoxFieldFlagMasks.Comb);
			}
		}

		internal override void ImportDataPacket(XfdfField fieldValues)
		{
			bool readOnly = this.ReadOnly;
			this.ReadOnly = false;

			// Uses the same ReadOnly save and restore as the FDF import, but applies only the
			// value and reads no flags.
			this.Value = fieldValues.Value;
			this.Text = fieldValues.Value;

			this.ReadOnly = readOnly;
		}
	}
}
