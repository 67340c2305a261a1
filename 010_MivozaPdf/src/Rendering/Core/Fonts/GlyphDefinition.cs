using System.Collections.Generic;

using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics.Fonts.CCF.Charsets;
using Mivoza.Pdf.Graphics.Fonts.CFF;
using Mivoza.Pdf.Graphics.Fonts.CFF.Charstrings;
using Mivoza.Pdf.Graphics.Fonts.TrueType;
using Mivoza.Pdf.Rendering.Core.Fonts.CFF.Charstrings;
using Mivoza.Pdf.Rendering.Fonts.CFF;
using Mivoza.Pdf.Rendering.Fonts.CFF.Charstrings.Type2;
using Mivoza.Pdf.Rendering.Fonts.TrueType;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using Mivoza.Pdf.Rendering.Services.Paths;

using System.ComponentModel;
using Mivoza.Pdf.Graphics.Presentation;
using Mivoza.Pdf.Rendering.Services;
using Mivoza.Pdf.Rendering.Services.Graphics.Imaging;
using Mivoza.Pdf.Rendering.Services.Graphics.Rendering;
using Mivoza.Pdf.Rendering.Services.Graphics.State;
using Mivoza.Pdf.Services;
using Mivoza.Pdf.Services.Graphics.Paths;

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
