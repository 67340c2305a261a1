/*
 * Holds the visual data of one drawable as setter and getter pairs. It covers paints chosen by
 * PAINT name and read back both as SKPaint and as name, size, starting and standard positions,
 * line color, visibility, and the CLICKTYPE areas that count for selection and for drag and drop.
 */
using System;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;

namespace SketchChim.SCDrawables
{
	public interface ISCBaseDrawableData
	{
		bool Changed { get; set; }

		void SetFillPaint(PAINT fillPaintName);
		void SetBorderPaint(PAINT borderPaintName);

		void SetWidth(Single width);
		void SetHeight(Single height);
		void SetSize(SCSize size);

		void SetStartingPosition(SCPoint p);
		void SetLineColor(SKColor color);

		void SetStandardX(Single x);
		void SetStandardY(Single y);
		void SetStartingX(Single x);
		void SetStartingY(Single y);

		void SetInvisible(Boolean invisible, INVISIBILITY_TYPE invType = INVISIBILITY_TYPE.DEFAULT);

		/// <summary>
		/// CLICKTYPE is a flags enum, so Border | Area selects both zones at once.
		/// </summary>
		void SetSelectionArea(CLICKTYPE ctype);

		void SetDragDropArea(CLICKTYPE ctype);

		Boolean IsInvisible();

		Single GetWidth();
		Single GetHeight();
		Single GetStartingX();
		Single GetStartingY();
		SCSize GetSize();
		SKColor GetLineColor();
		SCPoint GetStartingPosition();
		SCPoint GetStandardPosition();
		SKPaint GetFillPaint();
		SKPaint GetBorderPaint();
		PAINT GetFillPaintName();
		PAINT GetBorderPaintName();
		Positioning GetPositioning();
		ViewType GetVt();
		CLICKTYPE GetDragDropArea();
		CLICKTYPE GetSelectionArea();
	}
}
