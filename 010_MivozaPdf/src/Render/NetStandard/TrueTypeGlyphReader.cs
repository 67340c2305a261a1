/*
 * Turns TrueType glyf-table outlines into GraphicPath objects scaled to one unit per em. ReadGlyph
 * finds a glyph through the font's offset table and reads its contour count. A positive count
 * sends it to ReadSimpleGlyph; otherwise ReadCompositeGlyph decodes every component record and
 * then calls ReadSimpleGlyph once per component with that component's matrix. ReadSimpleGlyph
 * decodes flags and delta-encoded coordinates and hands them to BuildPath, which emits lines and
 * curves for each contour. All methods share the font's GlyfStream position and one scratch
 * buffer, so calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Fonts.TrueType;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.Fonts;
using Mivoza.Pdf.Services;

namespace Mivoza.Pdf.Render.NetStandard
{
	internal class TrueTypeGlyphReader
	{
		/// <summary>
		/// Scratch space of 32 bytes handed to every PdfNumberReader call that reads a short,
		/// ushort or F2Dot14 value.
		/// </summary>
		private byte[] buffer;
		private TrueTypeFontProgram fontData;

		internal TrueTypeGlyphReader(TrueTypeFontProgram fontData)
		{
			this.fontData = fontData;
			this.buffer = new byte[2*16];
		}

		internal GlyphDefinition ReadGlyph(int glyphIndex)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();
			// Any exception from a truncated or malformed stream is swallowed, and the caller gets
			// whatever paths were added before it.
			try
			{
				// A glyph's length is the next offset minus its own, so the highest usable index
				// is Length - 2; an out-of-range index or missing offsets yields an empty glyph.
				if (glyphIndex >= 0 && this.fontData.GlyphOffsets != null && glyphIndex < this.fontData.GlyphOffsets.Length - 1)
				{
					int glyphOffset = this.fontData.GlyphOffsets[glyphIndex];
					int glyphLength = this.fontData.GlyphOffsets[glyphIndex + 1] - glyphOffset;
					// The header is ten bytes (contour count plus four bounding-box shorts), so a
					// glyph of ten bytes or fewer has no outline and stays empty.
					if (glyphLength > 10)
					{
						this.fontData.GlyfStream.Seek(this.fontData.GlyphOffsets[glyphIndex], SeekOrigin.Begin);
						short contourCount = PdfNumberReader.ReadShort(this.fontData.GlyfStream, this.buffer);
						// Scales font units down by UnitsPerEm. For example, with UnitsPerEm
						// 2048 a coordinate of 1024 becomes 0.5.
						PdfMatrix scaleMatrix = new PdfMatrix(1.0 / this.fontData.UnitsPerEm, 0.0, 0.0, 1.0 / this.fontData.UnitsPerEm, 0.0, 0.0);
						// Zero or a negative count goes to the composite reader, which continues
						// from the position just after the count.
						if (contourCount > 0)
						{
							this.fontData.GlyfStream.Seek(-2L, SeekOrigin.Current);
							this.ReadSimpleGlyph(glyphIndex, glyphDefinition, null);
						}
						else
						{
							this.ReadCompositeGlyph(glyphDefinition);
						}
						// Scaling runs last, so component offsets and matrices are applied in font
						// units before the division by UnitsPerEm.
						for (int i = 0; i < glyphDefinition.Paths.Count; i++)
						{
							glyphDefinition.Paths[i].TransformPath(scaleMatrix);
						}
					}
				}
			}
			catch
			{
			}
			return glyphDefinition;
		}

		/// <summary>
		/// Appends one path for the simple glyph at glyphIndex, mapping its points through
		/// transform when one is given. Because it seeks on its own, it also serves composite
		/// components; a glyph that is too short or has a non-positive contour count adds nothing.
		/// </summary>
		private void ReadSimpleGlyph(int glyphIndex, GlyphDefinition glyph, PdfMatrix transform)
		{
			MemoryStream stream = this.fontData.GlyfStream;
			if (glyphIndex < 0 || glyphIndex >= this.fontData.GlyphOffsets.Length - 1 || this.fontData.GlyphOffsets[glyphIndex + 1] - this.fontData.GlyphOffsets[glyphIndex] <= 10)
			{
				return;
			}
			this.fontData.GlyfStream.Seek(this.fontData.GlyphOffsets[glyphIndex], SeekOrigin.Begin);
			short contourCount = PdfNumberReader.ReadShort(this.fontData.GlyfStream, this.buffer);
			if (contourCount <= 0)
			{
				return;
			}
			short xMin = PdfNumberReader.ReadShort(this.fontData.GlyfStream, this.buffer);
			short yMin = PdfNumberReader.ReadShort(this.fontData.GlyfStream, this.buffer);
			short xMax = PdfNumberReader.ReadShort(this.fontData.GlyfStream, this.buffer);
			short yMax = PdfNumberReader.ReadShort(this.fontData.GlyfStream, this.buffer);
			PdfPoint[] phantomPoints = new PdfPoint[]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};
			int i = 0;
			// Each entry is the index of a contour's last point, so the final entry plus one is
			// the point count; endPoints {3, 9} give 10 points, with contour 0 at 0..3 and contour
			// 1 at 4..9.
			ushort[] endPoints = new ushort[(int)contourCount];
			i = 0;
			while (i < (int)contourCount)
			{
				endPoints[i] = PdfNumberReader.ReadUShort(stream, this.buffer);
				i++;
			}
			int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);
			// Hinting instructions are skipped; only the outline is read.
			stream.Seek(instructionLength, SeekOrigin.Current);
			int pointCount = endPoints[endPoints.Length - 1] + 1;
			// The four extra slots receive the phantom points after decoding.
			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];
			i = 0;
			while (i < pointCount)
			{
				flags[i] = (byte)PdfNumberReader.ReadByte(stream);
				points[i] = new PdfPoint();
				// Flag 8 means the next byte repeats this flag for that many following points; a
				// repeat byte of 3 covers four points in all, and the break keeps a large count
				// from running past pointCount.
				if ((flags[i] & 8) == 8)
				{
					for (byte repeatCount = (byte)PdfNumberReader.ReadByte(stream); repeatCount > 0; repeatCount -= 1)
					{
						i++;
						if (i >= pointCount)
						{
							break;
						}
						flags[i] = flags[i - 1];
						points[i] = new PdfPoint();
					}
				}
				i++;
			}
			int delta = 0;
			int coordinate = 0;
			// Flag 2 marks a one-byte X delta that is positive when flag 16 is set. Without flag
			// 2, a set flag 16 repeats the previous X and a clear one reads a signed 16-bit delta.
			// Deltas accumulate: 100, -30, 0 give X values 100, 70, 70.
			for (i = 0; i < pointCount; i++)
			{
				delta = 0;
				if ((flags[i] & 2) != 0)
				{
					delta = PdfNumberReader.ReadByte(stream);
					if ((flags[i] & 16) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[i] & 16) == 0)
				{
					delta = (int)PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[i].X = (double)coordinate;
				// 237 clears bits 2 and 16, so afterwards the low two bits hold only the on-curve
				// bit that BuildPath reads as the point type.
				flags[i] &= 237;
			}
			delta = 0;
			coordinate = 0;
			for (i = 0; i < pointCount; i++)
			{
				delta = 0;
				// Y uses the same scheme with bits 4 and 32 in place of 2 and 16.
				if ((flags[i] & 4) != 0)
				{
					delta = PdfNumberReader.ReadByte(stream);
					if ((flags[i] & 32) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[i] & 32) == 0)
				{
					delta = (int)PdfNumberReader.ReadShort(stream, this.buffer);
				}
				coordinate += delta;
				points[i].Y = (double)coordinate;
				flags[i] &= 237;
			}
			// Phantom points go after the real points, so they get the shift and the transform,
			// but BuildPath only indexes up to the contour end points.
			Array.Copy(phantomPoints, 0, points, pointCount, 4);
			pointCount += 4;
			if (phantomPoints[0].X != 0.0)
			{
				double offsetX = phantomPoints[0].X;
				for (i = 0; i < pointCount; i++)
				{
					points[i].X -= offsetX;
				}
			}
			bool hasTransform = transform != null;
			if (hasTransform)
			{
				transform.TransformPoints(points);
			}
			// A failure in BuildPath is swallowed, and the glyph keeps the paths added so far.
			try
			{
				GraphicPath item = this.BuildPath(endPoints, points, flags);
				glyph.Paths.Add(item);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Expects the stream just past the contour count. Every component record is read before
		/// any is drawn, because ReadSimpleGlyph moves the shared stream to each component's own
		/// glyph.
		/// </summary>
		private void ReadCompositeGlyph(GlyphDefinition glyph)
		{
			MemoryStream stream = this.fontData.GlyfStream;
			CompositeGlyph component = null;
			ushort componentFlags = 0;
			List<CompositeGlyph> components = new List<CompositeGlyph>();
			short xMin = PdfNumberReader.ReadShort(this.fontData.GlyfStream, this.buffer);
			short yMin = PdfNumberReader.ReadShort(this.fontData.GlyfStream, this.buffer);
			short xMax = PdfNumberReader.ReadShort(this.fontData.GlyfStream, this.buffer);
			short yMax = PdfNumberReader.ReadShort(this.fontData.GlyfStream, this.buffer);
			// Records continue while flag 32 is set on the one just read.
			do
			{
				component = new CompositeGlyph();
				components.Add(component);
				componentFlags = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.Flags = componentFlags;
				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);
				component.XScale = 1.0;
				component.YScale = 1.0;
				// Flag 1 selects two signed 16-bit arguments; otherwise they are two signed bytes.
				if ((componentFlags & 1) == 1)
				{
					component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
					component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				else
				{
					component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}
				// Flag 8 gives one uniform scale, 64 separate X and Y scales, and 128 a 2x2
				// matrix, all in F2Dot14; the else-if chain reads only the first that matches.
				if ((componentFlags & 8) == 8)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = component.XScale;
				}
				else if ((componentFlags & 64) == 64)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((componentFlags & 128) == 128 || componentFlags == 4367)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
			}
			while ((componentFlags & 32) != 0);
			// These values live outside the loop. They are reset to identity for each component,
			// so a component that does not set scale or offsets uses none.
			double xScale = 1.0;
			double scale01 = 0.0;
			double scale10 = 0.0;
			double yScale = 1.0;
			double x = 0.0;
			double y = 0.0;
			for (int i = 0; i < components.Count; i++)
			{
				component = components[i];
				xScale = 1.0;
				scale01 = 0.0;
				scale10 = 0.0;
				yScale = 1.0;
				x = 0.0;
				y = 0.0;
				// Arguments count as X and Y offsets only when flag 2 is set.
				bool hasOffsets = (component.Flags & 2) == 2;
				if (hasOffsets)
				{
					x = (double)component.Argument1;
					y = (double)component.Argument2;
				}
				bool hasScale = (component.Flags & 8) == 8 || (component.Flags & 64) == 64;
				if (hasScale)
				{
					xScale = component.XScale;
					yScale = component.YScale;
				}
				// The two-by-two case takes the arguments as offsets whether or not flag 2 is set.
				bool hasTwoByTwo = (component.Flags & 128) == 128 || component.Flags == 4367;
				if (hasTwoByTwo)
				{
					x = (double)component.Argument1;
					y = (double)component.Argument2;
					xScale = component.XScale;
					scale01 = component.Scale01;
					scale10 = component.Scale10;
					yScale = component.YScale;
				}
				PdfMatrix transform = new PdfMatrix(xScale, scale01, scale10, yScale, x, y);
				// A component that is itself composite adds nothing, since ReadSimpleGlyph returns
				// on a non-positive contour count.
				this.ReadSimpleGlyph(component.GlyphIndex, glyph, transform);
			}
		}

		/// <summary>
		/// Builds one GraphicPath contour by contour, reading flags &amp; 3 as the point type: 1
		/// on-curve, 0 quadratic off-curve, 2 cubic control. Returns null for a point sequence it
		/// cannot draw.
		/// </summary>
		private GraphicPath BuildPath(ushort[] endPoints, PdfPoint[] points, byte[] flags)
		{
			GraphicPath path = new GraphicPath(new GraphicPathItem
			{
				ItemCommand = byte.MaxValue,
				Points = new double[0]
			});
			int current = 0;
			for (int contour = 0; contour < endPoints.Length; contour++)
			{
				bool closeContour = true;
				int last = (int)endPoints[contour];
				double startX = points[current].X;
				double startY = points[current].Y;
				double endX = points[last].X;
				double endY = points[last].Y;
				double controlX = startX;
				double controlY = startY;
				byte pointType = (byte)(flags[current] & 3);
				if (pointType == 2)
				{
					return null;
				}
				// An off-curve first point takes the last point as the start if that one is
				// on-curve, shortening the walk by one; otherwise it starts at the midpoint of the
				// first and last points.
				if (pointType == 0)
				{
					if ((flags[last] & 3) == 1)
					{
						startX = endX;
						startY = endY;
						last--;
					}
					else
					{
						startX = (startX + endX) / 2.0;
						startY = (startY + endY) / 2.0;
						endX = startX;
						endY = startY;
					}
					// Stepping back lets the loop's first increment revisit the opening point as a
					// control point.
					current--;
				}
				path.GenMove(startX, startY);
				while (current < last)
				{
					current++;
					pointType = (byte)(flags[current] & 3);
					if (pointType == 1)
					{
						path.GenLine(points[current].X, points[current].Y);
					}
					else if (pointType == 0)
					{
						bool onCurveReached = false;
						controlX = points[current].X;
						controlY = points[current].Y;
						while (current < last)
						{
							current++;
							pointType = (byte)(flags[current] & 3);
							double nextX = points[current].X;
							double nextY = points[current].Y;
							if (pointType == 1)
							{
								path.GenQuad(controlX, controlY, nextX, nextY);
								onCurveReached = true;
								break;
							}
							if (pointType != 0)
							{
								return null;
							}
							// Two off-curve points in a row imply an on-curve point midway;
							// controls (0,0) and (10,20) give (5,10).
							double middleX = (controlX + nextX) / 2.0;
							double middleY = (controlY + nextY) / 2.0;
							path.GenQuad(controlX, controlY, middleX, middleY);
							controlX = nextX;
							controlY = nextY;
						}
						if (onCurveReached)
						{
							continue;
						}
						// The contour ended on an off-curve point, so the curve returns to the
						// start and no closing line is needed.
						path.GenQuad(controlX, controlY, startX, startY);
						closeContour = false;
						break;
					}
					else
					{
						// A cubic needs two consecutive type-2 points and ends at the point after
						// them, or at the contour start when none remains.
						if (current + 1 > last || (flags[current + 1] & 3) != 2)
						{
							return null;
						}
						current += 2;
						double x1 = points[current - 2].X;
						double y1 = points[current - 2].Y;
						double x2 = points[current - 1].X;
						double y2 = points[current - 1].Y;
						if (current <= last)
						{
							double x3 = points[current].X;
							double y3 = points[current].Y;
							path.GenC(x1, y1, x2, y2, x3, y3);
						}
						else
						{
							path.GenC(x1, y1, x2, y2, startX, startY);
							closeContour = false;
							break;
						}
					}
				}
				if (closeContour)
				{
					path.GenLine(startX, startY);
				}
				// The index is reset from endPoints because last may have been shortened and the
				// inner loops may break early.
				current = endPoints[contour] + 1;
			}
			path.AddPoly();
			path.RemoveMove();
			return path;
		}
	}
}
