using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Represents list item.
	/// </summary>
	public class PdfListItem
	{
		#region Fields

		private string name;

		/// <summary>
		/// Unlike the label, the value is never null.
		/// </summary>
		private string values;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfListItem class.
		/// </summary>
		/// <param name="name">Item label.</param>
		/// <param name="value">Item value.</param>
		public PdfListItem(string name, string value)
		{
			if (value == null)
				throw new ArgumentNullException("Value cannot be null.");

			// A null label is stored as an empty string, but a null value throws.
			this.name = name != null ? name : "";
			this.values = value;
		}

		internal static PdfListItem Create(string name, string value)
		{
			return new PdfListItem(name, value);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets item label.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}

			set
			{
				name = value != null ? value : "";
			}
		}

		/// <summary>
		/// Gets or sets item value.
		/// </summary>
		public string Value
		{
			get
			{
				return values;
			}

			set
			{
				// The setter also rejects an empty string, which the constructor accepts.
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException("Value", "Value cannot be null or empty.");

				this.values = value;
			}
		}

		#endregion Properties
	}
}
