using System;
using System.IO;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// A document that lays out its contents one after the other down the pages, starting a new
	/// page when a content does not fit (splitting text and tables across pages).
	/// </summary>
	public class PdfFlowDocument
	{
		private PdfFixedDocument document = new PdfFixedDocument();
		private PdfFlowPageDefaults pageDefaults = new PdfFlowPageDefaults();
		private PdfPage currentPage;
		private double currentTop;

		/// <summary>
		/// Raised when a page is created, before anything is drawn on it.
		/// </summary>
		public event EventHandler<PdfFlowPageCreatedEventArgs> PageCreated;

		/// <summary>
		/// Gets the size and margins of new pages.
		/// </summary>
		public PdfFlowPageDefaults PageDefaults
		{
			get { return pageDefaults; }
		}

		/// <summary>
		/// Gets the document the pages are made in.
		/// </summary>
		public PdfFixedDocument Document
		{
			get { return document; }
		}

		/// <summary>
		/// Lays out the content after the contents added before and draws it.
		/// </summary>
		public void AddContent(PdfFlowContent content)
		{
			if (content == null)
			{
				throw new ArgumentNullException("content");
			}
			content.BeginLayout();
			bool freshPage = false;
			while (true)
			{
				if (currentPage == null)
				{
					NewPage();
					freshPage = true;
				}
				PdfFlowContentMargins margins = pageDefaults.Margins;
				double left = margins.Left;
				double width = currentPage.Width - margins.Left - margins.Right;
				double height = currentPage.Height - margins.Bottom - currentTop;
				PdfVisualRectangle[] sizes = { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
				double usedHeight = 0;
				int result = content.LayoutNext(left, currentTop, width, height, sizes, ref usedHeight);
				if (result == 1)
				{
					content.DrawLaidOutPart(currentPage.Graphics, left, currentTop, width, height, sizes);
					currentTop += usedHeight;
					return;
				}
				if (result == 0)
				{
					content.DrawLaidOutPart(currentPage.Graphics, left, currentTop, width, height, sizes);
					currentPage = null;
					continue;
				}
				if (freshPage)
				{
					// Not even an empty page holds it: it is left out.
					return;
				}
				currentPage = null;
			}
		}

		/// <summary>
		/// Ends the current page; the next content starts on a new page.
		/// </summary>
		public void CloseCurrentPage()
		{
			currentPage = null;
		}

		public void Save(Stream stream)
		{
			document.Save(stream);
		}

		public void Save(string fileName)
		{
			document.Save(fileName);
		}

		private void NewPage()
		{
			currentPage = new PdfPage();
			currentPage.Width = pageDefaults.Width;
			currentPage.Height = pageDefaults.Height;
			document.Pages.Add(currentPage);
			currentTop = pageDefaults.Margins.Top;
			if (PageCreated != null)
			{
				PageCreated(this, new PdfFlowPageCreatedEventArgs(currentPage, pageDefaults));
			}
		}
	}
}
