/*
 * Copies a TemplateField's computed values, looked up by keys such as FILL, VALUE, DEFAULT,
 * VISIBLE, REMOVE, LOOKUP, INDEX and DATASOURCE, onto a parser control. HandleField is the entry
 * point. Image fields go to HandleImages and fall back to text handling when that returns false.
 * Other fields are checked for REMOVE, passed to the handler for their control kind, and then
 * always run through HandleTextField too. Removal is signalled by setting the control's
 * Description to "REMOVE".
 */
namespace PDF.Parser.ParserControls
{
	using System;
	using System.Collections.Generic;
	using Interfaces;
	using LorleVel;
	using MeldaVex.DBConnection;
	using ControlObject = System.Object;


	public static class ParserControlHandler
	{
		public static void HandleField( IParserControl control, TemplateField tf )
		{
			if( tf == null ) return;
			if( tf.Fieldtype == FieldType.Image )
			{
				if( !ParserControlHandler.HandleImages( control, tf ) ) ParserControlHandler.HandleTextField( control, tf );
				return;
			}
			ParserControlHandler.CheckForRemove( control, tf );
			// HandleTextField runs after this for every control kind, so its VISIBLE, FILL, VALUE
			// and DEFAULT rules apply on top of the type-specific ones.
			if( control is IParserCheckBoxControl ) ParserControlHandler.HandleCheckboxes( (IParserCheckBoxControl)control, tf );
			else if( control is IParserRadioButtonControl ) ParserControlHandler.HandleRadioButtons( (IParserRadioButtonControl)control, tf );
			else if( control is IParserComboBoxControl ) ParserControlHandler.HandleComboBox( (IParserComboBoxControl)control, tf );
			else if( control is IParserListBoxControl ) ParserControlHandler.HandleListBox( (IParserListBoxControl)control, tf );
			else if( control is IParserButtonControl ) ParserControlHandler.HandleButtonBox( (IParserButtonControl)control, tf );
			ParserControlHandler.HandleTextField( control, tf );
		}

		/// <summary>
		/// Returns true only when a VALUE entry exists and the control is an IParserImageControl. A
		/// FILL that is blank or false returns false, which sends HandleField to the text path.
		/// </summary>
		private static bool HandleImages( IParserControl control, TemplateField tf )
		{
			if( tf != null && tf.Unchangeable ) control.ReadOnly = true;
			object val;
			// && binds tighter than ||, so this reads as tf == null || (FILL present && (blank ||
			// not true)). Convert.ToBoolean on a string accepts only "true" or "false" in any case
			// and throws for other text.
			if( tf == null || tf.CalculatedValues.TryGetValue( "FILL", out val ) && ( string.IsNullOrWhiteSpace( val?.ToString() ) || !Convert.ToBoolean( val.ToString() ) ) ) return false;
			var remove = ParserControlHandler.CheckForRemove( control, tf );
			if( tf.CalculatedValues.TryGetValue( "VALUE", out val ) )
			{
				var iic = control as IParserImageControl;
				if( iic == null ) return false;
				iic.Value = val;
				if( remove ) control.Description = "REMOVE";
				return true;
			}
			return false;
		}

		/// <summary>
		/// REMOVE applies only when present, non-null and parsing to true; the return value says
		/// whether it was applied.
		/// </summary>
		private static bool CheckForRemove( IParserControl control, TemplateField tf )
		{
			object val;
			if( tf.CalculatedValues.TryGetValue( "REMOVE", out val ) && val != null && Convert.ToBoolean( val.ToString() ) )
			{
				control.Description = "REMOVE";
				return true;
			}
			return false;
		}

		private static void HandleTable( IParserTableControl control, List<DataItem> table )
		{
			if( table != null ) control.DrawTable( table );
		}

		private static void HandleColumn( IParserTableControl control, List<DataItem> table )
		{
			if( table != null ) control.DrawColumn( table );
		}

		private static void HandleButtonBox( IParserButtonControl control, TemplateField tf )
		{
			object val;
			// Uses the same FILL gate as HandleImages, and reapplies REMOVE after the value is
			// set.
			if( tf == null || tf.CalculatedValues.TryGetValue( "FILL", out val ) && ( string.IsNullOrWhiteSpace( val?.ToString() ) || !Convert.ToBoolean( val.ToString() ) ) ) return;
			var remove = ParserControlHandler.CheckForRemove( control, tf );
			if( tf.CalculatedValues.TryGetValue( "VALUE", out val ) )
			{
				var cb = control;
				if( cb == null ) return;
				cb.Value = val;
				if( remove ) control.Description = "REMOVE";
			}
		}

		/// <summary>
		/// Checks run in order: a VISIBLE that converts to false removes the control and stops, and
		/// a FILL that converts to false stops. A present VALUE is set, with DEFAULT used only when
		/// VALUE is null, and null used when there is no DEFAULT. Only without a VALUE are
		/// DRAWTABLE and then TABLECOLUMN considered.
		/// </summary>
		private static void HandleTextField( IParserControl control, TemplateField tf )
		{
			if( tf.Unchangeable ) control.ReadOnly = true;
			object visible;
			if( tf.CalculatedValues.TryGetValue( "VISIBLE", out visible ) && !visible.ConvertObjectToBoolean( true ) )
			{
				control.Description = "REMOVE";
				return;
			}
			object val;
			if( tf.CalculatedValues.TryGetValue( "FILL", out val ) && !val.ConvertObjectToBoolean( true ) ) return;
			if( tf.CalculatedValues.TryGetValue( "VALUE", out val ) )
			{
				if( val == null )
				{
					if( tf.CalculatedValues.TryGetValue( "DEFAULT", out val ) )
					{
						control.Value = val;
						return;
					}
					control.Value = null;
					return;
				}
				control.Value = val;
				return;
			}
			if( tf.CalculatedValues.TryGetValue( "DRAWTABLE", out val ) )
			{
				ParserControlHandler.HandleTable( control as IParserTableControl, val as List<DataItem> );
				return;
			}
			if( tf.CalculatedValues.TryGetValue( "TABLECOLUMN", out val ) ) ParserControlHandler.HandleColumn( control as IParserTableControl, val as List<DataItem> );
		}

		/// <summary>
		/// FILL defaults to true, and an unparsable FILL is swallowed so the default stays true.
		/// LOOKUP rebuilds the item list even when FILL is false. A non-blank VALUE, or DEFAULT
		/// when VALUE is null, is then set as text and ends the method.
		/// </summary>
		private static void HandleComboBox( IParserComboBoxControl control, TemplateField tf )
		{
			object fill;
			var filling = true;
			if( tf.CalculatedValues.TryGetValue( "FILL", out fill ) )
			{
				try
				{
					filling = Convert.ToBoolean( fill?.ToString() );
				}
				catch( Exception )
				{
				}
			}
			object val;
			if( tf.CalculatedValues.TryGetValue( "LOOKUP", out val ) )
			{
				if( control.Items != null && control.Items.Count > 0 )
				{
					control.SelectedIndex = -1;
					control.ClearItems();
				}
				// A direct cast, so LOOKUP must hold a List<DataItem> or null.
				var list = (List<DataItem>)val;
				if( list != null ) foreach( var item in list ) control.AddItem( item );
			}
			if( !filling ) return;
			ControlObject selectedValue = null;
			if( filling && tf.CalculatedValues.TryGetValue( "VALUE", out selectedValue ) )
			{
				if( selectedValue == null ) tf.CalculatedValues.TryGetValue( "DEFAULT", out selectedValue );
				if( !string.IsNullOrWhiteSpace( selectedValue?.ToString() ) )
				{
					control.SelectedIndex = -1;
					control.Value = selectedValue.ToString();
					return;
				}
			}
			object selectedIndex;
			// INDEX is unboxed as int, so it must hold a boxed int. With two items, INDEX 1
			// selects the second item and INDEX 2 is ignored.
			if( control.Items.Count > 0 && tf.CalculatedValues.TryGetValue( "INDEX", out selectedIndex ) && ( selectedIndex != null && (int)selectedIndex < control.Items.Count ) ) control.SelectedIndex = (int)selectedIndex;
			else if( !string.IsNullOrWhiteSpace( selectedValue?.ToString() ) ) control.Value = selectedValue;
			// A value with no matching item is kept visible by appending it. For example, items A
			// and B with Value "C" and no selection become A, B, C with SelectedIndex 2.
			if( control.SelectedIndex == -1 && control.Value != null )
			{
				control.AddItem( new DataItem( control.Value.ToString(), control.Value, null ) );
				control.SelectedIndex = control.Items.Count - 1;
			}
		}

		/// <summary>
		/// List boxes are always made non-editable, even when FILL is false; a DATASOURCE is bound
		/// only if it is an IRecordList.
		/// </summary>
		private static void HandleListBox( IParserListBoxControl control, TemplateField tf )
		{
			control.Editable = false;
			object val;
			bool filling = true;
			if( tf.CalculatedValues.TryGetValue( "FILL", out val ) )
			{
				try
				{
					filling = Convert.ToBoolean( val?.ToString() );
				}
				catch( Exception )
				{
				}
			}
			if( !filling ) return;
			if( tf.CalculatedValues.TryGetValue( "DATASOURCE", out val ) )
			{
				var rs = val as IRecordList;
				if( rs != null ) control.SetDataSource( rs );
			}
		}

		/// <summary>
		/// After VALUE is set, the value the control reports back is compared with it, trimmed and
		/// ignoring case; on any difference DEFAULT is set instead.
		/// </summary>
		private static void HandleRadioButtons( IParserRadioButtonControl control, TemplateField tf )
		{
			object val;
			if( tf == null || tf.CalculatedValues.TryGetValue( "FILL", out val ) && !Convert.ToBoolean( val?.ToString() ) ) return;
			if( !tf.CalculatedValues.TryGetValue( "VALUE", out val ) || val == null ) return;
			control.Value = val;
			if( control.Value == null || !control.Value.ToString().ToUpper().Trim().Equals( val.ToString().ToUpper().Trim() ) )
			{
				if( tf.CalculatedValues.TryGetValue( "DEFAULT", out val ) ) control.Value = val;
			}
		}

		/// <summary>
		/// The box is checked when VALUE, or DEFAULT if VALUE is blank, is "J", "JA" or equal to
		/// the control's ValueChecked, ignoring case. A non-string VALUE counts as blank, and with
		/// no VALUE entry the box is left unchanged.
		/// </summary>
		private static void HandleCheckboxes( IParserCheckBoxControl control, TemplateField tf )
		{
			object val;
			if( tf == null || tf.CalculatedValues.TryGetValue( "FILL", out val ) && !Convert.ToBoolean( val?.ToString() ) ) return;
			if( tf.CalculatedValues.TryGetValue( "VALUE", out val ) )
			{
				var b = val as string;
				if( string.IsNullOrWhiteSpace( b ) )
				{
					if( tf.CalculatedValues.TryGetValue( "DEFAULT", out val ) ) b = val as string;
				}
				control.Checked = !string.IsNullOrWhiteSpace( b ) && ( string.Equals( "J", b, StringComparison.CurrentCultureIgnoreCase ) || string.Equals( "JA", b, StringComparison.CurrentCultureIgnoreCase ) || string.Equals( control.ValueChecked?.ToUpper().Trim(), b, StringComparison.CurrentCultureIgnoreCase ) );
			}
		}
	}
}
