namespace Mivoza.Pdf.Graphics.Text
{
	/// <summary>
	/// Represents line of text.
	/// </summary>
	public class PdfTextLine
	{
		string m_text;
		PdfVisualRectangle m_rectangle;

		/// <summary>
		/// Text and rectangle are stored exactly as given. WrapString passes text that has already
		/// been right-trimmed, with a rectangle measured from that trimmed text.
		/// </summary>
		internal PdfTextLine(string text, PdfVisualRectangle rectangle)
		{
			m_text = text;
			m_rectangle = rectangle;
		}

		/// <summary>
		/// Gets line text.
		/// </summary>
		public string Text
		{
			get { return m_text; }
			// The setters are internal, so outside code can read a line but not change it.
			internal set { m_text = value; }
		}

		/// <summary>
		/// Gets text line rectangle.
		/// </summary>
		public PdfVisualRectangle Rectangle
		{
			get { return m_rectangle; }
			internal set { m_rectangle = value; }
		}
	}
}
