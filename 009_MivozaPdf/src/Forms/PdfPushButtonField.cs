/*
 * Models a push-button form field whose field dictionary also carries the widget annotation
 * entries. The public constructor builds that dictionary from scratch, splits a dotted name into
 * parent fields and loads the widgets. It then gives the first widget a black 10-point Helvetica
 * font. The internal constructor wraps an existing dictionary instead. Caption reads and writes
 * the first widget's caption, and AlternateName falls back to it.
 */
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Represents push button field.
	/// </summary>
	public class PdfPushButtonField : PdfField
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPushButtonField" /> class.
		/// </summary>
		/// <param name="name">The initial name of the field.</param>
		public PdfPushButtonField(string name)
			: base(name)
		{
			ValidateName(name);

			Type = PdfFieldType.PushButton;

			FieldDictionary[PdfNames.FT] = PdfNames.Btn;

			FieldDictionary[PdfNames.Ff] = new PdfCosNumber((int)PdfFieldCharacteristics.PushButton);

			FieldDictionary[PdfNames.Type] = PdfNames.Annot;

			FieldDictionary[PdfNames.Subtype] = PdfNames.Widget;

			FieldDictionary[PdfNames.H] = PdfNames.I;

			// A one-unit placeholder rectangle at the origin until the caller sets a real
			// position.
			FieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

			FieldDictionary[PdfNames.F] = new PdfCosNumber((int)PdfAnnotationFlags.Print);

			FieldDictionary[PdfNames.T] = new PdfCosString(name);

			PdfCosDictionary bs = new PdfCosDictionary();

			bs[PdfNames.S] = PdfNames.S;

			bs[PdfNames.W] = new PdfCosNumber(1);

			FieldDictionary[PdfNames.BS] = bs;

			// The parent split runs before LoadWidgets, and Widgets[0] below relies on LoadWidgets
			// having filled the list.
			ParentFieldDictionary = FormFieldHelper.SplitDottedName(FieldDictionary);

			LoadWidgets();

			Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);

			Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		internal PdfPushButtonField(string name, PdfCosDictionary dictionary, bool fullName)
			: base(name)
		{
			Type = PdfFieldType.PushButton;

			FieldDictionary = dictionary;

			// Only when fullName is true is the given name stored and the dotted name split into
			// parents.
			if (fullName)
			{
				this.name = name;
				ParentFieldDictionary = FormFieldHelper.SplitDottedName(FieldDictionary);
			}

			LoadWidgets();
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Gets or sets the pushbutton label displayed in widget annotation.
		/// </summary>
		public string Caption
		{
			get
			{
				return (Widgets[0] as PdfPushButtonWidget).Caption;
			}
			set
			{
				(Widgets[0] as PdfPushButtonWidget).Caption = value;
			}
		}

		/// <summary>
		/// Gets or sets field value.
		/// </summary>
		public override string AlternateName
		{
			get
			{
				string v = base.AlternateName;

				// Only an empty string, not null, falls back to Caption.
				if (v == "")
					v = Caption;

				return v;
			}
			set
			{
				base.AlternateName = value;
			}
		}

		#endregion Public Properties
	}
}
