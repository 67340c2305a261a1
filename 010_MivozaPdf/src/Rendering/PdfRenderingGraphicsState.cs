/*
 * Extends the base graphics state with rendering data: stroke and fill patterns, a soft mask, the
 * current render font, glyph display contexts, and the text and text-line matrices. The copy
 * constructor builds a state from an existing one, giving it its own glyph list and new matrix
 * objects while sharing the pattern, font and soft mask references. Each color setter clears the
 * matching pattern, and each pattern setter nulls the matching base color.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Render.NetStandard;
using Mivoza.Pdf.Rendering.Core.Fonts;

namespace Mivoza.Pdf.Rendering
{
	/// <summary>
	/// Stores a complete set of graphics state.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfRenderingGraphicsState : PdfGraphicsState
	{
		private GraphicPattern strokePattern;
		private GraphicPattern fillPattern;
		private GraphicSoftMask softMask;
		private bool textRenderingModeInitialized;
		private int blankPageCount;
		private RenderFont renderFont;
		private List<GlyphDisplayContext> glyphDisplayContextList;
		private PdfMatrix textMatrix;
		private PdfMatrix textLineMatrix;

		internal PdfRenderingGraphicsState() : base()
		{
			this.glyphDisplayContextList = new List<GlyphDisplayContext>();

			this.textMatrix = new PdfMatrix();
			this.textLineMatrix = new PdfMatrix();
		}

		/// <summary>
		/// The source's patterns are read through their properties, and the other fields are read
		/// directly, so the values are taken as stored.
		/// </summary>
		internal PdfRenderingGraphicsState(PdfRenderingGraphicsState sourceState) : base(sourceState)
		{
			this.strokePattern = sourceState.StrokePattern;
			this.fillPattern = sourceState.FillPattern;

			this.renderFont = sourceState.renderFont;

			// A fresh list means contexts added to this state do not appear in the source's list,
			// though the entries themselves are the same objects.
			this.glyphDisplayContextList = new List<GlyphDisplayContext>();
			this.glyphDisplayContextList.AddRange(sourceState.GlyphDisplayContextList);

			// Each matrix is built with new PdfMatrix from the source's matrix, so replacing this
			// state's matrix leaves the source's matrix in place.
			this.textMatrix = new PdfMatrix(sourceState.TextMatrix);
			this.textLineMatrix = new PdfMatrix(sourceState.TextLineMatrix);

			this.textRenderingModeInitialized = sourceState.textRenderingModeInitialized;

			this.softMask = sourceState.softMask;

			this.blankPageCount = sourceState.blankPageCount;
		}

		public override double[] StrokeColor
		{
			get
			{
				return base.StrokeColor;
			}
			set
			{
				base.StrokeColor = value;
				// A plain color replaces any stroke pattern, so the two don't both stay set
				// through this setter.
				this.strokePattern = null;
			}
		}

		public override double[] FillColor
		{
			get
			{
				return base.FillColor;
			}
			set
			{
				base.FillColor = value;
				this.fillPattern = null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicPattern StrokePattern
		{
			get
			{
				return this.strokePattern;
			}
			set
			{
				// The base color is cleared even when the assigned pattern is null, which leaves
				// neither a color nor a pattern set.
				base.StrokeColor = null;
				this.strokePattern = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicPattern FillPattern
		{
			get
			{
				return this.fillPattern;
			}
			set
			{
				base.FillColor = null;
				this.fillPattern = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal GraphicSoftMask SoftMask
		{
			get
			{
				return this.softMask;
			}
			set
			{
				this.softMask = value;
			}
		}

		internal bool TextRenderingModeInitialized
		{
			get
			{
				return this.textRenderingModeInitialized;
			}
			set
			{
				this.textRenderingModeInitialized = value;
			}
		}

		internal int PageBlankCount
		{
			get
			{
				return this.blankPageCount;
			}
			set
			{
				this.blankPageCount = value;
			}
		}

		internal RenderFont RenderFont
		{
			get
			{
				return this.renderFont;
			}
			set
			{
				this.renderFont = value;
			}
		}

		internal List<GlyphDisplayContext> GlyphDisplayContextList
		{
			get
			{
				return this.glyphDisplayContextList;
			}
			set
			{
				this.glyphDisplayContextList = value;
			}
		}

		internal PdfMatrix TextMatrix
		{
			get
			{
				return this.textMatrix;
			}
			set
			{
				this.textMatrix = value;
			}
		}

		internal PdfMatrix TextLineMatrix
		{
			get
			{
				return this.textLineMatrix;
			}
			set
			{
				this.textLineMatrix = value;
			}
		}
	}
}
