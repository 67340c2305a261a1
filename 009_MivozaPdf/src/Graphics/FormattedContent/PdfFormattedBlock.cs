namespace Mivoza.Pdf.Graphics.FormattedContent
{
	/// <summary>
	/// Base of paragraph content blocks; defaults report zero size and no merging, and the setter
	/// of LayoutWidth ignores values.
	/// </summary>
	public abstract class PdfFormattedBlock
	{
		public PdfFormattedBlock()
		{
		}

		internal virtual double Height => 0.0;

		internal virtual double Ascent => Height;

		internal virtual double Width => 0.0;

		internal virtual double LayoutWidth
		{
			get
			{
				return Width;
			}
			set
			{
			}
		}

		internal virtual bool IsStretchable => false;

		/// <summary>
		/// Subclasses return true when the given block can be merged into this one; Merge
		/// then performs the merge.
		/// </summary>
		internal virtual bool CanMerge(PdfFormattedBlock block)
		{
			return false;
		}

		internal virtual void Merge(PdfFormattedBlock block)
		{
		}
	}
}
