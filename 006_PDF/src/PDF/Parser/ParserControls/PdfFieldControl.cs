/*
 * Adapts a PDF form field to the parser's control interfaces. Name, Value and ReadOnly map
 * straight onto the field's own properties, Description onto its MappingName, and visibility onto
 * its first widget. The only script hook supported is ONEXTERN: DoOn subscribes a handler that
 * runs the given script function, and HandleAction raises it.
 */
namespace PDF.Parser.ParserControls
{
	using System.Collections.Generic;
	using Interfaces;
	using ScriptEngine;
	using LorleVel;
	using MeldaVex.DBConnection;
	using PdfField = Mivoza.Pdf.Forms.PdfField;


	/// <summary>
	/// Wraps an Mivoza PdfField so the parser can read and set its value, visibility and read-only
	/// state.
	/// </summary>
	public class PdfFieldControl : IParserControl, IParserField
	{
		private readonly PdfField pdfField;


		public PdfFieldControl( PdfField fld )
		{
			this.pdfField = fld;
			this.DocFunctions = new Dictionary<INJECTIONTYPE, string>();
		}


		public event ExternCallEventHandler OnExternCall;


		public string Label
		{
			get
			{
				return this.pdfField.AlternateName;
			}
		}

		/// <summary>
		/// A null field or a null value counts as empty; RequiresValue relies on this for mandatory
		/// fields.
		/// </summary>
		public virtual bool HasValue
		{
			get
			{
				if( this.pdfField?.Value == null ) return false;
				return true;
			}
		}

		public int RowConfig { get; set; }

		public virtual FieldType FieldType
		{
			get
			{
				return FieldType.Text;
			}
		}

		public object Control
		{
			get
			{
				return this.pdfField;
			}
		}

		public string Name
		{
			get
			{
				return this.pdfField.Name;
			}
			set
			{
				this.pdfField.Name = value;
			}
		}

		public string FieldName
		{
			get
			{
				return this.pdfField.Name;
			}
		}

		/// <summary>
		/// ParserControlHandler marks a field for removal by writing "REMOVE" here, which ends up
		/// in MappingName.
		/// </summary>
		public string Description
		{
			get
			{
				return this.pdfField.MappingName;
			}
			set
			{
				this.pdfField.MappingName = value;
			}
		}

		public virtual object Value
		{
			get
			{
				return this.pdfField.Value;
			}
			set
			{
				this.pdfField.Value = value;
			}
		}

		public object ValueAfterInit { get; set; }

		/// <summary>
		/// Only the first widget is consulted. A field without widgets reports itself visible and
		/// ignores assignments.
		/// </summary>
		public bool Visible
		{
			get
			{
				if( this.pdfField.Widgets?.Count > 0 ) return !this.pdfField.Widgets[0].Invisible;
				return true;
			}
			set
			{
				if( this.pdfField.Widgets?.Count > 0 ) this.pdfField.Widgets[0].Invisible = !value;
			}
		}

		public object FieldTag { get; set; }

		public bool ReadOnly
		{
			get
			{
				return this.pdfField.ReadOnly;
			}
			set
			{
				this.pdfField.ReadOnly = value;
			}
		}

		public bool Mandatory { get; set; }

		public IParserMandatoryCollection MandatoryListener { get; }

		public TemplateField SavedTemplateField { get; set; }

		/// <summary>
		/// True whenever a non-null field was passed to the constructor; Init itself does nothing.
		/// </summary>
		public bool Initialized
		{
			get
			{
				return this.Control != null;
			}
		}

		public virtual string VisibleText { get; }

		public int FieldWidth { get; set; }

		public bool Collapsed { get; set; }

		/// <summary>
		/// True for a mandatory field whose HasValue is false.
		/// </summary>
		public bool RequiresValue
		{
			get
			{
				return this.Mandatory && !this.HasValue;
			}
		}

		public Dictionary<INJECTIONTYPE, string> DocFunctions { get; set; }


		public virtual void HandleAction( IList<object> parameter )
		{
			this.OnExternCall?.Invoke( parameter );
		}

		/// <summary>
		/// Drops every handler subscribed through DoOn.
		/// </summary>
		public void DetachEvents()
		{
			this.OnExternCall = null;
		}

		public void Init()
		{
		}

		public void DoAfterInit()
		{
		}

		/// <summary>
		/// Other injection types are ignored. Each ONEXTERN call adds another handler, so repeated
		/// calls run the function once per subscription.
		/// </summary>
		public void DoOn( INJECTIONTYPE itype, ScriptExecuter se, IScriptData data, string function )
		{
			if( itype != INJECTIONTYPE.ONEXTERN ) return;
			this.DoOnExtern( se, function );
		}

		private void DoOnExtern( ScriptExecuter se, string function )
		{
			// The lambda ignores the incoming parameter list and passes this control to the
			// script.
			this.OnExternCall += m => { se.Execute( function, this ); };
		}
	}
}
