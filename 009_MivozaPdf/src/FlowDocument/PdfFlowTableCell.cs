namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Provides basic functionality for table's cell.
	/// </summary>
	public abstract class PdfFlowTableCell
	{

		#region Private Fields
		private PdfFlowTableRow m_row;
		private Graphics.PdfBrush m_background = null;
		private PdfFlowContentMargins m_innerMargins = new PdfFlowContentMargins();
		private uint m_rowSpan = 1;
		private uint m_colSpan = 1;
		private Graphics.PdfGraphicAlign m_horizontalAlign = Graphics.PdfGraphicAlign.Near;
		private Graphics.PdfGraphicAlign m_verticalAlign = Graphics.PdfGraphicAlign.Near;
		private bool m_horizontalAlignSet;
		private bool m_verticalAlignSet;
		private PdfFlowContentBorders m_borders;
		private bool m_bordersSet;
		private bool m_suppressed = false;

		#endregion

		#region Protected Fields
		/// <summary>
		/// Width at which cellHeight was last computed; -1 matches no width, so the first
		/// measurement is never taken as already done.
		/// </summary>
		protected double widthForCellHeight = -1;
		/// <summary>
		/// Height cached for widthForCellHeight; the base GetHeight returns it unchanged whatever
		/// width is passed.
		/// </summary>
		protected double cellHeight = 0;
		#endregion


		#region Construction
		/// <summary>
		/// Initializes a new instance of the PdfFlowTableCell class.
		/// </summary>
		public PdfFlowTableCell()
		{

		}
		#endregion


		#region Internal Properties
		/// <summary>
		/// Suppressed cells produce no content; subclasses may add further conditions.
		/// </summary>
		internal virtual bool HasContent
		{
			get
			{
				return !m_suppressed;
			}
		}
		#endregion


		#region Public Properties

		/// <summary>
		/// Gets the Row that contains the TableCell.
		/// </summary>
		public PdfFlowTableRow Row
		{
			get
			{
				return m_row;
			}
			internal set
			{
				m_row = value;
			}
		}

		/// <summary>
		/// Gets or sets background used to fill cell in table.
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

		/// <summary>
		/// Gets or sets the minimum measurements between the cell boundaries and the cell contents.
		/// </summary>
		public PdfFlowContentMargins InnerMargins
		{
			get
			{
				return m_innerMargins;
			}
			// Null is refused so that code reading InnerMargins never has to check it.
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("InnerMargins");
				}

				m_innerMargins = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how many rows the table cell should expand to.
		/// </summary>
		public uint RowSpan
		{
			get
			{
				return m_rowSpan;
			}
			// Spans are unsigned, so the check only refuses zero; the smallest span is 1.
			set
			{
				if (value < 1)
				{
					throw new System.ArgumentOutOfRangeException("RowSpan cannot be less than 1.");
				}

				m_rowSpan = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how many columns the table cell should expand to.
		/// </summary>
		public uint ColSpan
		{
			get
			{
				return m_colSpan;
			}
			set
			{
				if (value < 1)
				{
					throw new System.ArgumentOutOfRangeException("ColSpan cannot be less than 1.");
				}

				m_colSpan = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies how to horizontally align cell content.
		/// </summary>
		public Graphics.PdfGraphicAlign HorizontalAlign
		{
			get
			{
				return m_horizontalAlign;
			}
			// Setting the value, even to Near, marks it as set, so UncheckNode uses it instead of
			// the column's alignment.
			set
			{
				m_horizontalAlign = value;
				m_horizontalAlignSet = true;
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies how to vertically align cell content.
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
				m_verticalAlignSet = true;
			}
		}

		/// <summary>
		/// Exposes the flag that says HorizontalAlign was set explicitly; clearing it makes the
		/// cell follow its column again.
		/// </summary>
		internal bool HorizontalAlignSet
		{
			get
			{
				return m_horizontalAlignSet;
			}
			set
			{
				m_horizontalAlignSet = value;
			}
		}

		/// <summary>
		/// Exposes the flag that says VerticalAlign was set explicitly.
		/// </summary>
		internal bool VerticalAlignSet
		{
			get
			{
				return m_verticalAlignSet;
			}
			set
			{
				m_verticalAlignSet = value;
			}
		}

		/// <summary>
		/// Gets or sets a PdfFlowContentBorders object that represents the cell borders.
		/// </summary>
		public PdfFlowContentBorders Borders
		{
			get
			{
				return m_borders;
			}
			// Assigning null still marks the borders as set, which stops the four pen lookups from
			// falling back to the table border.
			set
			{
				m_borders = value;
				m_bordersSet = true;
			}
		}

		internal bool BordersSet
		{
			get
			{
				return m_bordersSet;
			}
			set
			{
				m_bordersSet = value;
			}
		}

		internal bool Suppressed
		{
			get
			{
				return m_suppressed;
			}
			set
			{
				m_suppressed = value;
			}
		}
		#endregion


		#region Internal Methods
		/// <summary>
		/// Returns a copy of the cell.
		/// </summary>
		internal abstract PdfFlowTableCell Copy();

		/// <summary>
		/// Returns a copy of the cell without its content, for the part of a split row that holds
		/// nothing of it.
		/// </summary>
		internal abstract PdfFlowTableCell CopyWithoutContent();

		/// <summary>
		/// Splits the cell into the part that fits the height and the rest; null when it cannot
		/// be split there.
		/// </summary>
		internal abstract PdfFlowTableCell[] Split(double width, double height);

		internal virtual double GetHeight(double width)
		{
			return cellHeight;
		}

		/// <summary>
		/// Draws nothing here; derived cells supply their own content drawing.
		/// </summary>
		internal virtual void DrawContent(Graphics.PdfGraphics graphics, int columnIndex, double x, double y, double width, double height)
		{
			//don't do anything
		}

		internal void DrawBackground(Graphics.PdfGraphics graphics, int columnIndex, double x, double y, double width, double height)
		{
			Graphics.PdfBrush cellBackground = GetBackground(columnIndex);

			if (cellBackground != null)
			{
				graphics.DrawRectangle(cellBackground, x, y, width, height);
			}
		}

		/// <summary>
		/// When all four pens are the same non-null instance, a single rectangle is drawn;
		/// otherwise each side is drawn as its own line.
		/// </summary>
		internal void DrawBorders(Graphics.PdfGraphics graphics, Graphics.PdfPen topPen, Graphics.PdfPen rightPen, Graphics.PdfPen bottomPen, Graphics.PdfPen leftPen, double x, double y, double width, double height)
		{

			if (topPen != null &&
				topPen == rightPen &&
				rightPen == bottomPen &&
				bottomPen == leftPen &&
				leftPen == topPen)
			{
				graphics.DrawRectangle(topPen, x, y, width, height);
			}
			else
			{
				double leftBorderOffsetByHalf;
				double topBorderOffsetByHalf;

				if (topPen != null)
				{
					graphics.DrawLine(topPen, x, y, x + width, y);
					// Half the top pen width, used to push the butt-capped vertical lines up so
					// they meet the top line; a pen of width 2 gives 1.
					leftBorderOffsetByHalf = topPen.Width / 2;
				}
				else
				{
					leftBorderOffsetByHalf = 0;
				}

				if (bottomPen != null)
				{
					graphics.DrawLine(bottomPen, x + width, y + height, x, y + height);
					// Half the bottom pen width, used to push the vertical lines down to meet the
					// bottom line.
					topBorderOffsetByHalf = bottomPen.Width / 2;
				}
				else
				{
					topBorderOffsetByHalf = 0;
				}

				if (rightPen != null)
				{
					double rightBorderOffsetByHalf;
					double bottomBorderOffsetByHalf;

					// Round or square caps already reach past the line end, so only butt-capped
					// lines are extended.
					if (rightPen.LineCap != Graphics.PdfLineCap.Flat)
					{
						//calculate offsets by half only for borders with butt line cap
						rightBorderOffsetByHalf = 0;
						bottomBorderOffsetByHalf = 0;
					}
					else
					{
						rightBorderOffsetByHalf = leftBorderOffsetByHalf;
						bottomBorderOffsetByHalf = topBorderOffsetByHalf;
					}

					graphics.DrawLine(rightPen, x + width, y - rightBorderOffsetByHalf, x + width, y + height + bottomBorderOffsetByHalf);
				}

				if (leftPen != null)
				{
					double rightBorderOffsetByHalf;
					double bottomBorderOffsetByHalf;

					if (leftPen.LineCap != Graphics.PdfLineCap.Flat)
					{
						//calculate offsets by half only for borders with butt line cap
						rightBorderOffsetByHalf = 0;
						bottomBorderOffsetByHalf = 0;
					}
					else
					{
						rightBorderOffsetByHalf = leftBorderOffsetByHalf;
						bottomBorderOffsetByHalf = topBorderOffsetByHalf;
					}

					graphics.DrawLine(leftPen, x, y + height + bottomBorderOffsetByHalf, x, y - rightBorderOffsetByHalf);
				}
			}

		}

		/// <summary>
		/// Throws when the cell is not in a row or the row has no table.
		/// </summary>
		internal int GetColumnPosition()
		{
			return m_row.Table.GetColumnPosition(this);
		}

		/// <summary>
		/// Top pen: the cell's own Top if set, otherwise the table border, unless the borders
		/// object's flag or an explicit null Borders turns the fallback off. The other three pen
		/// lookups follow the same order.
		/// </summary>
		internal Graphics.PdfPen GetTopPen()
		{
			Graphics.PdfPen result = null;

			if (m_borders != null)
			{
				if (m_borders.Top != null)
				{
					result = m_borders.Top;
				}
				else if (m_borders.Top == null && !m_borders.DrawTop)
				{
					if (m_row != null)
					{
						if (m_row.Table != null)
						{
							result = m_row.Table.Border;
						}
					}
				}
			}
			else if (!m_bordersSet)
			{
				if (m_row != null)
				{
					if (m_row.Table != null)
					{
						result = m_row.Table.Border;
					}
				}
			}

			return result;
		}

		internal Graphics.PdfPen GetRightPen()
		{
			Graphics.PdfPen result = null;

			if (m_borders != null)
			{
				if (m_borders.Right != null)
				{
					result = m_borders.Right;
				}
				else if (m_borders.Right == null && !m_borders.DrawRight)
				{
					if (m_row != null && m_row.Table != null)
					{
						result = m_row.Table.Border;
					}
				}
			}
			else if (!m_bordersSet)
			{
				if (m_row != null && m_row.Table != null)
				{
					result = m_row.Table.Border;
				}
			}

			return result;
		}

		internal Graphics.PdfPen GetBottomPen()
		{
			Graphics.PdfPen result = null;

			if (m_borders != null)
			{
				if (m_borders.Bottom != null)
				{
					result = m_borders.Bottom;
				}
				else if (m_borders.Bottom == null && !m_borders.DrawBottom)
				{
					if (m_row != null)
					{
						if (m_row.Table != null)
						{
							result = m_row.Table.Border;
						}
					}
				}
			}
			else if (!m_bordersSet)
			{
				if (m_row != null)
				{
					if (m_row.Table != null)
					{
						result = m_row.Table.Border;
					}
				}
			}

			return result;
		}

		internal Graphics.PdfPen GetLeftPen()
		{
			Graphics.PdfPen result = null;

			if (m_borders != null)
			{
				if (m_borders.Left != null)
				{
					result = m_borders.Left;
				}
				else if (m_borders.Left == null && !m_borders.DrawLeft)
				{
					if (m_row != null)
					{
						if (m_row.Table != null)
						{
							result = m_row.Table.Border;
						}
					}
				}
			}
			else if (!m_bordersSet)
			{
				if (m_row != null)
				{
					if (m_row.Table != null)
					{
						result = m_row.Table.Border;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Background order is cell, then row, then column. With a row but no table this throws,
		/// and columnIndex must be inside Columns.
		/// </summary>
		internal Graphics.PdfBrush GetBackground(int columnIndex)
		{
			Graphics.PdfBrush result = m_background;

			if (result == null)
			{
				if (m_row != null)
				{
					result = m_row.Background;

					if (result == null)
					{
						result = m_row.Table.Columns[columnIndex].Background;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Cell alignment wins only when set explicitly; otherwise the column's is used, and Near
		/// when there is no row or table.
		/// </summary>
		internal Graphics.PdfGraphicAlign UncheckNode(int columnIndex)
		{
			Graphics.PdfGraphicAlign result = Graphics.PdfGraphicAlign.Near;

			if (m_horizontalAlignSet)
			{
				result = m_horizontalAlign;
			}
			else
			{
				if (m_row != null)
				{
					if (m_row.Table != null)
					{
						result = m_row.Table.Columns[columnIndex].HorizontalAlign;
					}
				}
			}

			return result;
		}

		internal Graphics.PdfGraphicAlign GetVerticalAlign(int columnIndex)
		{
			Graphics.PdfGraphicAlign result = Graphics.PdfGraphicAlign.Near;

			if (m_verticalAlignSet)
			{
				result = m_verticalAlign;
			}
			else
			{
				if (m_row != null)
				{
					if (m_row.Table != null)
					{
						result = m_row.Table.Columns[columnIndex].VerticalAlign;
					}
				}
			}

			return result;
		}


		#endregion



	}
}
