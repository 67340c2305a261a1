using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Rendering
{
	/// <summary>
	/// Holds one render node and a numeric identity for it.
	/// </summary>
	public class PdfRenderList
	{
		private PdfRenderNode pdfRenderNode;
		/// <summary>
		/// This is zero until it is assigned; the constructor does not set it.
		/// </summary>
		private int pdfRenderNodeRuntimeIdentity;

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

		internal int PdfRenderNodeRuntimeIdentity
		{
			get
			{
				return this.pdfRenderNodeRuntimeIdentity;
			}

			set
			{
				this.pdfRenderNodeRuntimeIdentity = value;
			}
		}
	}
}
