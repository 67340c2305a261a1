namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Provides formatting properties used to format table's columns.
	/// </summary>
	public class PdfFlowTableColumn
	{
		#region Private Fields
		private double m_width = 0;
		private bool m_widthIsRelativeToTable = false;
		private Graphics.PdfGraphicAlign m_horizontalAlign = Graphics.PdfGraphicAlign.Near;
		private Graphics.PdfGraphicAlign m_verticalAlign = Graphics.PdfGraphicAlign.Near;
		private Graphics.PdfBrush m_background = null;
		#endregion


		#region Construction
		/// <summary>
		/// Initializes a new instance of the PdfFlowTableColumn class.
		/// </summary>
		public PdfFlowTableColumn()
			: this(0)
		{

		}

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableColumn class.
		/// </summary>
		/// <param name="source">The PdfFlowTableColumn source object used to initialize new instance of object.</param>
		public PdfFlowTableColumn(PdfFlowTableColumn source)
		{
			m_width = source.m_width;
			m_widthIsRelativeToTable = source.m_widthIsRelativeToTable;
			m_horizontalAlign = source.m_horizontalAlign;
			m_verticalAlign = source.m_verticalAlign;
			m_background = source.m_background;
		}

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableColumn class.
		/// </summary>
		/// <param name="width">The initial width of the column.</param>
		public PdfFlowTableColumn(double width)
			: this(width, false)
		{

		}

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableColumn class.
		/// </summary>
		/// <param name="width">The initial width of the column.</param>
		/// <param name="widthIsRelativeToTable">If true specified width is calculated as relative value, otherwise width is absolute.</param>
		public PdfFlowTableColumn(double width, bool widthIsRelativeToTable)
			: this(width, Graphics.PdfGraphicAlign.Near, Graphics.PdfGraphicAlign.Near, null)
		{
			m_widthIsRelativeToTable = widthIsRelativeToTable;
		}

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableColumn class.
		/// </summary>
		/// <param name="width">The initial width of the column.</param>
		/// <param name="horizontalAlign">The initial horizontal alignment of the column.</param>
		/// <param name="verticalAlign">The initial vertical alignement of the column.</param>
		/// <param name="background">The initial background of the column.</param>
		public PdfFlowTableColumn(double width, Graphics.PdfGraphicAlign horizontalAlign, Graphics.PdfGraphicAlign verticalAlign, Graphics.PdfBrush background)
		{
			// Width is not checked; zero and negative values are stored as given.
			m_width = width;
			m_widthIsRelativeToTable = false;
			m_horizontalAlign = horizontalAlign;
			m_verticalAlign = verticalAlign;
			m_background = background;
		}
		#endregion


		#region Public Properties
		/// <summary>
		/// Gets or sets the absolute or relative (if WidthIsRelativeToTable is true) width of the column. 
		/// </summary>
		public double Width
		{
			get
			{
				return m_width;
			}
			set
			{
				m_width = value;
			}
		}

		/// <summary>
		/// Gets or sets a value specifying whether the Width property of the column is absolute or relative.
		/// </summary>
		public bool WidthIsRelativeToTable
		{
			get
			{
				return m_widthIsRelativeToTable;
			}
			set
			{
				m_widthIsRelativeToTable = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies how to horizontally align column content.
		/// </summary>
		public Graphics.PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return m_horizontalAlign;
			}
			set
			{
				m_horizontalAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies how to vertically align column content.
		/// </summary>
		public Graphics.PdfGraphicAlign VerticalAlign
		{
			get
			{
				return m_verticalAlign;
			}
			set
			{
				m_verticalAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets background used to fill the column background if is not overridden in TableRow or in TableCell.
		/// </summary>
		public Graphics.PdfBrush Background
		{
			get
			{
				return m_background;
			}
			set
			{
				m_background = value;
			}
		}
		#endregion



	}
}
