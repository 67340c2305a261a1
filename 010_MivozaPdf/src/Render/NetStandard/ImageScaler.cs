/*
 * Resamples a PDF rendering surface to a new size and position with a separable Hermite filter,
 * and keeps saved render states on a stack. ScaleToMatrix reads the scale and offset from an
 * axis-aligned matrix, an axis-swapped matrix, or a plain width and height, and passes them to
 * Scale. Scale works out the covered pixel rectangle and the sub-pixel phases, builds a
 * contribution list per axis and creates a compatible destination surface. It then fills the
 * destination for a 1x1 source, filters along one axis for a one-row or one-column source, or
 * otherwise runs a horizontal pass per source row into a cyclic int buffer followed by a vertical
 * pass per destination row. Every pass reads the same record layout: Entries[i] gives the offset
 * of a record holding the first tap, the tap count and then that many weights.
 */
using System.Collections.Generic;

using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
	/// <summary>
	/// Plain holder for one saved render state: bounds, the surface and mask being drawn to, a
	/// blend mode, a matrix, a clip group id and further int, double and object values; each
	/// property reads and writes its own backing field with no validation.
	/// </summary>
	internal class SavedState
	{
		internal SavedState() : base()
		{
		}

		internal BoundingBox Bounds
		{
			get => this.bounds;
			set => this.bounds = value;
		}

		internal PdfRenderingSurface Surface
		{
			get => this.surface;
			set => this.surface = value;
		}

		internal PdfRenderingSurface Mask
		{
			get => this.mask;
			set => this.mask = value;
		}

		internal Mivoza.Pdf.Graphics.PdfBlendMode CloneDevice
		{
			get => this.propStoreSet;
			set => this.propStoreSet = value;
		}

		internal int UpdateBuilder
		{
			get => this.windowDisposed;
			set => this.windowDisposed = value;
		}

		internal double ResolveDisk
		{
			get => this.sessionHeader;
			set => this.sessionHeader = value;
		}

		internal Mivoza.Pdf.Graphics.PdfMatrix RegisterOptions
		{
			get => this.nameCollection;
			set => this.nameCollection = value;
		}

		internal double ShowActivator
		{
			get => this.propStoreHeader;
			set => this.propStoreHeader = value;
		}

		internal double SelectAssembly
		{
			get => this.activeWrapper;
			set => this.activeWrapper = value;
		}

		internal int ClipGroupId
		{
			get => this.clipGroupId;
			set => this.clipGroupId = value;
		}

		internal object UncheckRegistry
		{
			get => this.currentQuery;
			set => this.currentQuery = value;
		}

		private BoundingBox bounds;

		private PdfRenderingSurface surface;

		private PdfRenderingSurface mask;

		private Mivoza.Pdf.Graphics.PdfBlendMode propStoreSet;

		private int windowDisposed;

		private double sessionHeader;

		private Mivoza.Pdf.Graphics.PdfMatrix nameCollection;

		private double propStoreHeader;

		private double activeWrapper;

		private int clipGroupId;

		private object currentQuery;
	}

	/// <summary>
	/// Thin last-in, first-out wrapper over Stack&lt;SavedState&gt;; Pop and Peek on an empty stack
	/// throw InvalidOperationException as Stack&lt;T&gt; does, so check Count before calling them.
	/// </summary>
	internal class SavedStateStack
	{
		internal SavedStateStack() : base()
		{
			states = new Stack<SavedState>();
		}

		internal int Count => states.Count;

		internal void Push(SavedState state)
		{
			this.states.Push(state);
		}

		internal SavedState Pop()
		{
			return states.Pop();
		}

		internal SavedState Peek()
		{
			return states.Peek();
		}

		private Stack<SavedState> states;
	}

	/// <summary>
	/// Holds no state; every method is static and they share no fields.
	/// </summary>
	internal class ImageScaler
	{
		public ImageScaler() : base()
		{
		}

		/// <summary>
		/// Fits a source surface to a transform. An axis-aligned matrix (only M11 and M22 non-zero)
		/// scales directly, and a swapped matrix (only M12 and M21 non-zero) scales with the axes
		/// exchanged. Any other matrix falls back to a plain scale to width by
		/// height. Returns null when that size is not positive or when filtering fails.
		/// </summary>
		internal static PdfRenderingSurface ScaleToMatrix(PdfRenderingSurface source, Mivoza.Pdf.Graphics.PdfMatrix matrix, int idInitialized, int propStoreSet, int width, int height, bool nameCollection)
		{
			PdfRenderingSurface result = null;
			// Each flag is true when its matrix entry is zero within 1e-8, so tiny rounding noise
			// does not block the axis-aligned or swapped paths.
			bool flag1 = System.Math.Abs(matrix.M11) < 0.00000001;
			bool flag2 = System.Math.Abs(matrix.M12) < 0.00000001;
			bool flag3 = System.Math.Abs(matrix.M21) < 0.00000001;
			bool flag4 = System.Math.Abs(matrix.M22) < 0.00000001;
			// Axis-aligned case: M11 is non-zero and both shear terms are zero. If M22 is zero,
			// control falls through, fails the swapped test because M11 is non-zero, and ends in
			// the width-by-height fallback.
			if (!flag1 & flag2 & flag3)
			{
				if (!flag4)
				{
					// x and y come from TX and TY, the extents from M11 and M22; a negative
					// diagonal entry mirrors that axis inside Scale.
					result = Scale(source, matrix.TX, matrix.TY, matrix.M11, matrix.M22, nameCollection);
					if (result == null)
					{
						return null;
					}
					// On success the matrix's scale and translation entries are replaced with the
					// result surface's width, height, X and Y.
					matrix.M11 = result.Width;
					matrix.M22 = result.Height;
					matrix.TX = result.X;
					matrix.TY = result.Y;
					return result;
				}
			}
			// Swapped case: TY is passed as the horizontal start and TX as the vertical start,
			// with M12 and M21 as the extents.
			if (flag1 & flag4 & !flag2 & !flag3)
			{
				result = Scale(source, matrix.TY, matrix.TX, matrix.M12, matrix.M21, nameCollection);
				if (result == null)
				{
					return null;
				}
				// The exchange is undone on the way out: the result's width and X go to M12 and
				// TY, and its height and Y go to M21 and TX.
				matrix.M12 = result.Width;
				matrix.M21 = result.Height;
				matrix.TY = result.X;
				matrix.TX = result.Y;
				return result;
			}
			// Fallback for any other matrix. With a non-positive width or height, result is still
			// null here and null is returned; otherwise the source is scaled to width by height at
			// the origin, unmirrored.
			if (width <= 0 | height <= 0)
			{
				return result;
			}
			result = Scale(source, 0.0, 0.0, width, height, nameCollection);
			return result;
		}

		/// <summary>
		/// Scales the source to a destination extent starting at (x, y),
		/// sized width by height in destination units. A negative extent mirrors
		/// that axis. The result covers the whole pixels touched, from floor(start) to ceil(end).
		/// </summary>
		internal static PdfRenderingSurface Scale(PdfRenderingSurface source, double x, double y, double width, double height, bool sessionHeader)
		{
			ResamplingFilter filter = ResamplingFilter.HermiteFilter;
			ContributionList rowContributions = null;
			ContributionList columnContributions = null;
			PdfRenderingSurface result = null;
			double v;
			int[] sums = null;
			int left;
			int top;
			int sourceRow;
			int resultWidth;
			int resultHeight;
			int rowLength;
			int bufferedRows;
			int resultRow;
			bool mirrorX = width < 0.0;
			// Mirrored axis: the covered span runs from start minus extent up to start. The
			// sub-pixel phase passed on is measured from the right edge, ceil(start) - start.
			// Example: start 10.2, extent -4 gives left = floor(6.2) = 6, v = 11, phase 0.8 and
			// width 11 - 6 = 5.
			if (mirrorX)
			{
				width = -width;
				left = (int)System.Math.Floor(x - width);
				v = System.Math.Ceiling(x);
				resultWidth = (int)v;
				x = v - x;
				resultWidth -= left;
			}
			else
			{
				// Unmirrored: left is the floor of the start and x becomes the fractional phase.
				// Example: start 10.2 and extent 4 give left 10, phase 0.2 and width ceil(4.2) =
				// 5, covering pixels 10 to 14.
				left = (int)System.Math.Floor(x);
				x -= left;
				resultWidth = (int)System.Math.Ceiling(x + width);
			}
			// The vertical setup follows the horizontal one, except that y ends as the far edge in
			// both branches: the mirrored branch keeps the start, and the unmirrored branch moves
			// y to start plus extent.
			bool mirrorY = height < 0.0;
			if (mirrorY)
			{
				height = -height;
				// Example: start 3.5 and extent -2 give top = floor(1.5) = 1 and height ceil(3.5)
				// - 1 = 3.
				top = (int)System.Math.Floor(y - height);
				resultHeight = (int)System.Math.Ceiling(y) - top;
			}
			else
			{
				// Example: start 3.5 and extent 2 give top 3, end 5.5 and height ceil(5.5) - 3 =
				// 3.
				top = (int)System.Math.Floor(y);
				y += height;
				resultHeight = (int)System.Math.Ceiling(y) - top;
			}
			// The vertical phase is measured back from the ceiling of that far edge, ceil(y) - y;
			// both examples above give 0.5.
			y = System.Math.Ceiling(y) - y;
			// A source one pixel wide needs no horizontal weights, and a null list selects the
			// one-axis paths below. A failed Build returns null before any surface is created.
			if (source.Width == 1)
			{
				columnContributions = null;
			}
			else
			{
				columnContributions = ContributionList.Build(source.Width, x, width, filter, 0, resultWidth, source.ChannelCount, mirrorX);
				if (columnContributions == null)
				{
					return null;
				}
			}
			if (source.Height == 1)
			{
				rowContributions = null;
			}
			else
			{
				rowContributions = ContributionList.Build(source.Height, y, height, filter, 1, resultHeight, source.ChannelCount, mirrorY);
				if (rowContributions == null)
				{
					return null;
				}
			}
			// The destination sits at (left, top) with the covered pixel size, so the integer part
			// of the offset goes into its position and only the fractional phases reach the
			// weights.
			result = source.CreateCompatibleSurface(left, top, resultWidth, resultHeight);
			// A 1x1 source is filled, a one-row source is filtered horizontally only, a one-column
			// source vertically only, and any other source takes the two-pass path.
			if (rowContributions == null)
			{
				if (columnContributions == null)
				{
					FillWithFirstPixel(result, source, resultWidth, resultHeight);
				}
				else
				{
					FilterRowsOnly(result, source, columnContributions, source.Width, resultHeight);
				}
			}
			else if (columnContributions == null)
			{
				FilterColumnsOnly(result, source, rowContributions, source.Height, resultWidth, mirrorY);
			}
			else
			{
				RowResampler rowResampler = null;
				// rowLength is the int count of one horizontally filtered row. bufferedRows is the number of
				// rows the buffer keeps; rows are stored cyclically (row index modulo bufferedRows).
				rowLength = columnContributions.RowIndex * source.ChannelCount;
				bufferedRows = rowContributions.WindowSize;
				// A zero rowLength means no output columns, so the surface is returned as created.
				if (rowLength > 0)
				{
					// Guards rowLength * bufferedRows against int overflow. When the product would overflow,
					// nothing is filtered and the surface comes back unfilled.
					if (bufferedRows < int.MaxValue / rowLength)
					{
						sums = new int[rowLength * bufferedRows];
						// Channel counts 1, 2 and 4 get unrolled resamplers that read a whole tap
						// run at once; any other count uses the generic per-pixel version.
						switch (source.ChannelCount)
						{
							case 1:
							rowResampler = new RowResampler(ResampleRow1);
							break;
							case 2:
							rowResampler = new RowResampler(ResampleRow2);
							break;
							case 4:
							rowResampler = new RowResampler(ResampleRow4);
							break;
							default:
							rowResampler = new RowResampler(ResampleRow);
							break;
						}
						sourceRow = 0;
						resultRow = 0;
						// For each destination row, source rows are filtered horizontally up to
						// the last one its vertical taps reach. sourceRow carries over, so a source row
						// shared by neighbouring destination rows is filtered only once.
						while (resultRow < rowContributions.RowIndex)
						{
							// Entries[resultRow] is the offset of this destination row's record;
							// its first two ints, first source row and tap count, fix how far
							// sourceRow must advance.
							int entry = rowContributions.Entries[resultRow];
							int firstTap = rowContributions.Entries[entry++];
							int tapCount = rowContributions.Entries[entry++];
							for (; sourceRow < firstTap + tapCount; sourceRow++)
							{
								// Source row sourceRow is stored in buffer slot sourceRow %
								// bufferedRows. With mirrorY set, rows are read bottom-up, so row
								// k in filter order is source row Height - 1 - k. The source
								// offset is a flat pixel index: row times source width.
								rowResampler.Invoke(sums, rowLength * (sourceRow % bufferedRows), source, (mirrorY ? source.Height - 1 - sourceRow : sourceRow) * source.Width, columnContributions);
							}
							// The destination row begins at flat pixel resultRow * result.Width,
							// the order that SetNthPixels uses.
							ResampleColumn(result, resultRow * result.Width, sums, rowContributions, rowLength, resultRow, sessionHeader);
							resultRow++;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Fills the whole width by height destination area with pixel (0,0) of the
		/// source. This is only reached for a 1x1 source.
		/// </summary>
		private static void FillWithFirstPixel(PdfRenderingSurface destination, PdfRenderingSurface source, int width, int height)
		{
			// A single pixel-sized buffer is read once and written to every destination pixel.
			byte[] dibBitsDestOffs = new byte[source.ChannelCount];
			int num1 = source.GetPixel(0, 0, dibBitsDestOffs, 0);
			int num2 = 0;
			for (; num2 < height; num2++)
			{
				int left = 0;
				for (; left < width; left++)
				{
					destination.SetPixel(left, num2, dibBitsDestOffs, 0);
				}
			}
		}

		/// <summary>
		/// Horizontal-only filtering of a one-row source: each record yields one pixel of
		/// destination row 0, then that row is copied into every other row. Records are read back
		/// to back from Entries[0], and the accumulator has room for 32 bytes per pixel.
		/// </summary>
		private static void FilterRowsOnly(PdfRenderingSurface destination, PdfRenderingSurface source, ContributionList contributions, int sourceWidth, int height)
		{
			int[] numArray = contributions.Entries;
			int num1 = contributions.Entries[0];
			int num2;
			int num3;
			int num4;
			int index;
			int num5;
			int[] numArray2 = new int[32];
			int num7 = contributions.BytesPerPixel;
			byte[] dibBitsSrcOffs = new byte[num7];
			int num8 = 0;
			// Mirrored: source taps are still read left to right, but results are written from
			// pixel RowIndex - 1 down to 0, reversing the row.
			if (contributions.Mirrored)
			{
				num8 += contributions.RowIndex - 1;
				num4 = contributions.RowIndex;
				for (; num4 > 0; num4--)
				{
					num2 = numArray[num1];
					num1 += 1;
					num3 = numArray[num1];
					num1 += 1;
					index = 0;
					for (; index < num7; index++)
					{
						numArray2[index] = 0;
					}
					while (num3-- > 0)
					{
						// GetNthPixel takes a flat pixel index, which for a one-row source is the
						// column.
						int pixel = source.GetNthPixel(num2, dibBitsSrcOffs, 0);
						index = 0;
						for (; index < num7; index++)
						{
							numArray2[index] += (int)dibBitsSrcOffs[index] * numArray[num1];
						}
						num2++;
						num1++;
					}
					index = 0;
					for (; index < num7; index++)
					{
						// The sum is divided by 256, rounding to nearest by adding 128 first, then
						// clamped to 0..255. Example: a sum of 25700 gives 25828 >> 8 = 100.
						num5 = numArray2[index] + 128 >> 8;
						if (num5 < 0)
						{
							num5 = 0;
						}
						else if (num5 > 255)
						{
							num5 = 255;
						}
						dibBitsSrcOffs[index] = (byte)num5;
					}
					destination.SetNthPixel(num8, dibBitsSrcOffs, 0);
					num8--;
				}
				num8++;
			}
			else
			{
				num4 = contributions.RowIndex;
				for (; num4 > 0; num4--)
				{
					num2 = numArray[num1];
					num1 += 1;
					num3 = numArray[num1];
					num1 += 1;
					index = 0;
					for (; index < num7; index++)
					{
						numArray2[index] = 0;
					}
					while (num3-- > 0)
					{
						int pixel = source.GetNthPixel(num2, dibBitsSrcOffs, 0);
						index = 0;
						for (; index < num7; index++)
						{
							numArray2[index] += (int)dibBitsSrcOffs[index] * numArray[num1];
						}
						num2++;
						num1++;
					}
					index = 0;
					for (; index < num7; index++)
					{
						num5 = numArray2[index] + 128 >> 8;
						if (num5 < 0)
						{
							num5 = 0;
						}
						else if (num5 > 255)
						{
							num5 = 255;
						}
						dibBitsSrcOffs[index] = (byte)num5;
					}
					destination.SetNthPixel(num8, dibBitsSrcOffs, 0);
					num8++;
				}
			}
			// Row 0 is read back as one span and reused for each other row, since every row of a
			// one-row source filters to the same values.
			byte[] dibBitsDestOffs = new byte[destination.Width * destination.ChannelCount];
			destination.GetSpan(0, 0, destination.Width, dibBitsDestOffs, 0);
			// Copies the filtered row 0 into rows height-1 down to 1. A height of 1 copies
			// nothing.
			while ((height -= 1) > 0)
			{
				destination.SetSpan(0, height, destination.Width, dibBitsDestOffs, 0);
			}
		}

		/// <summary>
		/// Vertical-only filtering of a one-pixel-wide source. Each filtered pixel is then
		/// replicated across the destination row, width - 1 more times.
		/// </summary>
		private static void FilterColumnsOnly(PdfRenderingSurface destination, PdfRenderingSurface source, ContributionList contributions, int sourceHeight, int width, bool mirrored)
		{
			int[] numArray1 = contributions.Entries;
			int num1 = contributions.Entries[0];
			int num2;
			int num3;
			int num4;
			int index;
			int num5;
			int[] numArray2 = new int[32];
			int numBytes = source.ChannelCount;
			byte[] dibBitsSrcOffs = new byte[numBytes];
			int num6 = 0;
			if (mirrored)
			{
				// Mirrored case: the record's start index is reflected about the last source row,
				// sourceHeight - 1.
				sourceHeight -= 1;
				width -= 1;
				num4 = contributions.RowIndex;
				for (; num4 > 0; num4--)
				{
					// Taps then walk toward row 0 (num2 decreasing), so the weights meet the
					// source rows in reflected order.
					num2 = numArray1[num1];
					num1 += 1;
					num3 = numArray1[num1];
					num1 += 1;
					num2 = sourceHeight - num2;
					index = 0;
					for (; index < numBytes; index++)
					{
						numArray2[index] = 0;
					}
					while (num3-- > 0)
					{
						int pixel = source.GetNthPixel(num2, dibBitsSrcOffs, 0);
						index = 0;
						for (; index < numBytes; index++)
						{
							numArray2[index] += (int)dibBitsSrcOffs[index] * numArray1[num1];
						}
						num2--;
						num1++;
					}
					index = 0;
					for (; index < numBytes; index++)
					{
						num5 = numArray2[index] + 128 >> 8;
						if (num5 < 0)
						{
							num5 = 0;
						}
						else if (num5 > 255)
						{
							num5 = 255;
						}
						dibBitsSrcOffs[index] = (byte)num5;
					}
					destination.SetNthPixel(num6, dibBitsSrcOffs, 0);
					num6++;
					// width was reduced by one because the first copy of each pixel is written
					// just above; pixels are written in flat order, each filtered pixel followed
					// by its copies, so each record fills one row of width pixels.
					index = width;
					for (; index > 0; index--)
					{
						// Each copy is read from the pixel just written, so the whole row repeats
						// the filtered value.
						int num7 = destination.GetNthPixel(num6 - 1, dibBitsSrcOffs, 0);
						destination.SetNthPixel(num6, dibBitsSrcOffs, 0);
						num6++;
					}
				}
			}
			else
			{
				width -= 1;
				num4 = contributions.RowIndex;
				for (; num4 > 0; num4--)
				{
					num2 = numArray1[num1];
					num1 += 1;
					num3 = numArray1[num1];
					num1 += 1;
					index = 0;
					for (; index < numBytes; index++)
					{
						numArray2[index] = 0;
					}
					while (num3-- > 0)
					{
						// For a one-column source the flat pixel index is the row number.
						int pixel = source.GetNthPixel(num2, dibBitsSrcOffs, 0);
						index = 0;
						for (; index < numBytes; index++)
						{
							numArray2[index] += (int)dibBitsSrcOffs[index] * numArray1[num1];
						}
						num2++;
						num1++;
					}
					index = 0;
					for (; index < numBytes; index++)
					{
						num5 = numArray2[index] + 128 >> 8;
						if (num5 < 0)
						{
							num5 = 0;
						}
						else if (num5 > 255)
						{
							num5 = 255;
						}
						dibBitsSrcOffs[index] = (byte)num5;
					}
					destination.SetNthPixel(num6, dibBitsSrcOffs, 0);
					num6++;
					index = width;
					for (; index > 0; index--)
					{
						int num8 = destination.GetNthPixel(num6 - 1, dibBitsSrcOffs, 0);
						destination.SetNthPixel(num6, dibBitsSrcOffs, 0);
						num6++;
					}
				}
			}
		}

		/// <summary>
		/// Generic horizontal pass for any pixel size. It writes unnormalised per-byte sums, still
		/// scaled by the weights, into buffer starting at offset. Mirroring writes pixels
		/// from the row end backwards.
		/// </summary>
		private static void ResampleRow(int[] buffer, int offset, PdfRenderingSurface surface, int row, ContributionList weights)
		{
			int[] numArray = weights.Entries;
			int num1 = weights.Entries[0];
			int num2;
			int num3;
			int num4;
			int numBytes = weights.BytesPerPixel;
			int num5;
			byte[] dibBitsSrcOffs = new byte[numBytes];
			if (weights.Mirrored)
			{
				// Mirrored: offset starts at the last pixel slot of the row and moves back one
				// pixel per record, so record 0 ends up at the right end.
				offset += (weights.RowIndex - 1) * numBytes;
				num3 = weights.RowIndex;
				for (; num3 > 0; num3--)
				{
					num5 = numArray[num1++];
					num2 = numArray[num1++];
					num4 = 0;
					for (; num4 < numBytes; num4++)
					{
						buffer[offset + num4] = 0;
					}
					// offset walks across the bytes of the pixel and is reset after each tap, so
					// every tap adds into the same slot.
					while (num2-- > 0)
					{
						int pixel = surface.GetNthPixel(row + num5, dibBitsSrcOffs, 0);
						num4 = numBytes;
						for (; num4 > 0; num4--)
						{
							buffer[offset++] += (int)dibBitsSrcOffs[numBytes - num4] * numArray[num1];
						}
						num5++;
						offset -= numBytes;
						num1++;
					}
					offset -= numBytes;
				}
			}
			else
			{
				num3 = weights.RowIndex;
				for (; num3 > 0; num3--)
				{
					num5 = numArray[num1++];
					num2 = numArray[num1++];
					num4 = 0;
					for (; num4 < numBytes; num4++)
					{
						buffer[offset + num4] = 0;
					}
					while (num2-- > 0)
					{
						int pixel = surface.GetNthPixel(row + num5, dibBitsSrcOffs, 0);
						num4 = numBytes;
						for (; num4 > 0; num4--)
						{
							buffer[offset++] += (int)dibBitsSrcOffs[numBytes - num4] * numArray[num1];
						}
						num5++;
						offset -= numBytes;
						num1++;
					}
					offset += numBytes;
				}
			}
		}

		/// <summary>
		/// One byte per pixel. The source run is read with GetNthPixels into a buffer that holds
		/// one full source row.
		/// </summary>
		private static void ResampleRow1(int[] buffer, int offset, PdfRenderingSurface surface, int row, ContributionList weights)
		{
			int[] numArray = weights.Entries;
			int num1 = weights.Entries[0];
			int num2;
			int num3;
			int num4;
			int num5;
			byte[] dibSrcOffs = new byte[weights.BytesPerPixel];
			int num6;
			byte[] dibBitsSrcOffs = new byte[surface.ChannelCount * surface.Width];
			if (weights.Mirrored)
			{
				// Mirrored: offset is set one past the last slot and decremented before each
				// store, so records fill the row from its end.
				offset += weights.RowIndex;
				num3 = weights.RowIndex;
				for (; num3 > 0; num3--)
				{
					num6 = 0;
					num4 = 0;
					num5 = numArray[num1++];
					num2 = numArray[num1++];
					// GetNthPixels copies the record's tapCount pixels into the read buffer from
					// index 0, so tap k is byte k.
					surface.GetNthPixels(row + num5, num2, dibBitsSrcOffs, 0);
					for (; num4 < num2; num4++)
					{
						num6 += (int)dibBitsSrcOffs[num4] * numArray[num1++];
					}
					offset--;
					buffer[offset] = num6;
				}
			}
			else
			{
				num3 = weights.RowIndex;
				for (; num3 > 0; num3--)
				{
					num6 = 0;
					num4 = 0;
					num5 = numArray[num1++];
					num2 = numArray[num1++];
					surface.GetNthPixels(row + num5, num2, dibBitsSrcOffs, 0);
					while (num2-- > 0)
					{
						num6 += (int)dibBitsSrcOffs[num4] * numArray[num1++];
						num4++;
					}
					buffer[offset++] = num6;
				}
			}
		}

		/// <summary>
		/// Two bytes per pixel: each record gives two interleaved sums, one per byte, both using
		/// the same tap weight.
		/// </summary>
		private static void ResampleRow2(int[] buffer, int offset, PdfRenderingSurface surface, int row, ContributionList weights)
		{
			int[] numArray = weights.Entries;
			int num1 = weights.Entries[0];
			int num2;
			int num3;
			int num4;
			int num5;
			byte[] dibSrcOffs = new byte[weights.BytesPerPixel];
			int num6;
			int num7;
			byte[] dibBitsSrcOffs = new byte[surface.ChannelCount * surface.Width];
			if (weights.Mirrored)
			{
				offset += 2 * weights.RowIndex;
				num3 = weights.RowIndex;
				for (; num3 > 0; num3--)
				{
					num6 = 0;
					num7 = 0;
					num4 = 0;
					num5 = numArray[num1++];
					num2 = numArray[num1++];
					surface.GetNthPixels(row + num5, num2, dibBitsSrcOffs, 0);
					for (; num4 < num2; num4++)
					{
						num6 += (int)dibBitsSrcOffs[2 * num4] * numArray[num1];
						num7 += (int)dibBitsSrcOffs[(2 * num4) + 1] * numArray[num1];
						num1++;
					}
					// Mirrored stores run in reverse, second byte first, so the pair keeps its
					// byte order inside the reversed slot.
					offset--;
					buffer[offset] = num7;
					offset--;
					buffer[offset] = num6;
				}
			}
			else
			{
				num3 = weights.RowIndex;
				for (; num3 > 0; num3--)
				{
					num6 = 0;
					num7 = 0;
					num4 = 0;
					num5 = numArray[num1++];
					num2 = numArray[num1++];
					surface.GetNthPixels(row + num5, num2, dibBitsSrcOffs, 0);
					while (num2-- > 0)
					{
						num6 += (int)dibBitsSrcOffs[2 * num4] * numArray[num1];
						num7 += (int)dibBitsSrcOffs[(2 * num4) + 1] * numArray[num1];
						num1++;
						num4++;
					}
					buffer[offset++] = num6;
					buffer[offset++] = num7;
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel with four channel sums. The read buffer holds one full source row.
		/// </summary>
		private static void ResampleRow4(int[] buffer, int offset, PdfRenderingSurface surface, int row, ContributionList weights)
		{
			int[] numArray = weights.Entries;
			int num1 = weights.Entries[0];
			int num2;
			int num3;
			int num4;
			int num5;
			int num6;
			int num7;
			int num8;
			int num9;
			int numBytes = weights.BytesPerPixel;
			int num10;
			byte[] dibSrcOffs = new byte[numBytes];
			byte[] dibBitsSrcOffs = new byte[surface.ChannelCount * surface.Width];
			if (weights.Mirrored)
			{
				// Mirrored: the four sums are stored last to first, as in ResampleRow2, so each
				// pixel keeps its byte order.
				offset += 4 * weights.RowIndex;
				num3 = weights.RowIndex;
				for (; num3 > 0; num3--)
				{
					num9 = 0;
					num8 = num9;
					num7 = num9;
					num6 = num9;
					num4 = 0;
					num10 = numArray[num1++];
					num2 = numArray[num1++];
					surface.GetNthPixels(row + num10, num2, dibBitsSrcOffs, 0);
					for (; num4 < num2; num4++)
					{
						// numBytes is the read stride; pixel k of the run starts at byte k *
						// numBytes.
						num6 += (int)dibBitsSrcOffs[num4 * numBytes] * numArray[num1];
						num7 += (int)dibBitsSrcOffs[(num4 * numBytes) + 1] * numArray[num1];
						num8 += (int)dibBitsSrcOffs[(num4 * numBytes) + 2] * numArray[num1];
						num9 += (int)dibBitsSrcOffs[(num4 * numBytes) + 3] * numArray[num1];
						num1++;
					}
					offset--;
					buffer[offset] = num9;
					offset--;
					buffer[offset] = num8;
					offset--;
					buffer[offset] = num7;
					offset--;
					buffer[offset] = num6;
				}
			}
			else
			{
				num3 = weights.RowIndex;
				for (; num3 > 0; num3--)
				{
					num9 = 0;
					num8 = num9;
					num7 = num9;
					num6 = num9;
					num4 = 0;
					num10 = numArray[num1++];
					num2 = numArray[num1++];
					surface.GetNthPixels(row + num10, num2, dibBitsSrcOffs, 0);
					for (; num4 < num2; num4++)
					{
						num6 += (int)dibBitsSrcOffs[num4 * numBytes] * numArray[num1];
						num7 += (int)dibBitsSrcOffs[(num4 * numBytes) + 1] * numArray[num1];
						num8 += (int)dibBitsSrcOffs[(num4 * numBytes) + 2] * numArray[num1];
						num9 += (int)dibBitsSrcOffs[(num4 * numBytes) + 3] * numArray[num1];
						num1++;
					}
					buffer[offset++] = num6;
					buffer[offset++] = num7;
					buffer[offset++] = num8;
					buffer[offset++] = num9;
				}
			}
		}

		/// <summary>
		/// Vertical pass over the buffered horizontal sums, producing the destination row with
		/// index row. rowLength is the int count of one row. Each output byte combines the
		/// same column from the tap rows, which lie rowLength ints apart.
		/// </summary>
		private static void ResampleColumn(PdfRenderingSurface destination, int firstPixel, int[] sums, ContributionList contributions, int rowLength, int row, bool nameCollection)
		{
			int[] numArray = contributions.Entries;
			// Entries[row] is the offset of this row's record; its first-tap entry is stepped
			// over, and only the tap count and weights are read here.
			int switchCommand = contributions.Entries[row];
			int num1 = 0;
			int length;
			int num2;
			byte[] dibBitsDestOffs = new byte[rowLength];
			int num3 = 0;
			switchCommand++;
			length = numArray[switchCommand];
			switchCommand++;
			// One output byte per int column of the buffer: column num1 is combined over the taps
			// and written to byte num3, and both advance together.
			for (num2 = rowLength; num2 > 0; num2--)
			{
				int[] numArray2 = sums;
				int num4 = num1;
				int num5 = 0;
				int num6 = length;
				int[] numArray3 = numArray;
				int num7 = switchCommand;
				while (num6-- > 0)
				{
					num5 += numArray2[num4] * numArray3[num7];
					num7++;
					num4 += rowLength;
				}
				// Each value carries the weights of both passes, so adding 32768 and shifting
				// right 16 divides by 65536 with rounding before the clamp. Example: 6,553,600
				// gives 6,586,368 >> 16 = 100.
				num5 = num5 + 32768 >> 16;
				if (num5 < 0)
				{
					num5 = 0;
				}
				else if (num5 > 255)
				{
					num5 = 255;
				}
				dibBitsDestOffs[num3] = (byte)num5;
				num3++;
				num1++;
			}
			// rowLength was built as the output pixel count times ChannelCount, so the division
			// gives the number of pixels in the destination row.
			destination.SetNthPixels(firstPixel, rowLength / destination.ChannelCount, dibBitsDestOffs, 0);
		}
	}
}
