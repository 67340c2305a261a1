/*
 * Rasterizes PDF shadings onto a rendering surface by breaking each shading into triangles and
 * scan-converting them with linearly interpolated values. RenderShading is the entry point: it
 * combines the matrices, picks the axial, radial or triangle-mesh path by shading type, and each
 * path ends in FillQuad or FillTriangle. FillTriangle clips against the bounds with ClipPolygon,
 * converts to 16.16 fixed point, then walks a left and a right chain of edges with FindEdge,
 * InitEdge and StepEdge, drawing one span per row with DrawSpan. When the shading uses a function,
 * shapes are first drawn into a two-channel surface holding a 0–255 parameter and a coverage
 * value, which a 256-entry color table then maps to real colors.
 */
using System;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using Mivoza.Pdf.Graphics;
namespace Mivoza.Pdf.Render.NetStandard
{
		/// <summary>
		/// Holds no state; the drawing methods are static and allocate their scratch arrays per
		/// call, apart from the byte buffer that RenderShading passes down to DrawSpan.
		/// </summary>
		internal class ShadingPainter
		{
			const int MaxDistance = 32000; // "infinite" distance to a shading
			const int MaxPolygonVertices = 7; // triangle vertices after clipping
			const int MaxVertexValues = 34; // two coordinates plus color components
			/// <summary>
			/// Codes returned by ClipEdgeX and ClipEdgeY; ClipPolygon switches on the same values
			/// written as literals.
			/// </summary>
			const int ClipInside = 0;
			const int ClipOutside = 1;
			const int ClipEntering = 2;
			const int ClipLeaving = 3;
			public ShadingPainter()
			{
			}
			/// <summary>
			/// Builds rows separate arrays of columns zero-initialized elements each, e.g. (3, 34)
			/// gives three vertex slots with room for two coordinates and 32 color values.
			/// </summary>
			internal static T[][] NewJaggedArray<T>(int rows, int columns)
			{
				T[][] result = new T[rows][];
				for (int row = 0; row < rows; row++)
				{
					result[row] = new T[columns];
				}
				return result;
			}
			internal static void RenderShading(GraphicShading shading,
				PdfMatrix matrix,
				PdfRenderingSurface surface,
				BoundingBox bounds)
			{
				int index, component;
				PdfRenderingSurface target;
				PdfRenderingSurface result = null;
				// One row per function sample: the first surface-component entries hold the
				// converted color as bytes, and the entry right after them holds the sample's
				// alpha, taken from the value after the shading's own color components.
				byte[][] colorTable = NewJaggedArray<byte>(256, 32);
				double[] color = new double[32];
				byte[] buffer = new byte[4 * 4 * 1024];
				// Works on a new matrix built from the argument, then folds in the shading's own
				// matrix so shading-space points map to the device.
				matrix = new PdfMatrix(matrix);
				matrix.Multiply(shading.Matrix, false);
				if (shading.UseFunction)
				{
					for (index = 0; index < 256; index++)
					{
						ColorConversion.Convert(shading.ColorSpace, shading.Function[index], 0, surface.ColorSpace, color,
							0);
						for (component = 0; component < surface.ColorSpace.ColorComponentCount; ++component)
						{
							colorTable[index][component] = (byte)(color[component] * 255.0);
						}
						colorTable[index][component] = (byte)(shading.Function[index][shading.ColorSpace.ColorComponentCount] * 255.0);
					}
					// In function mode geometry goes into a two-channel target (parameter,
					// coverage) and is colored afterwards into result, which covers exactly the
					// bounds rectangle.
					result = surface.CreateCompatibleSurface(bounds.X1, bounds.Y1,
						bounds.X2 - bounds.X1, bounds.Y2 - bounds.Y1);
					target = new NChannelRenderingSurface(bounds.X1, bounds.Y1,
						bounds.X2 - bounds.X1, bounds.Y2 - bounds.Y1, 2);
				}
				else
				{
					target = surface;
				}
				// Types other than 0, 1 and 2 draw nothing.
				if (shading.Type == 0)
				{
					RenderAxialShading(shading, matrix, target, bounds, buffer);
				}
				else if (shading.Type == 1)
				{
					RenderRadialShading(shading, matrix, target, bounds, buffer);
				}
				else if (shading.Type == 2)
				{
					RenderTriangleMeshShading(shading, matrix, target, bounds, buffer);
				}
				if (shading.UseFunction)
				{
					byte[] sourcePixel = new byte[4 * 4 * 2];
					byte[] resultPixel = new byte[4 * 4 * 2];
					for (int x, y = bounds.Y1; y < bounds.Y2; ++y)
					{
						for (x = bounds.X1; x < bounds.X2; ++x)
						{
							index = 0;
							// Target and result pixels are addressed relative to their own
							// origins, so absolute x and y are shifted by each surface's position.
							target.GetPixel(x - target.X, y - target.Y, sourcePixel, 0);
							int value = sourcePixel[0];
							// Coverage from channel 1 is scaled by the table alpha, and each color
							// component is then premultiplied by that combined alpha.
							int alpha = TransparencyMath.Multiply(sourcePixel[1], colorTable[value][result.ChannelCount - 1]);
							for (component = 0; component < result.ChannelCount - 1; ++component)
							{
								resultPixel[index++] = (byte)TransparencyMath.Multiply(colorTable[value][component], alpha);
							}
							resultPixel[index] = (byte)alpha;
							result.SetPixel(x - result.Bounds.X1, y - result.Bounds.Y1, resultPixel, 0);
						}
					}
					// The colored, premultiplied result is composited onto the original surface at
					// full opacity.
					Compositor.CompositeAll(surface, result, 255, buffer);
				}
			}
			/// <summary>
			/// Builds the axis from the transformed start point (Mesh[0], Mesh[1]) to the end point
			/// (Mesh[3], Mesh[4]), then fills a band MaxDistance wide on each side of it, ramping
			/// from 0 at the start line to 255 at the end line.
			/// </summary>
			internal static void RenderAxialShading(GraphicShading shading,
				PdfMatrix matrix,
				PdfRenderingSurface surface,
				BoundingBox bounds,
				byte[] buffer)
			{
				PdfPoint cornerA = new PdfPoint();
				PdfPoint cornerB = new PdfPoint();
				double angle;
				PdfPoint start = matrix.TransformPoint(shading.Mesh[0], shading.Mesh[1]);
				PdfPoint end = matrix.TransformPoint(shading.Mesh[3], shading.Mesh[4]);
				angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
				// A quarter turn makes the axis direction into the direction of the lines of
				// constant value.
				angle += (float)(Math.PI / 2);
				PdfPoint startLeft = OffsetPoint(start, (double)MaxDistance, angle);
				PdfPoint endLeft = OffsetPoint(end, (double)MaxDistance, angle);
				PdfPoint startRight = OffsetPoint(start, -(double)MaxDistance, angle);
				PdfPoint endRight = OffsetPoint(end, -(double)MaxDistance, angle);
				// Corner order matters: FillQuad splits into triangles (0,2,3) and (0,3,1), so the
				// start corners carry 0 and the end corners 255.
				FillQuad(surface, startLeft, endLeft, startRight, endRight, 0, 255, 0, 255, 3, bounds, buffer);
				if (shading.Extend[0])
				{
					// The extension runs backward along the axis vector, which is not normalized,
					// so its length is MaxDistance times the axis length; the whole region takes
					// value 0, the start color.
					cornerA.X = startLeft.X - (end.X - start.X) * MaxDistance;
					cornerA.Y = startLeft.Y - (end.Y - start.Y) * MaxDistance;
					cornerB.X = startRight.X - (end.X - start.X) * MaxDistance;
					cornerB.Y = startRight.Y - (end.Y - start.Y) * MaxDistance;
					FillQuad(surface, cornerA, cornerB, startLeft, startRight, 0, 0, 0, 0, 3, bounds, buffer);
				}
				if (shading.Extend[1])
				{
					// Same extension past the end line, filled with 255.
					cornerA.X = endLeft.X + (end.X - start.X) * MaxDistance;
					cornerA.Y = endLeft.Y + (end.Y - start.Y) * MaxDistance;
					cornerB.X = endRight.X + (end.X - start.X) * MaxDistance;
					cornerB.Y = endRight.Y + (end.Y - start.Y) * MaxDistance;
					FillQuad(surface, cornerA, cornerB, endLeft, endRight, 255, 255, 255, 255, 3, bounds, buffer);
				}
			}
			/// <summary>
			/// Works in shading space; FillRadialSegment applies the matrix to every point it
			/// generates.
			/// </summary>
			static void RenderRadialShading(GraphicShading shading,
				PdfMatrix matrix,
				PdfRenderingSurface surface,
				BoundingBox bounds,
				byte[] buffer)
			{
				PdfPoint center = new PdfPoint();
				double radius, t;
				PdfPoint center0 = new PdfPoint(shading.Mesh[0], shading.Mesh[1]);
				double radius0 = shading.Mesh[2];
				PdfPoint center1 = new PdfPoint(shading.Mesh[3], shading.Mesh[4]);
				double radius1 = shading.Mesh[5];
				if (shading.Extend[0])
				{
					// When the start circle is smaller, t is where the radius reaches zero, e.g.
					// radius0 10 and radius1 30 give t = 10 / -20 = -0.5, radius 10 + 20 * -0.5 =
					// 0 and a center half the axis behind center0; otherwise the circle is moved
					// MaxDistance axis lengths backward.
					if (radius0 < radius1)
						t = radius0 / (radius0 - radius1);
					else
						t = -MaxDistance;
					center.X = center0.X + (center1.X - center0.X) * t;
					center.Y = center0.Y + (center1.Y - center0.Y) * t;
					radius = radius0 + (radius1 - radius0) * t;
					FillRadialSegment(surface, matrix, center, radius, 0, center0, radius0, 0, bounds, buffer);
				}
				// Main band: value 0 on the start circle ramps to 255 on the end circle.
				FillRadialSegment(surface, matrix, center0, radius0, 0, center1, radius1, 255, bounds, buffer);
				if (shading.Extend[1])
				{
					// Mirror of the start extension with the two circles' roles swapped, filled
					// with 255.
					if (radius0 > radius1)
						t = radius1 / (radius1 - radius0);
					else
						t = -MaxDistance;
					center.X = center1.X + (center0.X - center1.X) * t;
					center.Y = center1.Y + (center0.Y - center1.Y) * t;
					radius = radius1 + (radius0 - radius1) * t;
					FillRadialSegment(surface, matrix, center1, radius1, 255, center, radius, 255, bounds, buffer);
				}
			}
			/// <summary>
			/// Each triangle takes three vertices of two coordinates followed by either one
			/// function parameter or the shading color space's components; trailing values that do
			/// not make a whole triangle are ignored.
			/// </summary>
			static void RenderTriangleMeshShading(GraphicShading shading,
				PdfMatrix matrix,
				PdfRenderingSurface surface,
				BoundingBox bounds,
				byte[] buffer)
			{
				double[][] vertices = NewJaggedArray<double>(3, ShadingPainter.MaxVertexValues);
				PdfPoint point = new PdfPoint();
				int position = 0;
				int triangleCount, component, vertex;
				double[] mesh = shading.Mesh.ToArray();
				// E.g. a mesh of 45 values in a three-component space has 5 values per vertex, 15
				// per triangle, hence 3 triangles.
				if (shading.UseFunction)
					triangleCount = mesh.Length / ((2 + 1) * 3);
				else
					triangleCount = mesh.Length / ((2 + shading.ColorSpace.ColorComponentCount) * 3);
				while (triangleCount-- > 0)
				{
					for (vertex = 0; vertex < 3; ++vertex)
					{
						point.X = mesh[position++];
						point.Y = mesh[position++];
						point = matrix.TransformPoint(point);
						vertices[vertex][0] = point.X;
						vertices[vertex][1] = point.Y;
						if (shading.UseFunction)
						{
							// A parameter in 0..1 becomes 0–255, the range that indexes the color
							// table.
							vertices[vertex][2] = mesh[position++] * 255;
						}
						else
						{
							// Colors are converted into the surface's space starting at slot 2 and
							// scaled from 0..1 to 0–255, while position advances by the shading's
							// component count, which can differ from the surface's.
							ColorConversion.Convert(shading.ColorSpace, mesh, position, surface.ColorSpace, vertices[vertex], 2);
							for (component = 0; component < surface.ColorSpace.ColorComponentCount; ++component)
							{
								vertices[vertex][component + 2] *= 255;
							}
							position += shading.ColorSpace.ColorComponentCount;
						}
					}
					FillTriangle(surface, vertices[0], vertices[1], vertices[2], 2 + surface.ColorSpace.ColorComponentCount, bounds,
						buffer);
				}
			}
			/// <summary>
			/// Moves a point distance units along the direction angle in radians; a negative
			/// distance moves it the opposite way.
			/// </summary>
			static PdfPoint OffsetPoint(PdfPoint point, double distance, double angle)
			{
				double x = point.X + Math.Cos(angle) * distance;
				double y = point.Y + Math.Sin(angle) * distance;
				return new PdfPoint(x, y);
			}
			/// <summary>
			/// Approximates the band between two circles with 32 quads: 16 wedges of pi/16 on each
			/// side of the center-to-center direction, together covering the full turn. Each wedge
			/// joins a chord on the first circle, carrying value0, to the matching chord on the
			/// second, carrying value1.
			/// </summary>
			static void FillRadialSegment(PdfRenderingSurface surface,
				PdfMatrix matrix,
				PdfPoint center0, double radius0,
				double value0,
				PdfPoint center1, double radius1,
				double value1,
				BoundingBox bounds,
				byte[] buffer)
			{
				PdfPoint startA, startB, endA, endB;
				PdfPoint startC, startD, endC, endD;
				double angle = Math.Atan2(center1.Y - center0.Y, center1.X - center0.X);
				double step = Math.PI / 16;
				for (int segment = 0; segment < 16; ++segment)
				{
					startA = OffsetPoint(center0, radius0, angle + segment * step);
					startB = OffsetPoint(center0, radius0, angle + segment * step + step);
					endA = OffsetPoint(center1, radius1, angle + segment * step);
					endB = OffsetPoint(center1, radius1, angle + segment * step + step);
					startC = OffsetPoint(center0, radius0, angle - segment * step);
					startD = OffsetPoint(center0, radius0, angle - segment * step - step);
					endC = OffsetPoint(center1, radius1, angle - segment * step);
					endD = OffsetPoint(center1, radius1, angle - segment * step - step);
					startA = matrix.TransformPoint(startA);
					startB = matrix.TransformPoint(startB);
					endA = matrix.TransformPoint(endA);
					endB = matrix.TransformPoint(endB);
					startC = matrix.TransformPoint(startC);
					startD = matrix.TransformPoint(startD);
					endC = matrix.TransformPoint(endC);
					endD = matrix.TransformPoint(endD);
					FillQuad(surface, startA, startB, endA, endB, value0, value0, value1, value1, 3, bounds, buffer);
					FillQuad(surface, startC, startD, endC, endD, value0, value0, value1, value1, 3, bounds, buffer);
				}
			}
			/// <summary>
			/// Splits the quad into triangles (point0, point2, point3) and (point0, point3,
			/// point1), so point0 and point1 form one side and point2 and point3 the opposite side
			/// in matching order; only one value per corner is stored, so callers pass valueCount
			/// 3.
			/// </summary>
			static void FillQuad(PdfRenderingSurface surface,
				PdfPoint point0, PdfPoint point1, PdfPoint point2,
				PdfPoint point3,
				double value0, double value1,
				double value2, double value3,
				int valueCount,
				BoundingBox bounds, byte[] buffer)
			{
				double[][] corners = NewJaggedArray<double>(4, 3);
				corners[0][0] = point0.X; corners[0][1] = point0.Y; corners[0][2] = value0;
				corners[1][0] = point1.X; corners[1][1] = point1.Y; corners[1][2] = value1;
				corners[2][0] = point2.X; corners[2][1] = point2.Y; corners[2][2] = value2;
				corners[3][0] = point3.X; corners[3][1] = point3.Y; corners[3][2] = value3;
				FillTriangle(surface, corners[0], corners[2], corners[3], valueCount, bounds, buffer);
				FillTriangle(surface, corners[0], corners[3], corners[1], valueCount, bounds, buffer);
			}
			/// <summary>
			/// Vertices are arrays of x, y and valueCount - 2 interpolated values; they are copied
			/// into local buffers and not modified.
			/// </summary>
			static void FillTriangle(PdfRenderingSurface surface,
				double[] vertex0, double[] vertex1, double[] vertex2, int valueCount,
				BoundingBox bounds, byte[] buffer)
			{
				double[][] polygon = NewJaggedArray<double>(MaxPolygonVertices, MaxVertexValues);
				double[][] clipped = NewJaggedArray<double>(7, ShadingPainter.MaxVertexValues);
				double minX = bounds.X1;
				double minY = bounds.Y1;
				double maxX = bounds.X2;
				double maxY = bounds.Y2;
				int[][] points = NewJaggedArray<int>(MaxPolygonVertices, MaxVertexValues);
				int[][] edges = NewJaggedArray<int>(2, MaxVertexValues);
				int[][] steps = NewJaggedArray<int>(2, MaxVertexValues);
				int y;
				int leftStart = 0;
				int rightStart = 0;
				int leftEnd = 0;
				int rightEnd = 0;
				Array.Copy(vertex0, polygon[0], valueCount);
				Array.Copy(vertex1, polygon[1], valueCount);
				Array.Copy(vertex2, polygon[2], valueCount);
				int top, bottom;
				// Clips against left, right, top and bottom in turn, alternating between polygon
				// and clipped; each bound can add one vertex, so a triangle ends with at most 7.
				int count = ClipPolygon(polygon, clipped, 3, valueCount, minX, false, false);
				count = ClipPolygon(clipped, polygon, count, valueCount, maxX, false, true);
				count = ClipPolygon(polygon, clipped, count, valueCount, minY, true, false);
				count = ClipPolygon(clipped, polygon, count, valueCount, maxY, true, true);
				if (count < 3)
					return;
				for (int index = 0; index < count; index++)
				{
					// x is rounded to a whole pixel and stored as 16.16 fixed point, y is rounded
					// to an integer row, and values are scaled by 65536, e.g. x 12.6 gives 13 <<
					// 16 = 851968.
					points[index][0] = (int)(Math.Floor(polygon[index][0] + 0.5) * (1 << 16));
					points[index][1] = (int)Math.Floor(polygon[index][1] + 0.5);
					for (int value = 2; value < valueCount; value++)
						points[index][value] = (int)(polygon[index][value] * (1 << 16));
				}
				top = bottom = 0;
				for (int index = 0; index < count; index++)
				{
					if (points[index][1] < points[top][1])
						top = index;
					if (points[index][1] > points[bottom][1])
						bottom = index;
				}
				// A polygon whose rows all round to the same y draws nothing; this also keeps
				// FindEdge from looping forever on a flat polygon.
				if (points[bottom][1] - points[top][1] == 0)
					return;
				y = points[top][1];
				// The left chain walks vertex indices upward from the top vertex and the right
				// chain walks downward; either one failing stops the fill.
				if (FindEdge(points, count, top, ref leftStart, ref leftEnd, 1) != 0)
					return;
				if (FindEdge(points, count, top, ref rightStart, ref rightEnd, -1) != 0)
					return;
				InitEdge(points, leftStart, leftEnd, edges[0], steps[0], valueCount);
				InitEdge(points, rightStart, rightEnd, edges[1], steps[1], valueCount);
				while (true)
				{
					int leftX = edges[0][0] >> 16;
					int rightX = edges[1][0] >> 16;
					// Whichever edge lies further left supplies the span's start values, so the
					// chains may swap sides.
					if (edges[0][0] < edges[1][0])
					{
						DrawSpan(surface, y, leftX, rightX, edges[0], 2, edges[1], 2, valueCount - 2, buffer);
					}
					else
					{
						DrawSpan(surface, y, rightX, leftX, edges[1], 2, edges[0], 2, valueCount - 2, buffer);
					}
					StepEdge(edges[0], steps[0], valueCount);
					StepEdge(edges[1], steps[1], valueCount);
					y++;
					// When a chain reaches its end row it moves on to its next edge; FindEdge
					// fails at the bottom vertex, which ends the loop.
					if (y >= points[leftEnd][1])
					{
						if (FindEdge(points, count, leftEnd, ref leftStart, ref leftEnd, 1) != 0)
							return;
						InitEdge(points, leftStart, leftEnd, edges[0], steps[0], valueCount);
					}
					if (y >= points[rightEnd][1])
					{
						if (FindEdge(points, count, rightEnd, ref rightStart, ref rightEnd, -1) != 0)
							return;
						InitEdge(points, rightStart, rightEnd, edges[1], steps[1], valueCount);
					}
				}
			}
			/// <summary>
			/// One Sutherland–Hodgman pass against one line: each edge from previous to current
			/// emits current if both are inside, only the intersection if leaving, the intersection
			/// then current if entering, and nothing if both are outside. Vertices are copied first
			/// because ClipEdgeX and ClipEdgeY overwrite an endpoint with the intersection.
			/// </summary>
			static int ClipPolygon(double[][] input,
				double[][] output,
				int count,
				int valueCount,
				double limit,
				bool vertical, bool greater)
			{
				double[] previous = new double[MaxVertexValues];
				double[] current = new double[MaxVertexValues];
				// Starting from the last vertex makes the first edge the closing edge.
				int previousIndex = count - 1;
				int index;
				int outputCount = 0;
				for (index = 0; index < count; ++index)
				{
					Array.Copy(input[previousIndex], previous, valueCount);
					Array.Copy(input[index], current, valueCount);
					int result;
					if (vertical)
					{
						result = ClipEdgeY(limit, greater, previous, current, valueCount);
					}
					else
					{
						result = ClipEdgeX(limit, greater, previous, current, valueCount);
					}
					switch (result)
					{
						case 0:
							Array.Copy(current, output[outputCount++], valueCount);
							break;
						case 3:
							Array.Copy(current, output[outputCount++], valueCount);
							break;
						case 2:
							Array.Copy(previous, output[outputCount++], valueCount);
							Array.Copy(current, output[outputCount++], valueCount);
							break;
					}
					previousIndex = index;
				}
				return outputCount;
			}
			/// <summary>
			/// greater selects which side counts as outside: x &gt; limit for the right bound, x
			/// &lt; limit for the left.
			/// </summary>
			static int ClipEdgeX(double limit, bool greater, double[] previous, double[] current,
				int valueCount)
			{
				double t;
				int k;
				bool previousOut = greater ? previous[0] > limit : (previous[0] < limit);
				bool currentOut = greater ? current[0] > limit : (current[0] < limit);
				if (!previousOut && !currentOut)
					return 0;
				if (previousOut & currentOut)
					return 1;
				// Exactly one end is outside here, so the x values differ and the divisor is never
				// zero. E.g. previous x 5, current x 15, limit 10 with greater true: t = 0.5 and
				// current becomes the midpoint, every value interpolated the same way.
				if (currentOut)
				{
					t = (limit - previous[0]) / (current[0] - previous[0]);
					current[0] = limit;
					current[1] = previous[1] + t * (current[1] - previous[1]);
					for (k = 2; k < valueCount; ++k)
					{
						current[k] = previous[k] + t * (current[k] - previous[k]);
					}
					return 3;
				}
				t = (limit - current[0]) / (previous[0] - current[0]);
				previous[0] = limit;
				previous[1] = current[1] + t * (previous[1] - current[1]);
				for (k = 2; k < valueCount; ++k)
				{
					previous[k] = current[k] + t * (previous[k] - current[k]);
				}
				return 2;
			}
			/// <summary>
			/// Same as ClipEdgeX but tests and clips on y, interpolating x instead.
			/// </summary>
			static int ClipEdgeY(double limit, bool greater, double[] previous, double[] current,
				int valueCount)
			{
				double t;
				int k;
				bool previousOut = greater ? previous[1] > limit : (previous[1] < limit);
				bool currentOut = greater ? current[1] > limit : (current[1] < limit);
				if (!previousOut && !currentOut)
					return 0;
				if (previousOut & currentOut)
					return 1;
				if (currentOut)
				{
					t = (limit - previous[1]) / (current[1] - previous[1]);
					current[0] = previous[0] + t * (current[0] - previous[0]);
					current[1] = limit;
					for (k = 2; k < valueCount; ++k)
					{
						current[k] = previous[k] + t * (current[k] - previous[k]);
					}
					return 3;
				}
				t = (limit - current[1]) / (previous[1] - current[1]);
				previous[0] = current[0] + t * (previous[0] - current[0]);
				previous[1] = limit;
				for (k = 2; k < valueCount; ++k)
				{
					previous[k] = current[k] + t * (previous[k] - current[k]);
				}
				return 2;
			}
			/// <summary>
			/// Walks from start in the given direction, wrapping around the vertex list and
			/// skipping vertices on the same row. Returns 0 with the edge indices set when the next
			/// distinct vertex lies lower (greater y), or 1 when it lies higher, meaning the chain
			/// has passed the bottom.
			/// </summary>
			static int FindEdge(int[][] points,
				int count, int start,
				ref int edgeStart, ref int edgeEnd, int direction)
			{
				int next;
				while (true)
				{
					next = start + direction;
					if (next == count)
						next = 0;
					if (next == -1)
						next = count - 1;
					if (points[next][1] != points[start][1])
						break;
					start = next;
				}
				if (points[next][1] > points[start][1])
				{
					edgeStart = start;
					edgeEnd = next;
					return 0;
				}
				else
				{
					return 1;
				}
			}
			/// <summary>
			/// Orders the ends top to bottom and computes per-row increments by integer division of
			/// the fixed-point differences, e.g. x from 10 &lt;&lt; 16 to 20 &lt;&lt; 16 over 5
			/// rows steps 2 &lt;&lt; 16 per row; slot 1 (y) is skipped since the caller counts
			/// rows.
			/// </summary>
			static void InitEdge(int[][] points,
				int from, int to,
				int[] edge, int[] step, int valueCount)
			{
				if (points[from][1] > points[to][1])
				{
					int temp = from;
					from = to;
					to = temp;
				}
				int k;
				int height = points[to][1] - points[from][1]; // always > 0
				edge[0] = points[from][0];
				step[0] = (points[to][0] - points[from][0]) / height;
				for (k = 2; k < valueCount; ++k)
				{
					edge[k] = points[from][k];
					step[k] = (points[to][k] - points[from][k]) / height;
				}
			}
			/// <summary>
			/// Advances an edge by one row; slot 1 is left alone.
			/// </summary>
			static void StepEdge(int[] edge, int[] step, int valueCount)
			{
				edge[0] += step[0];
				for (int k = 2; k < valueCount; ++k)
					edge[k] += step[k];
			}
			/// <summary>
			/// Fills pixels from x up to but not including xEnd on row y, interpolating
			/// componentCount 16.16 values across the span and writing their integer parts followed
			/// by 255 as coverage. The pixel buffer is scratch passed down from RenderShading, and
			/// coordinates are shifted to the surface origin.
			/// </summary>
			static void DrawSpan(PdfRenderingSurface surface,
				int y, int x, int xEnd,
				int[] left, int leftOffset, int[] right, int rightOffset, int componentCount,
				byte[] pixel)
			{
				int[] values = new int[32];
				int[] steps = new int[32];
				int width = xEnd - x;
				if (width == 0)
					return;
				for (int k = 0; k < componentCount; k++)
				{
					values[k] = left[leftOffset + k];
					steps[k] = (right[rightOffset + k] - left[leftOffset + k]) / width;
				}
				while (width-- > 0)
				{
					int k = 0;
					for (; k < componentCount; k++)
					{
						pixel[k] = (byte)(values[k] >> 16);
						values[k] += steps[k];
					}
					pixel[k] = 255;
					surface.SetPixel(x - surface.X, y - surface.Y, pixel, 0);
					++x;
				}
			}
		}
	}
