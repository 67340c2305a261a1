/*
 * Wraps one PDF page as a parser tab whose form fields become PdfFieldControl entries in
 * SubControls. Every field query, insert, removal, initialisation and event detaching works on
 * that one list. The page itself is kept only to be returned by Control, and Init and DoAfterInit
 * pass down to each control in list order.
 */
namespace PDF.Parser.ParserControls
{
	using System.Collections.Generic;
	using System.Linq;
	using Interfaces;
	using ScriptEngine;
	using PdfPage = Mivoza.Pdf.PdfPage;


	/// <summary>
	/// One page of a PDF form as the parser's tab: its form fields, each wrapped in a
	/// PdfFieldControl, are the tab's controls.
	/// </summary>
	public class PdfTab : IParserContainerControl, IParserPage
	{
		private readonly PdfPage page;


		public PdfTab( PdfPage page )
		{
			this.page = page;
			// Fields are read once here, so later changes to the page's fields do not reach
			// SubControls.
			SubControls = page.Fields.Select( f => (IParserControl)new PdfFieldControl( f ) ).ToList();
			DocFunctions = new Dictionary<INJECTIONTYPE, string>();
			Visible = true;
		}


		public string Name { get; set; }
		public string FieldName => Name;
		public bool Mandatory { get; set; }
		public int RowConfig { get; set; }
		public FieldType FieldType => FieldType.Tab;
		public bool ReadOnly { get; set; }
		public int FieldWidth { get; set; }
		public bool Visible { get; set; }
		public object FieldTag { get; set; }

		public object Control => page;
		public string Description { get; set; }
		public object Value { get; set; }
		public object ValueAfterInit { get; set; }
		public string VisibleText => Name;
		public bool Collapsed { get; set; }
		public bool RequiresValue => false;
		public Dictionary<INJECTIONTYPE, string> DocFunctions { get; set; }
		public bool Initialized { get; private set; }
		public IParserMandatoryCollection MandatoryListener => null;
		public TemplateField SavedTemplateField { get; set; }

		public bool Invisible => !Visible;

		public List<IParserControl> SubControls { get; }


		public List<IParserControl> GetAllControls()
		{
			// Returns a copy, so a caller may change it without touching SubControls.
			return SubControls.ToList();
		}


		public List<IParserControl> GetAllTemplateFieldCompatibles()
		{
			return SubControls.ToList();
		}


		public List<IParserField> GetAllFields()
		{
			return SubControls.Cast<IParserField>().ToList();
		}


		public List<IParserField> GetNextLevelFields()
		{
			return GetAllFields();
		}


		public void RemoveField( string fieldname )
		{
			// Matches names exactly and case-sensitively, unlike FindField, which trims and
			// ignores case.
			SubControls.RemoveAll( c => c.Name == fieldname );
		}


		public bool DeleteItem( IParserField item )
		{
			return item is IParserControl control && SubControls.Remove( control );
		}


		/// <summary>
		/// A position outside the list appends the item.
		/// </summary>
		public void AddItem( IParserField item, int pos = -1 )
		{
			if( !( item is IParserControl control ) ) return;
			// With three controls, pos 1 inserts before the second, pos 3 reaches Insert and lands
			// last, and pos -1 or 5 appends.
			if( pos < 0 || pos > SubControls.Count ) SubControls.Add( control );
			else SubControls.Insert( pos, control );
		}


		public int IndexOf( IParserField item )
		{
			return item is IParserControl control ? SubControls.IndexOf( control ) : -1;
		}


		public IParserField FindField( string name )
		{
			return SubControls.FirstOrDefault( c => string.Equals( c.Name?.Trim(), name?.Trim(), System.StringComparison.InvariantCultureIgnoreCase ) );
		}


		public void RefreshMandatory( bool childIsMandatory )
		{
			// Overwrites Mandatory, so it turns false again once neither the child flag nor any
			// control is mandatory.
			Mandatory = childIsMandatory || SubControls.Any( c => c.Mandatory );
		}


		public void DoOn( INJECTIONTYPE itype, ScriptExecuter se, IScriptData data, string function )
		{
			// A null executer or an empty function name does nothing; otherwise the script gets
			// this tab and an empty argument dictionary.
			if( !string.IsNullOrEmpty( function ) ) se?.Execute( function, this, new Dictionary<string, object>() );
		}


		public void Init()
		{
			foreach( var control in SubControls ) control.Init();
			// Set only after every control's Init has returned; if one throws, Initialized stays
			// false.
			Initialized = true;
		}


		public void DoAfterInit()
		{
			// Runs even when Init has not.
			foreach( var control in SubControls ) control.DoAfterInit();
		}


		public void HandleAction( IList<object> parameter )
		{
		}


		public void DetachEvents()
		{
			foreach( var control in SubControls ) control.DetachEvents();
		}
	}
}
