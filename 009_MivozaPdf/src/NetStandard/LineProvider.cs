/*
 * Declares a public attribute that carries three flags and a feature name, all with defaults. It
 * can be placed several times on an assembly, a type or most kinds of member and parameter, and
 * derived types do not inherit it.
 */
using System;


namespace Mivoza.Pdf.NetStandard
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Struct, AllowMultiple = true, Inherited = false)]
	public class LineProvider : Attribute
	{
		/// <summary>
		/// Each flag starts true and the feature name starts as "default", so a use that sets
		/// nothing carries these values.
		/// </summary>
		private bool _applyToMembers = true;

		private bool _exclude = true;

		private string _feature = "default";

		private bool _strip = true;

		public LineProvider()
		{
		}

		public bool Exclude
		{
			get
			{
				return this._exclude;
			}
			set
			{
				this._exclude = value;
			}
		}

		public string Feature
		{
			get
			{
				return this._feature;
			}
			set
			{
				this._feature = value;
			}
		}

		public bool ApplyToMembers
		{
			get
			{
				return this._applyToMembers;
			}
			set
			{
				this._applyToMembers = value;
			}
		}

		public bool StripAfterObfuscation
		{
			get
			{
				return this._strip;
			}
			set
			{
				this._strip = value;
			}
		}
	}
}
