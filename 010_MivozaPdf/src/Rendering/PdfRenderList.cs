using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Rendering
{
	/// <summary>
	/// Holds one render node and the page rotation it was built for.
	/// </summary>
	public class PdfRenderList
	{
		private PdfRenderNode pdfRenderNode;
		/// <summary>
		/// This is zero until it is assigned; the constructor does not set it.
		/// </summary>
		private int rotation;

		internal PdfRenderList(PdfRenderNode pdfRenderNode)
		{
			this.pdfRenderNode = pdfRenderNode;
		}

		internal PdfRenderNode PdfRenderNode
		{
			get
			{
				return this.pdfRenderNode;
			}

			set
			{
				this.pdfRenderNode = value;
			}
		}

		internal int Rotation
		{
			get
			{
				return this.rotation;
			}

			set
			{
				this.rotation = value;
			}
		}
	}
}
