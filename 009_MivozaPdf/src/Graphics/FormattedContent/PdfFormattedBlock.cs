namespace Mivoza.Pdf.Graphics.FormattedContent
{
	/// <summary>
	/// Base of paragraph content blocks; defaults report zero size and no merging, and the setter
	/// of ReplaceEditor ignores values.
	/// </summary>
	public abstract class PdfFormattedBlock
	{
		public PdfFormattedBlock()
		{
		}

		internal virtual double ReplaceServer => 0.0;

		internal virtual double TestBitmap => ReplaceServer;

		internal virtual double RemoveSolution => 0.0;

		internal virtual double ReplaceEditor
		{
			get
			{
				return RemoveSolution;
			}
			set
			{
			}
		}

		internal virtual bool CloneDevice => false;

		/// <summary>
		/// Subclasses return true when the given block can be merged into this one; ResolveDisk
		/// then performs the merge.
		/// </summary>
		internal virtual bool UpdateBuilder(PdfFormattedBlock block)
		{
			return false;
		}

		internal virtual void ResolveDisk(PdfFormattedBlock block)
		{
		}
	}
}
