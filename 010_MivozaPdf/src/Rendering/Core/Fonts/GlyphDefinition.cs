using System.Collections.Generic;

using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics.Fonts.TrueType;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

using System.ComponentModel;
using Mivoza.Pdf.Services;

namespace Mivoza.Pdf.Rendering.Core.Fonts
{
	/// <summary>
	/// Represents the vector glyph definition.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GlyphDefinition
	{

		/// <summary>
		/// Outlines making up one glyph, drawn in list order.
		/// </summary>
		private List<GraphicPath> _paths;

		/// <summary>
		/// Initializes an new instance of GlyphDefinition class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GlyphDefinition()
		{
			this._paths = new List<GraphicPath>();
		}

		internal List<GraphicPath> Paths
		{
			get
			{
				return this._paths;
			}
		}

	}
}
