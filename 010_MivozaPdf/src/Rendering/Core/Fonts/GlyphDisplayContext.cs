using System.ComponentModel;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Rendering.Core.Fonts
{
	/// <summary>
	/// Provides data for functions that draw glyphs.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GlyphDisplayContext
	{

		/// <summary>
		/// A glyph is drawn either from a vector outline or from a prerendered bitmap surface.
		/// </summary>
		private GlyphDefinition _vectorGlyph;
		private PdfRenderingSurface _bitmapGlyph;
		/// <summary>
		/// Drawing position of the glyph on the target surface.
		/// </summary>
		private double _x;
		private double _y;
		private int _glyphIndex;

		/// <summary>
		/// Initializes an new instance of GlyphDisplayContext class.
		/// </summary>
		public GlyphDisplayContext()
		{
		}

		/// <summary>
		/// Gets or sets vector glyph definition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GlyphDefinition VectorGlyph
		{
			get
			{
				return this._vectorGlyph;
			}
			set
			{
				this._vectorGlyph = value;
			}
		}

		/// <summary>
		/// Gets or sets bitmap glyph definition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderingSurface BitmapGlyph
		{
			get
			{
				return this._bitmapGlyph;
			}
			set
			{
				this._bitmapGlyph = value;
			}
		}

		/// <summary>
		/// Gets or sets x coordinate of glyph.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double X
		{
			get
			{
				return this._x;
			}
			set
			{
				this._x = value;
			}
		}

		/// <summary>
		/// Gets or sets y coordinate of glyph.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Y
		{
			get
			{
				return this._y;
			}
			set
			{
				this._y = value;
			}
		}

		/// <summary>
		/// Gets or sets glyph index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GlyphIndex
		{
			get
			{
				return this._glyphIndex;
			}
			set
			{
				this._glyphIndex = value;
			}
		}

	}
}
