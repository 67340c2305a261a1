/*
 * Represents a signature form field whose merged field and widget dictionary carries the signature
 * under V and an optional lock dictionary under Lock. The public constructor builds a new field.
 * The internal one wraps a parsed dictionary and turns existing V and Lock entries into
 * PdfDigitalSignature and PdfSignatureLockFieldAction objects. Setting Signature writes V and then
 * rebuilds the first widget's appearance, which is cleared when there is no signature.
 */
using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.DigitalSignatures;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
	public class PdfSignatureField : PdfField
	{
		/// <summary>
		/// Creates a field that is also its own widget, with field type Sig, a unit Rect, the print
		/// flag and a border style of width 1. All entries are in place before OrderCondition and
		/// LoadWidgets run.
		/// </summary>
		public PdfSignatureField(string name)
			: base(name)
		{
			this.ValidateName(name);

			this.Type = PdfFieldType.Signature;
			this.FieldDictionary[PdfNames.FT] = PdfNames.Sig;
			this.FieldDictionary[PdfNames.T] = new PdfCosString(name);
			this.FieldDictionary[PdfNames.Type] = PdfNames.Annot;
			this.FieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
			this.FieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[4] { 0, 0, 1, 1 });
			this.FieldDictionary[PdfNames.F] = new PdfCosNumber((Int32)PdfAnnotationFlags.Print);
			PdfCosDictionary borderStyle = new PdfCosDictionary();
			borderStyle[PdfNames.S] = PdfNames.S;
			borderStyle[PdfNames.W] = new PdfCosNumber(1);
			this.FieldDictionary[PdfNames.BS] = borderStyle;

			this.ParentFieldDictionary = this.FieldDictionary.OrderCondition();
			this.LoadWidgets();
		}

		/// <summary>
		/// initializeState only decides whether ParentFieldDictionary is set from OrderCondition.
		/// The Lock and V entries are read in either case.
		/// </summary>
		internal PdfSignatureField(string name, PdfCosDictionary dictionary, bool initializeState)
			: base(name)
		{
			this.Type = PdfFieldType.Signature;
			this.FieldDictionary = dictionary;
			PdfCosDictionary lockDictionary = this.FieldDictionary[PdfNames.Lock] as PdfCosDictionary;
			if (lockDictionary != null)
			{
				this.lockFieldAction = new PdfSignatureLockFieldAction(lockDictionary);
			}

			if (initializeState)
			{
				this.ParentFieldDictionary = this.FieldDictionary.OrderCondition();
			}

			PdfCosDictionary signatureDictionary = this.FieldDictionary[PdfNames.V] as PdfCosDictionary;
			if (signatureDictionary != null)
			{
				this.signature = new PdfDigitalSignature(signatureDictionary);
			}

			this.LoadWidgets();
		}

		PdfDigitalSignature signature = null;

		public PdfDigitalSignature Signature
		{
			get
			{
				return this.signature;
			}

			set
			{
				this.signature = value;

				// Null removes V. Otherwise, the signature's Dictionary object is stored as the
				// value.
				if (this.signature == null)
				{
					this.FieldDictionary[PdfNames.V] = null;
				}
				else
				{
					this.FieldDictionary[PdfNames.V] = this.signature.Dictionary;
				}

				// The appearance is rebuilt on every set, including a set to null.
				this.CreateAppearance();
			}
		}

		PdfSignatureLockFieldAction lockFieldAction;

		public PdfSignatureLockFieldAction LockFieldAction
		{
			get
			{
				return this.lockFieldAction;
			}

			set
			{
				this.lockFieldAction = value;

				// Null removes Lock. Unlike Signature, this setter does not rebuild any
				// appearance.
				if (this.lockFieldAction == null)
				{
					this.FieldDictionary[PdfNames.Lock] = null;
				}
				else
				{
					this.FieldDictionary[PdfNames.Lock] = this.lockFieldAction.CosDictionary;
				}
			}
		}

		/// <summary>
		/// Uses only the first widget and expects it to be a PdfSignatureWidget. Without a
		/// signature, its normal appearance is set to null instead of being drawn.
		/// </summary>
		protected internal override void CreateAppearance()
		{
			PdfSignatureWidget widget = this.Widgets[0] as PdfSignatureWidget;

			if (this.signature == null)
			{
				widget.NormalAppearance = null;
				return;
			}

			widget.CreateAppearance();
		}
	}
}
