/*
 * Converts a PDF shading dictionary into a flat vertex list plus an optional 256-row color table.
 * FromDictionary checks the color space and functions, then dispatches on ShadingType: type 1
 * samples its function over a 32 by 32 grid, types 2 and 3 store only the two end points with Type
 * set to 0 or 1, and types 4 to 7 decode a bit-packed stream into triangles. Patch types 6 and 7
 * are first built into 4 by 4 control grids and split three times in each direction, and then
 * their corners are emitted. Every path appends to the same Mesh list through WriteVertex. Its
 * per-vertex width depends on whether FillSmoothFunction has already set UseFunction, so the table
 * must be filled before any vertex is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.PdfFunctions;
using Mivoza.Pdf.Render.NetStandard;

namespace Mivoza.Pdf.Rendering.Core
{
	
	/// <summary>
	/// Instances come only from the internal constructor, normally through FromDictionary, and all
	/// state stays mutable through the properties afterwards.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicShading
	{
		/// <summary>
		/// 0 marks an axial shading and 1 a radial one, set by the type 2 and 3 builders. The
		/// constructor's 2 stays for every other shading type, whose Mesh holds triangle vertices,
		/// three per triangle, or nothing for unhandled types.
		/// </summary>
		private int type;
		internal const int ResolutionFactor = 32;
		/// <summary>
		/// Starts as (1, 1, -1, -1), with the minimum above the maximum, until a BBox array from
		/// the dictionary replaces it.
		/// </summary>
		private double[] bbox;
		private PdfColorSpace colorSpace;
		private PdfMatrix matrix;
		private bool useBackground;
		/// <summary>
		/// Holds 256 slots by default. A parsed Background array replaces it outright, so its
		/// length then follows the dictionary.
		/// </summary>
		private double[] background;
		private bool useFunction;
		/// <summary>
		/// 256 rows of 32 doubles. Row i holds the function output at the i-th of 256 evenly spaced
		/// parameter values, with 1.0 written just after the last color component.
		/// </summary>
		private double[][] function;
		/// <summary>
		/// Index 0 says whether to extend before the start of an axial or radial shading, and index
		/// 1 whether to extend past its end.
		/// </summary>
		private bool[] extend;
		/// <summary>
		/// Flat vertex list: x, y, then either one value (when UseFunction is set) or one value per
		/// color component. Axial and radial shadings append exactly two vertices, whose third
		/// value is 0 or the circle radius.
		/// </summary>
		private List<double> mesh;

		/// <summary>
		/// The defaults describe an empty shading without a function. FromDictionary overwrites
		/// only what the dictionary supplies.
		/// </summary>
		internal GraphicShading()
		{
			bbox = (new double[4]
			{
				1.0,
				1.0,
				-1.0,
				-1.0
			});
			useBackground = false;
			background = new double[256];
			useFunction = false;
			function = new double[256][];
			// Every row is allocated up front, so the fill routines write into existing rows
			// without allocating.
			for (int i = 0; i < function.Length; i++)
			{
				function[i] = new double[32];
			}
			extend = new bool[2];
			matrix = new PdfMatrix();
			// Only the axial and radial builders change this default.
			type = 2;
			mesh = new List<double>();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] Bbox
		{
			get
			{
				return bbox;
			}
			set
			{
				bbox = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfColorSpace ColorSpace
		{
			get
			{
				return colorSpace;
			}
			set
			{
				colorSpace = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfMatrix Matrix
		{
			get
			{
				return matrix;
			}
			set
			{
				matrix = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool UseBackground
		{
			get
			{
				return useBackground;
			}
			set
			{
				useBackground = value;
			}
		}

		public double[] Background
		{
			get
			{
				return background;
			}
			set
			{
				background = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool UseFunction
		{
			get
			{
				return useFunction;
			}
			set
			{
				useFunction = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[][] Function
		{
			get
			{
				return function;
			}
			set
			{
				function = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool[] Extend
		{
			get
			{
				return extend;
			}
			set
			{
				extend = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public List<double> Mesh
		{
			get
			{
				return mesh;
			}
			set
			{
				mesh = value;
			}
		}

		/// <summary>
		/// Returns the box around all mesh vertices after mapping them through the given matrix
		/// combined with the shading's Matrix.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox GetBounds(PdfMatrix matrix)
		{
			int index = 0;
			// Multiplies into a new PdfMatrix built from the argument rather than into the
			// argument itself.
			matrix = new PdfMatrix(matrix);
			matrix.Multiply(this.matrix, false);
			// Stride through Mesh, matching WriteVertex: 3 with a function table, otherwise x, y
			// and every component. For RGB without a function that is 5, so 20 doubles hold 4
			// vertices.
			int vertexSize = (useFunction ? 3 : (2 + colorSpace.ColorComponentCount));
			int vertexCount = mesh.Count / vertexSize;
			// Axial and radial shadings store end points and radii, not outline vertices, so they
			// get the inverted (1, 1, -1, -1) box instead of a computed one.
			if (type == 0 || type == 1)
			{
				return new BoundingBox(1, 1, -1, -1);
			}
			// Fewer doubles than one full vertex leave nothing to bound, so a zero-size box at the
			// origin is returned.
			if (vertexCount == 0)
			{
				return new BoundingBox(0, 0, 0, 0);
			}
			// The first transformed vertex seeds both minimum and maximum, so the loop only has to
			// widen them.
			PdfPoint pdfPoint = new PdfPoint(mesh[0], mesh[1]);
			index += vertexSize;
			pdfPoint = matrix.TransformPoint(pdfPoint);
			double minX, minY;
			double maxX, maxY;
			minX = maxX = pdfPoint.X;
			minY = maxY = pdfPoint.Y;
			// Visits vertices 1 to vertexCount-1 at stride vertexSize. A trailing partial vertex
			// is skipped, because vertexCount was rounded down.
			for (int i = 1; i < vertexCount; i++)
			{
				pdfPoint.X = mesh[index];
				pdfPoint.Y = mesh[index + 1];
				pdfPoint = matrix.TransformPoint(pdfPoint);
				index += vertexSize;
				if (pdfPoint.X < minX)
					minX = pdfPoint.X;
				if (pdfPoint.Y < minY)
					minY = pdfPoint.Y;
				if (pdfPoint.X > maxX)
					maxX = pdfPoint.X;
				if (pdfPoint.Y > maxY)
					maxY = pdfPoint.Y;
			}
			return new BoundingBox(minX, minY, maxX, maxY);
		}

		/// <summary>
		/// Builds a GraphicShading from a shading dictionary. It returns null when there is no
		/// ColorSpace, when a Function array's length differs from the component count, or when the
		/// component count exceeds what a Function row can hold.
		/// </summary>
		internal static GraphicShading FromDictionary(PdfCosDictionary dict)
		{
			List<PdfFunction> functions = new List<PdfFunction>();
			GraphicShading graphicShading = new GraphicShading();
			// A missing ShadingType reads as -1, which matches no builder below, so the result
			// keeps an empty Mesh.
			int shadingType = (int)dict.GetKeyValueAsNumber(PdfNames.ShadingType, -1.0);
			if (dict[PdfNames.ColorSpace] == null)
			{
				return null;
			}
			graphicShading.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(dict[PdfNames.ColorSpace]);

			// Only an array turns Background on. Any other value leaves the default 256-slot array
			// and UseBackground false.
			if (dict[PdfNames.Background] is PdfCosArray)
			{
				graphicShading.UseBackground = true;
				graphicShading.Background = NumberArrays.ToDoubles((PdfCosArray)dict[PdfNames.Background]);
			}
			if (dict[PdfNames.BBox] is PdfCosArray)
			{
				graphicShading.Bbox = NumberArrays.ToDoubles((PdfCosArray)dict[PdfNames.BBox]);
			}
			// A single function dictionary yields one function that returns all components, while
			// an array must give one function per component. Any other value leaves the list
			// empty, and mesh types then use colors read from the stream.
			if (dict[PdfNames.Function] is PdfCosDictionary)
			{
				PdfFunction item = PdfFunction.CreateFromCosFunction((PdfCosDictionary)dict[PdfNames.Function]);
				functions.Add(item);
			}
			else if (dict[PdfNames.Function] is PdfCosArray)
			{
				PdfCosArray functionArray = (PdfCosArray)dict[PdfNames.Function];
				if (functionArray.Length != graphicShading.ColorSpace.ColorComponentCount)
				{
					return null;
				}
				for (int i = 0; i < functionArray.Length; i++)
				{
					// Elements are evaluated in order, and element i later supplies component i of
					// each table row.
					PdfFunction item = PdfFunction.CreateFromCosFunction((functionArray[i] as PdfCosDictionary));
					functions.Add(item);
				}
			}
			// Rows are 32 wide. With functions, one slot is kept for the 1.0 marker, so at most 31
			// components fit; without functions the limit is 32. A 4-component color space passes
			// either way.
			int maxComponentCount = (functions.Count > 0) ? graphicShading.Function[0].Length - 1 : graphicShading.Function[0].Length;
			if (graphicShading.ColorSpace.ColorComponentCount > maxComponentCount)
			{
				return null;
			}
			Stream decodedStream = null;
			// Mesh types carry their vertex data in the stream body, so only they cast the
			// dictionary to PdfCosStream.
			if (shadingType >= 4 && shadingType <= 7)
			{
				decodedStream = ((PdfCosStream)dict).DecodedStream;
			}

			// Type 1 uses only the first function. Types 2 and 3 always sample the whole list into
			// the table, and types 4 to 7 do so only when the list is non-empty.
			if (shadingType == 1)
			{
				FillBitmapTypeOne(dict, graphicShading, functions[0]);
			}
			else if (shadingType == 2)
			{
				FillBitmapTypeTwo(dict, graphicShading, functions);
			}
			else if (shadingType == 3)
			{
				FillBitmapTypeThree(dict, graphicShading, functions);
			}
			else if (shadingType == 4)
			{
				FillBitmapTypeFour(dict, graphicShading, functions, decodedStream);
			}
			else if (shadingType == 5)
			{
				FillBitmapTypeFive(dict, graphicShading, functions, decodedStream);
			}
			else if (shadingType == 6)
			{
				FillBitmapTypeSix(dict, graphicShading, functions, decodedStream);
			}
			else if (shadingType == 7)
			{
				FillBitmapTypeSeven(dict, graphicShading, functions, decodedStream);
			}
			return graphicShading;
		}

		/// <summary>
		/// Samples a function-based shading on a 32 by 32 grid over its Domain rectangle and writes
		/// each cell as two triangles with exact function colors. UseFunction stays false, so every
		/// vertex carries all components.
		/// </summary>
		private static void FillBitmapTypeOne(PdfCosDictionary dict, GraphicShading cb, PdfFunction function)
		{
			MeshVertex[] corners = new MeshVertex[4]
			{
				new MeshVertex(),
				new MeshVertex(),
				new MeshVertex(),
				new MeshVertex()
			};
			double left, bottom;
			left = bottom = 0.0;
			double right, top;
			right = top = 1.0;
			// Domain is read as [left right bottom top]. Anything other than four numbers keeps
			// the unit square.
			if (dict[PdfNames.Domain] is PdfCosArray)
			{
				PdfCosArray domainArray = (PdfCosArray)dict[PdfNames.Domain];
				if (domainArray.Length == 4)
				{
					double[] domain = NumberArrays.ToDoubles(domainArray);
					left = domain[0];
					right = domain[1];
					bottom = domain[2];
					top = domain[3];
				}
			}
			PdfMatrix pdfMatrix = new PdfMatrix();
			// The dictionary's own Matrix maps domain space to shading space and is applied to
			// each grid corner here. Anything other than six numbers keeps the identity.
			if (dict[PdfNames.Matrix] is PdfCosArray)
			{
				PdfCosArray matrixArray = (PdfCosArray)dict[PdfNames.Matrix];
				if (matrixArray.Length == 6)
				{
					double[] values = NumberArrays.ToDoubles(matrixArray);
					pdfMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
			}
			PdfPoint pdfPoint = new PdfPoint();
			double[] input = new double[2];
			// Row i spans from bottom + (top - bottom) * i / 32 up to the same expression with i +
			// 1. With Domain [0 1 0 1], row 0 runs from y 0 to 0.03125. The grid gives 1024 cells
			// and 2048 triangles.
			for (int i = 0; i < 32; i++)
			{
				double bottom2 = bottom + (top - bottom) * (double)i / 32.0;
				double top2 = bottom + (top - bottom) * (double)(i + 1) / 32.0;
				for (int j = 0; j < 32; j++)
				{
					double left2 = left + (right - left) * (double)j / 32.0;
					double right2 = left + (right - left) * (double)(j + 1) / 32.0;
					// Corners run bottom-left, bottom-right, top-right, top-left, so the
					// four-vertex WriteVertex cuts each cell along the diagonal from corner 1 to
					// corner 3.
					corners[0].x = left2;
					corners[0].y = bottom2;
					corners[1].x = right2;
					corners[1].y = bottom2;
					corners[2].x = right2;
					corners[2].y = top2;
					corners[3].x = left2;
					corners[3].y = top2;
					for (int k = 0; k < 4; k++)
					{
						input[0] = corners[k].x;
						input[1] = corners[k].y;
						// The color is computed from domain coordinates before the corner is
						// mapped through the matrix, since the function is defined over Domain.
						corners[k].color = function.Calculate(input);
						pdfPoint.firstWindow = corners[k].x;
						pdfPoint.variableMap = corners[k].y;
						pdfPoint = pdfMatrix.TransformPoint(pdfPoint.X, pdfPoint.Y);
						corners[k].x = pdfPoint.firstWindow;
						corners[k].y = pdfPoint.variableMap;
					}
					WriteVertex(cb, corners[0], corners[1], corners[2], corners[3]);
				}
			}
		}

		/// <summary>
		/// Stores an axial shading as two vertices, the axis start and end, plus the function
		/// sampled 256 times over Domain. It also sets Type 0 and both Extend flags.
		/// </summary>
		internal static void FillBitmapTypeTwo(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions)
		{
			double x = 0.0;
			double y = 0.0;
			double x2 = 1.0;
			double y2 = 1.0;
			// Coords must be exactly four numbers (x0 y0 x1 y1); otherwise the axis runs from (0,
			// 0) to (1, 1). Domain and Extend likewise keep their defaults unless they have
			// exactly two entries.
			if (dict[PdfNames.Coords] is PdfCosArray)
			{
				PdfCosArray coordsArray = (PdfCosArray)dict[PdfNames.Coords];
				if (coordsArray.Length == 4)
				{
					double[] coords = NumberArrays.ToDoubles(coordsArray);
					x = coords[0];
					y = coords[1];
					x2 = coords[2];
					y2 = coords[3];
				}
			}
			double t0 = 0.0;
			double t1 = 1.0;
			if (dict[PdfNames.Domain] is PdfCosArray)
			{
				PdfCosArray domainArray = (PdfCosArray)dict[PdfNames.Domain];
				if (domainArray.Length == 2)
				{
					double[] domain = NumberArrays.ToDoubles(domainArray);
					t0 = domain[0];
					t1 = domain[1];
				}
			}
			bool extendStart = false;
			bool extendEnd = false;
			if (dict[PdfNames.Extend] is PdfCosArray)
			{
				PdfCosArray extendArray = (PdfCosArray)dict[PdfNames.Extend];
				if (extendArray.Length == 2)
				{
					extendStart = extendArray.GetElementAsBool(0);
					extendEnd = extendArray.GetElementAsBool(1);
				}
			}
			// Sampling first sets UseFunction, so each WriteVertex below emits three doubles: x, y
			// and a placeholder 0. That gives Mesh [x0, y0, 0, x1, y1, 0].
			FillSmoothFunction(cb, functions, t0, t1);
			cb.Type = 0;
			cb.Extend[0] = extendStart;
			cb.Extend[1] = extendEnd;
			MeshVertex pdfCbVertex = new MeshVertex();
			pdfCbVertex.x = x;
			pdfCbVertex.y = y;
			pdfCbVertex.color[0] = 0.0;
			WriteVertex(cb, pdfCbVertex);
			MeshVertex pdfCbVertex2 = new MeshVertex();
			pdfCbVertex2.x = x2;
			pdfCbVertex2.y = y2;
			pdfCbVertex2.color[0] = 0.0;
			WriteVertex(cb, pdfCbVertex2);
		}

		/// <summary>
		/// Same layout as the axial builder but with Type 1, and each circle's radius is stored in
		/// the third slot: Coords [x0 y0 r0 x1 y1 r1] becomes Mesh [x0, y0, r0, x1, y1, r1].
		/// </summary>
		internal static void FillBitmapTypeThree(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions)
		{
			double x = 0.0;
			double y = 0.0;
			double r = 1.0;
			double x2 = 1.0;
			double y2 = 1.0;
			double r2 = 1.0;
			// Without a six-number Coords, both circles have radius 1 and are centered at (0, 0)
			// and (1, 1).
			if (dict[PdfNames.Coords] is PdfCosArray)
			{
				PdfCosArray coordsArray = (PdfCosArray)dict[PdfNames.Coords];
				if (coordsArray.Length == 6)
				{
					double[] coords = NumberArrays.ToDoubles(coordsArray);
					x = coords[0];
					y = coords[1];
					r = coords[2];
					x2 = coords[3];
					y2 = coords[4];
					r2 = coords[5];
				}
			}
			double t0 = 0.0;
			double t1 = 1.0;
			if (dict[PdfNames.Domain] is PdfCosArray)
			{
				PdfCosArray domainArray = (PdfCosArray)dict[PdfNames.Domain];
				if (domainArray.Length == 2)
				{
					double[] domain = NumberArrays.ToDoubles(domainArray);
					t0 = domain[0];
					t1 = domain[1];
				}
			}
			bool extendStart = false;
			bool extendEnd = false;
			if (dict[PdfNames.Extend] is PdfCosArray)
			{
				PdfCosArray extendArray = (PdfCosArray)dict[PdfNames.Extend];
				if (extendArray.Length == 2)
				{
					extendStart = extendArray.GetElementAsBool(0);
					extendEnd = extendArray.GetElementAsBool(1);
				}
			}
			FillSmoothFunction(cb, functions, t0, t1);
			cb.Type = 1;
			cb.Extend[0] = extendStart;
			cb.Extend[1] = extendEnd;
			MeshVertex pdfCbVertex = new MeshVertex();
			pdfCbVertex.x = x;
			pdfCbVertex.y = y;
			pdfCbVertex.color[0] = r;
			WriteVertex(cb, pdfCbVertex);
			MeshVertex pdfCbVertex2 = new MeshVertex();
			pdfCbVertex2.x = x2;
			pdfCbVertex2.y = y2;
			pdfCbVertex2.color[0] = r2;
			WriteVertex(cb, pdfCbVertex2);
		}

		/// <summary>
		/// Decodes a free-form triangle mesh. Each record is a flag, x, y, and either one
		/// parametric value (with functions) or all components, each scaled by its Decode range.
		/// </summary>
		internal static void FillBitmapTypeFour(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions, Stream dataStream)
		{
			int componentCount;
			MeshDecode decode = ReadMeshDecode(dict);
			if (functions.Count > 0)
			{
				componentCount = 1;
				// With functions, the stream carries one value per vertex, and Decode's first
				// component range becomes the sampling interval. For example, Decode [0 1 0 1 0 1]
				// samples t from 0 to 1.
				FillSmoothFunction(cb, functions, decode.componentMin[0], decode.componentMax[0]);
			}
			else
			{
				componentCount = cb.ColorSpace.ColorComponentCount;
			}
			MeshVertex pdfCbVertex = new MeshVertex();
			MeshVertex pdfCbVertex2 = new MeshVertex();
			MeshVertex pdfCbVertex3 = new MeshVertex();
			BitStreamReader bitStreamReader = new BitStreamReader(dataStream);
			// Records are read until the stream position reaches its length. A record with flag 3
			// or more is still read in full but emits nothing, which keeps later records aligned.
			while (dataStream.Position < dataStream.Length)
			{
				MeshVertex pdfCbVertex4 = new MeshVertex();
				int edgeFlag = bitStreamReader.ReadBits(decode.bitsPerFlag);
				pdfCbVertex4.x = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.xMin, decode.xMax);
				pdfCbVertex4.y = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.yMin, decode.yMax);
				for (int i = 0; i < componentCount; i++)
				{
					pdfCbVertex4.color[i] = ReadDecoded(bitStreamReader, decode.bitsPerComponent, decode.componentMin[i], decode.componentMax[i]);
				}
				// Flag 0 starts a new triangle from this record and the next two; the flags of
				// those two records are read and discarded.
				if (edgeFlag == 0)
				{
					// The fresh vertex becomes the first corner, and the other two are overwritten
					// in place. WriteVertex has already copied earlier values into Mesh, so this
					// does not change emitted triangles.
					pdfCbVertex = pdfCbVertex4;
					bitStreamReader.ReadBits(decode.bitsPerFlag);
					pdfCbVertex2.x = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.xMin, decode.xMax);
					pdfCbVertex2.y = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.yMin, decode.yMax);
					for (int j = 0; j < componentCount; j++)
					{
						pdfCbVertex2.color[j] = ReadDecoded(bitStreamReader, decode.bitsPerComponent, decode.componentMin[j], decode.componentMax[j]);
					}
					bitStreamReader.ReadBits(decode.bitsPerFlag);
					pdfCbVertex3.x = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.xMin, decode.xMax);
					pdfCbVertex3.y = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.yMin, decode.yMax);
					for (int k = 0; k < componentCount; k++)
					{
						pdfCbVertex3.color[k] = ReadDecoded(bitStreamReader, decode.bitsPerComponent, decode.componentMin[k], decode.componentMax[k]);
					}
					WriteVertex(cb, pdfCbVertex, pdfCbVertex2, pdfCbVertex3);
				}
				else if (edgeFlag == 1)
				{
					// Flag 1 builds the new triangle on the previous triangle's second and third
					// vertices.
					pdfCbVertex = pdfCbVertex2;
					pdfCbVertex2 = pdfCbVertex3;
					pdfCbVertex3 = pdfCbVertex4;
					WriteVertex(cb, pdfCbVertex, pdfCbVertex2, pdfCbVertex3);
				}
				else if (edgeFlag == 2)
				{
					// Flag 2 keeps the previous triangle's first vertex and reuses its third
					// vertex as the new second vertex.
					pdfCbVertex2 = pdfCbVertex3;
					pdfCbVertex3 = pdfCbVertex4;
					WriteVertex(cb, pdfCbVertex, pdfCbVertex2, pdfCbVertex3);
				}
			}
		}

		/// <summary>
		/// Decodes a lattice mesh: rows of VerticesPerRow vertices with no flags. Every pair of
		/// consecutive rows is joined into quads, and each quad is written as two triangles.
		/// </summary>
		internal static void FillBitmapTypeFive(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions, Stream dataStream)
		{
			MeshVertex[] currentRow;
			MeshVertex[] previousRow;
			int componentCount;
			MeshDecode decode = ReadMeshDecode(dict);
			if (functions.Count > 0)
			{
				componentCount = 1;
				FillSmoothFunction(cb, functions, decode.componentMin[0], decode.componentMax[0]);
			}
			else
			{
				componentCount = cb.ColorSpace.ColorComponentCount;
			}
			// On a seekable stream, returns before reading anything when the remaining bytes
			// cannot hold one row. With 8-bit coordinates and three 8-bit components, a vertex is
			// 40 bits, so 10 bytes hold 2 vertices, too few for a row of 3. Any function table is
			// already filled by then.
			if (dataStream.CanSeek)
			{
				long bitsPerVertex = 2L * decode.bitsPerCoordinate + (long)componentCount * decode.bitsPerComponent;
				long availableVertices = Math.Max(0L, dataStream.Length - dataStream.Position) * 8L / bitsPerVertex;
				if (decode.verticesPerRow > availableVertices)
				{
					return;
				}
			}
			// Two row buffers are swapped instead of reallocated. The row just read becomes
			// previousRow, and the older buffer is overwritten next.
			currentRow = new MeshVertex[decode.verticesPerRow];
			previousRow = new MeshVertex[decode.verticesPerRow];
			for (int i = 0; i < decode.verticesPerRow; i++)
			{
				currentRow[i] = new MeshVertex();
				previousRow[i] = new MeshVertex();
			}
			bool firstRow = true;
			BitStreamReader bitStreamReader = new BitStreamReader(dataStream);
			// Each pass reads one full row while bytes remain.
			while (dataStream.Position < dataStream.Length)
			{
				for (int j = 0; j < decode.verticesPerRow; j++)
				{
					currentRow[j].x = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.xMin, decode.xMax);
					currentRow[j].y = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.yMin, decode.yMax);
					for (int k = 0; k < componentCount; k++)
					{
						currentRow[j].color[k] = ReadDecoded(bitStreamReader, decode.bitsPerComponent, decode.componentMin[k], decode.componentMax[k]);
					}
				}
				// The first row has no row above it, so it only primes previousRow.
				if (!firstRow)
				{
					for (int j = 0; j < decode.verticesPerRow - 1; j++)
					{
						// Quad corners go previous j, previous j+1, current j+1, current j, so the
						// shared diagonal runs from previous j+1 to current j.
						WriteVertex(cb, previousRow[j], previousRow[j + 1], currentRow[j + 1], currentRow[j]);
					}
				}
				MeshVertex[] swapRow = previousRow;
				previousRow = currentRow;
				currentRow = swapRow;
				firstRow = false;
			}
		}

		/// <summary>
		/// Decodes a Coons patch mesh. BuildPatch completes each patch's 12 boundary points and 4
		/// corner colors into a 4 by 4 grid, and the patch is then subdivided into 64 small patches
		/// written as 128 triangles.
		/// </summary>
		internal static void FillBitmapTypeSix(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions, Stream dataStream)
		{
			bool emitPatch;
			// Copies of the last emitted patch's points and colors, kept so that flags 1 to 3 can
			// reuse one of its edges.
			double[][] previousColors = ShadingPainter.NewJaggedArray<double>(4, 32);
			PatchPoint[] previousPoints = new PatchPoint[12];
			for (int i = 0; i < previousPoints.Length; i++)
			{
				previousPoints[i] = new PatchPoint();
			}
			MeshDecode decode = ReadMeshDecode(dict);
			int componentCount;
			if (functions.Count > 0)
			{
				componentCount = 1;
				FillSmoothFunction(cb, functions, decode.componentMin[0], decode.componentMax[0]);
			}
			else
			{
				componentCount = cb.ColorSpace.ColorComponentCount;
			}
			bool hasPrevious = false;
			BitStreamReader bitStreamReader = new BitStreamReader(dataStream);
			// Reused for every record. Entries a flag 1 to 3 record does not read are filled from
			// the previous patch below.
			PatchPoint[] points = new PatchPoint[12];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new PatchPoint();
			}
			double[][] colors = ShadingPainter.NewJaggedArray<double>(4, 32);
			while (dataStream.Position < dataStream.Length)
			{
				int pointStart, colorStart;
				// Flag 0 reads all 12 points and 4 colors. Flags 1 to 3 read only points 4 to 11
				// and colors 2 and 3, since the first edge comes from the previous patch.
				int edgeFlag = bitStreamReader.ReadBits(decode.bitsPerFlag);
				if (edgeFlag == 0)
				{
					pointStart = 0;
					colorStart = 0;
				}
				else
				{
					pointStart = 4;
					colorStart = 2;
				}
				for (int i = pointStart; i < 12; i++)
				{
					points[i].X = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.xMin, decode.xMax);
					points[i].Y = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.yMin, decode.yMax);
				}
				for (int i = colorStart; i < 4; i++)
				{
					for (int j = 0; j < componentCount; j++)
					{
						colors[i][j] = ReadDecoded(bitStreamReader, decode.bitsPerComponent, decode.componentMin[j], decode.componentMax[j]);
					}
				}
				// With no previous patch, or with a flag above 3, the record is consumed but no
				// patch is emitted.
				emitPatch = false;
				if (edgeFlag == 0)
				{
					emitPatch = true;
				}
				else if (edgeFlag == 1 & hasPrevious)
				{
					// Flag 1 takes the previous patch's points 3 to 6 and its colors 1 and 2 as
					// this patch's first edge and first two colors.
					points[0] = previousPoints[3];
					points[1] = previousPoints[4];
					points[2] = previousPoints[5];
					points[3] = previousPoints[6];
					// Only componentCount values move, matching what the stream supplies per
					// color.
					Array.Copy(previousColors[1], colors[0], componentCount);
					Array.Copy(previousColors[2], colors[1], componentCount);
					emitPatch = true;
				}
				else if (edgeFlag == 2 & hasPrevious)
				{
					// Flag 2 reuses the previous patch's points 6 to 9 and its colors 2 and 3.
					points[0] = previousPoints[6];
					points[1] = previousPoints[7];
					points[2] = previousPoints[8];
					points[3] = previousPoints[9];
					Array.Copy(previousColors[2], colors[0], componentCount);
					Array.Copy(previousColors[3], colors[1], componentCount);
					emitPatch = true;
				}
				else if (edgeFlag == 3 & hasPrevious)
				{
					// Flag 3 reuses points 9, 10 and 11, wraps around to point 0, and reuses
					// colors 3 and 0.
					points[0] = previousPoints[9];
					points[1] = previousPoints[10];
					points[2] = previousPoints[11];
					points[3] = previousPoints[0];
					Array.Copy(previousColors[3], colors[0], componentCount);
					Array.Copy(previousColors[0], colors[1], componentCount);
					emitPatch = true;
				}
				if (emitPatch)
				{
					// BuildPatch sets only points, so the colors are copied into the patch
					// afterwards.
					CoonsPatch patch = BuildPatch(6, points);
					for (int i = 0; i < 4; i++)
					{
						Array.Copy(colors[i], patch.colors[i], componentCount);
					}
					// Depth 3 in each direction gives 8 strips of 8 pieces each: 64 sub-patches,
					// 128 triangles, 384 vertices per patch.
					SubdivideFirstDirection(cb, patch, 3, 3);
					for (int i = 0; i < 12; i++)
					{
						// The edge is saved as new PatchPoint values built from the coordinates,
						// so the saved copy keeps its values while points is refilled by the next
						// record.
						previousPoints[i] = new PatchPoint(points[i].X, points[i].Y);
					}
					for (int i = 0; i < 4; i++)
					{
						Array.Copy(colors[i], previousColors[i], componentCount);
					}
					hasPrevious = true;
				}
			}
		}

		/// <summary>
		/// Handles records like the Coons builder, but each patch carries 16 points, the last four
		/// being interior control points, so BuildPatch needs no estimate. Only perimeter indices 0
		/// to 11 of the saved patch feed a shared edge.
		/// </summary>
		internal static void FillBitmapTypeSeven(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions, Stream dataStream)
		{
			bool emitPatch;
			double[][] previousColors = ShadingPainter.NewJaggedArray<double>(4, 32);
			PatchPoint[] previousPoints = new PatchPoint[16];
			for (int i = 0; i < previousPoints.Length; i++)
			{
				previousPoints[i] = new PatchPoint();
			}
			MeshDecode decode = ReadMeshDecode(dict);
			int componentCount;
			if (functions.Count > 0)
			{
				componentCount = 1;
				FillSmoothFunction(cb, functions, decode.componentMin[0], decode.componentMax[0]);
			}
			else
			{
				componentCount = cb.ColorSpace.ColorComponentCount;
			}
			bool hasPrevious = false;
			BitStreamReader bitStreamReader = new BitStreamReader(dataStream);
			PatchPoint[] points = new PatchPoint[16];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new PatchPoint();
			}
			double[][] colors = ShadingPainter.NewJaggedArray<double>(4, 32);
			while (dataStream.Position < dataStream.Length)
			{
				int pointStart, colorStart;
				int edgeFlag = bitStreamReader.ReadBits(decode.bitsPerFlag);
				if (edgeFlag == 0)
				{
					pointStart = 0;
					colorStart = 0;
				}
				else
				{
					pointStart = 4;
					colorStart = 2;
				}
				// Flags 1 to 3 read points 4 to 15, so the interior points always come from the
				// stream.
				for (int i = pointStart; i < 16; i++)
				{
					points[i].X = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.xMin, decode.xMax);
					points[i].Y = ReadDecoded(bitStreamReader, decode.bitsPerCoordinate, decode.yMin, decode.yMax);
				}
				for (int i = colorStart; i < 4; i++)
				{
					for (int j = 0; j < componentCount; j++)
					{
						colors[i][j] = ReadDecoded(bitStreamReader, decode.bitsPerComponent, decode.componentMin[j], decode.componentMax[j]);
					}
				}
				emitPatch = false;
				if (edgeFlag == 0)
				{
					emitPatch = true;
				}
				else if (edgeFlag == 1 & hasPrevious)
				{
					points[0] = previousPoints[3];
					points[1] = previousPoints[4];
					points[2] = previousPoints[5];
					points[3] = previousPoints[6];
					Array.Copy(previousColors[1], colors[0], componentCount);
					Array.Copy(previousColors[2], colors[1], componentCount);
					emitPatch = true;
				}
				else if (edgeFlag == 2 & hasPrevious)
				{
					points[0] = previousPoints[6];
					points[1] = previousPoints[7];
					points[2] = previousPoints[8];
					points[3] = previousPoints[9];
					Array.Copy(previousColors[2], colors[0], componentCount);
					Array.Copy(previousColors[3], colors[1], componentCount);
					emitPatch = true;
				}
				else if (edgeFlag == 3 & hasPrevious)
				{
					points[0] = previousPoints[9];
					points[1] = previousPoints[10];
					points[2] = previousPoints[11];
					points[3] = previousPoints[0];
					Array.Copy(previousColors[3], colors[0], componentCount);
					Array.Copy(previousColors[0], colors[1], componentCount);
					emitPatch = true;
				}
				if (emitPatch)
				{
					CoonsPatch patch = BuildPatch(7, points);
					for (int i = 0; i < 4; i++)
					{
						Array.Copy(colors[i], patch.colors[i], componentCount);
					}
					SubdivideFirstDirection(cb, patch, 3, 3);
					for (int i = 0; i < 16; i++)
					{
						previousPoints[i] = new PatchPoint(points[i].X, points[i].Y);
					}
					for (int i = 0; i < 4; i++)
					{
						Array.Copy(colors[i], previousColors[i], colors[i].Length);
					}
					hasPrevious = true;
				}
			}
		}

		/// <summary>
		/// Appends one vertex to Mesh. How many color values follow x and y depends on UseFunction
		/// at the moment of the call.
		/// </summary>
		private static void WriteVertex(GraphicShading cb, MeshVertex pdfCbVertex)
		{
			int componentCount = ((!cb.UseFunction) ? cb.ColorSpace.ColorComponentCount : 1);
			cb.Mesh.Add(pdfCbVertex.x);
			cb.Mesh.Add(pdfCbVertex.y);
			for (int i = 0; i < componentCount; i++)
			{
				cb.Mesh.Add(pdfCbVertex.color[i]);
			}
		}

		/// <summary>
		/// Appends one triangle as three consecutive vertices.
		/// </summary>
		private static void WriteVertex(GraphicShading cb, MeshVertex pdfVertex1, MeshVertex pdfVertex2, MeshVertex pdfVertex3)
		{
			WriteVertex(cb, pdfVertex1);
			WriteVertex(cb, pdfVertex2);
			WriteVertex(cb, pdfVertex3);
		}

		/// <summary>
		/// Marks the shading as function-based and fills the 256-row table. A single function
		/// supplies all components, while several functions supply one component each.
		/// </summary>
		internal static void FillSmoothFunction(GraphicShading cb, List<PdfFunction> functions, double t0, double t1)
		{
			cb.UseFunction = true;
			// An empty list also goes to FillSmoothFunctions, which then writes only the 1.0
			// marker at slot 0 of each row.
			if (functions.Count == 1)
			{
				FillSmoothFunction(cb, functions[0], t0, t1);
			}
			else
			{
				FillSmoothFunctions(cb, functions, t0, t1);
			}
		}

		/// <summary>
		/// Evaluates the function at 256 evenly spaced points from t0 to t1. For t0 = 0 and t1 = 1,
		/// row 128 uses t = 128/255, about 0.502, and row 255 uses exactly t1.
		/// </summary>
		internal static void FillSmoothFunction(GraphicShading cb, PdfFunction function, double t0, double t1)
		{
			double[] input = new double[1];
			for (int i = 0; i < 256; i++)
			{
				input[0] = t0 + (double)i / 255.0 * (t1 - t0);
				double[] output = function.Calculate(input);
				// At most 31 outputs are copied, keeping the last slot free. Then 1.0 is written
				// right after the color components, for example at slot 3 for RGB.
				Array.Copy(output, 0, cb.Function[i], 0, Math.Min(output.Length, cb.Function[i].Length - 1));
				cb.Function[i][cb.ColorSpace.ColorComponentCount] = 1.0;
			}
		}

		/// <summary>
		/// Each function contributes its first output as one component. The 1.0 marker lands at
		/// index functions.Count, which FromDictionary made equal to the component count when
		/// Function is an array.
		/// </summary>
		internal static void FillSmoothFunctions(GraphicShading cb, List<PdfFunction> functions, double t0, double t1)
		{
			double[] input = new double[1];
			for (int i = 0; i < 256; i++)
			{
				input[0] = t0 + (double)i / 255.0 * (t1 - t0);
				int j;
				for (j = 0; j < functions.Count; j++)
				{
					double[] output = functions[j].Calculate(input);
					cb.Function[i][j] = output[0];
				}
				cb.Function[i][j] = 1.0;
			}
		}

		/// <summary>
		/// Gathers the mesh stream layout: coordinate and component ranges from Decode, and bit
		/// widths from the dictionary. Unsupported widths are forced to 8, and VerticesPerRow is
		/// raised to at least 2.
		/// </summary>
		internal static MeshDecode ReadMeshDecode(PdfCosDictionary dict)
		{
			int index;
			MeshDecode pdfCbDecode = new MeshDecode();
			// By default, every coordinate and component maps onto [0, 1].
			pdfCbDecode.xMin = (pdfCbDecode.yMin = 0.0);
			pdfCbDecode.xMax = (pdfCbDecode.yMax = 1.0);
			index = 0;
			while (index < pdfCbDecode.componentMin.Length)
			{
				pdfCbDecode.componentMin[index] = 0.0;
				pdfCbDecode.componentMax[index] = 1.0;
				index++;
			}
			// Missing entries read as 0 and are then caught by the range checks below.
			pdfCbDecode.verticesPerRow = (int)dict.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			pdfCbDecode.bitsPerFlag = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 0.0);
			pdfCbDecode.bitsPerCoordinate = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			pdfCbDecode.bitsPerComponent = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 0.0);
			if (dict[PdfNames.Decode] is PdfCosArray)
			{
				PdfCosArray decodeArray = (PdfCosArray)dict[PdfNames.Decode];
				// Decode needs the x and y ranges plus at least one component range. After the
				// first four numbers, each pair is one component range, so 10 numbers give 3
				// ranges; an odd leftover number is ignored.
				if (decodeArray.Length >= 6)
				{
					double[] values = NumberArrays.ToDoubles(decodeArray);
					int rangeCount = (values.Length - 4) / 2;
					pdfCbDecode.xMin = values[0];
					pdfCbDecode.xMax = values[1];
					pdfCbDecode.yMin = values[2];
					pdfCbDecode.yMax = values[3];
					index = 0;
					// Ranges beyond the capacity of componentMin are dropped.
					while (index < rangeCount && index < pdfCbDecode.componentMin.Length)
					{
						pdfCbDecode.componentMin[index] = values[4 + index * 2];
						pdfCbDecode.componentMax[index] = values[5 + index * 2];
						index++;
					}
				}
			}
			// With one vertex per row the lattice loop would form no quads, so values below 2
			// become 2.
			if (pdfCbDecode.verticesPerRow < 2)
			{
				pdfCbDecode.verticesPerRow = 2;
			}
			// A flag width other than 2, 4 or 8 bits becomes 8.
			if (pdfCbDecode.bitsPerFlag != 2 && pdfCbDecode.bitsPerFlag != 4 && pdfCbDecode.bitsPerFlag != 8)
			{
				pdfCbDecode.bitsPerFlag = 8;
			}
			// Coordinate widths outside 1, 2, 4, 8, 12, 16, 24 and 32 become 8.
			if (pdfCbDecode.bitsPerCoordinate != 1 && pdfCbDecode.bitsPerCoordinate != 2 && pdfCbDecode.bitsPerCoordinate != 4 && pdfCbDecode.bitsPerCoordinate != 8 && pdfCbDecode.bitsPerCoordinate != 12 && pdfCbDecode.bitsPerCoordinate != 16 && pdfCbDecode.bitsPerCoordinate != 24 && pdfCbDecode.bitsPerCoordinate != 32)
			{
				pdfCbDecode.bitsPerCoordinate = 8;
			}
			// Component widths outside 1, 2, 4, 8, 12 and 16 become 8.
			if (pdfCbDecode.bitsPerComponent != 1 && pdfCbDecode.bitsPerComponent != 2 && pdfCbDecode.bitsPerComponent != 4 && pdfCbDecode.bitsPerComponent != 8 && pdfCbDecode.bitsPerComponent != 12 && pdfCbDecode.bitsPerComponent != 16)
			{
				pdfCbDecode.bitsPerComponent = 8;
			}
			return pdfCbDecode;
		}

		/// <summary>
		/// Reads an unsigned field of the given width and maps 0 to 2^bits - 1 linearly onto
		/// [decodeMin, decodeMax]. With 8 bits and range [0, 1], 255 gives 1.0 and 51 gives 0.2;
		/// with 16 bits and range [-100, 100], 0 gives -100.
		/// </summary>
		internal static double ReadDecoded(BitStreamReader stream, int bitsPerComponent, double decodeMin, double decodeMax)
		{
			double scale = 1.0 / (Math.Pow(2.0, bitsPerComponent) - 1.0);
			return decodeMin + (double)stream.ReadBits(bitsPerComponent) * (decodeMax - decodeMin) * scale;
		}

		/// <summary>
		/// Places stream points into a 4 by 4 grid. Points 0 to 3 run along row 0, points 4 to 6 go
		/// down column 3, points 7 to 9 run back along row 3, and points 10 and 11 go up column 0.
		/// Type 6 derives the four interior points; type 7 takes them from points 12 to 15 in the
		/// order [1][1], [1][2], [2][2], [2][1].
		/// </summary>
		internal static CoonsPatch BuildPatch(int shadingType, PatchPoint[] buffer)
		{
			CoonsPatch result = new CoonsPatch();
			if (shadingType == 6)
			{
				result.points[0][0] = buffer[0];
				result.points[0][1] = buffer[1];
				result.points[0][2] = buffer[2];
				result.points[0][3] = buffer[3];
				result.points[1][3] = buffer[4];
				result.points[2][3] = buffer[5];
				result.points[3][3] = buffer[6];
				result.points[3][2] = buffer[7];
				result.points[3][1] = buffer[8];
				result.points[3][0] = buffer[9];
				result.points[2][0] = buffer[10];
				result.points[1][0] = buffer[11];
				// Each interior point uses its nearest corner, that corner's two boundary
				// neighbours, and points farther away. The same weighting is rotated for each of
				// the four corners.
				result.points[1][1] = InteriorControlPoint(result.points[0][0], result.points[0][1], result.points[1][0], result.points[0][3], result.points[3][0], result.points[3][1], result.points[1][3], result.points[3][3]);
				result.points[1][2] = InteriorControlPoint(result.points[0][3], result.points[0][2], result.points[1][3], result.points[0][0], result.points[3][3], result.points[3][2], result.points[1][0], result.points[3][0]);
				result.points[2][1] = InteriorControlPoint(result.points[3][0], result.points[3][1], result.points[2][0], result.points[3][3], result.points[0][0], result.points[0][1], result.points[2][3], result.points[0][3]);
				result.points[2][2] = InteriorControlPoint(result.points[3][3], result.points[3][2], result.points[2][3], result.points[3][0], result.points[0][3], result.points[0][2], result.points[2][0], result.points[0][0]);
			}
			else if (shadingType == 7)
			{
				result.points[0][0] = buffer[0];
				result.points[0][1] = buffer[1];
				result.points[0][2] = buffer[2];
				result.points[0][3] = buffer[3];
				result.points[1][3] = buffer[4];
				result.points[2][3] = buffer[5];
				result.points[3][3] = buffer[6];
				result.points[3][2] = buffer[7];
				result.points[3][1] = buffer[8];
				result.points[3][0] = buffer[9];
				result.points[2][0] = buffer[10];
				result.points[1][0] = buffer[11];
				result.points[1][1] = buffer[12];
				result.points[1][2] = buffer[13];
				result.points[2][2] = buffer[14];
				result.points[2][1] = buffer[15];
			}
			return result;
		}

		/// <summary>
		/// Computes (-4 v0 + 6 (v1 + v2) - 2 (v3 + b0) + 3 (b1 + b2) - b3) / 9 for X and Y
		/// separately. The weights sum to 9, so equal inputs return the same point. On the even
		/// grid [i][j] = (j, i), the [1][1] call gives (0 + 6 - 6 + 12 - 3) / 9 = 1 in X and
		/// likewise 1 in Y.
		/// </summary>
		internal static PatchPoint InteriorControlPoint(PatchPoint v0, PatchPoint v1, PatchPoint v2, PatchPoint v3, PatchPoint b0, PatchPoint b1, PatchPoint b2, PatchPoint b3)
		{
			PatchPoint pdfPoint = new PatchPoint();
			pdfPoint.X = -4.0 * v0.X;
			pdfPoint.X += 6.0 * (v1.X + v2.X);
			pdfPoint.X += -2.0 * (v3.X + b0.X);
			pdfPoint.X += 3.0 * (b1.X + b2.X);
			pdfPoint.X += -1.0 * b3.X;
			pdfPoint.X /= 9.0;
			pdfPoint.Y = -4.0 * v0.Y;
			pdfPoint.Y += 6.0 * (v1.Y + v2.Y);
			pdfPoint.Y += -2.0 * (v3.Y + b0.Y);
			pdfPoint.Y += 3.0 * (b1.Y + b2.Y);
			pdfPoint.Y += -1.0 * b3.Y;
			pdfPoint.Y /= 9.0;
			return pdfPoint;
		}
		/// <summary>
		/// Halves the patch along its rows iDepth times, then hands each strip to
		/// SubdivideSecondDirection with numvars as its depth. The shown callers pass 3 for both.
		/// </summary>
		internal static void SubdivideFirstDirection(GraphicShading cb, CoonsPatch pc, int iDepth, int numvars)
		{
			CoonsPatch pdfPatch = new CoonsPatch();
			CoonsPatch pdfPatch2 = new CoonsPatch();
			SplitFirstDirection(pc, pdfPatch, pdfPatch2);
			iDepth--;
			if (iDepth == 0)
			{
				SubdivideSecondDirection(pdfPatch, cb, numvars);
				SubdivideSecondDirection(pdfPatch2, cb, numvars);
			}
			else
			{
				SubdivideFirstDirection(cb, pdfPatch, iDepth, numvars);
				SubdivideFirstDirection(cb, pdfPatch2, iDepth, numvars);
			}
		}

		/// <summary>
		/// Splits every row curve at its midpoint into two halves. Corner colors are 0 at [0][0], 1
		/// at [0][3], 2 at [3][3] and 3 at [3][0]; the new corners on the cut get the average of
		/// the two colors they lie between.
		/// </summary>
		internal static void SplitFirstDirection(CoonsPatch p0, CoonsPatch pl, CoonsPatch pr)
		{
			SplitCurve(p0.points[0], pl.points[0], pr.points[0], 1);
			SplitCurve(p0.points[1], pl.points[1], pr.points[1], 1);
			SplitCurve(p0.points[2], pl.points[2], pr.points[2], 1);
			SplitCurve(p0.points[3], pl.points[3], pr.points[3], 1);
			Array.Copy(p0.colors[0], pl.colors[0], p0.colors[0].Length);
			AverageColor(pl.colors[1], p0.colors[0], p0.colors[1]);
			AverageColor(pl.colors[2], p0.colors[2], p0.colors[3]);
			Array.Copy(p0.colors[3], pl.colors[3], p0.colors[3].Length);
			// The second half starts with the cut colors the first half just computed, so both
			// halves agree along the shared edge.
			Array.Copy(pl.colors[1], pr.colors[0], pl.colors[1].Length);
			Array.Copy(p0.colors[1], pr.colors[1], p0.colors[1].Length);
			Array.Copy(p0.colors[2], pr.colors[2], p0.colors[2].Length);
			Array.Copy(pl.colors[2], pr.colors[3], pl.colors[2].Length);
		}

		/// <summary>
		/// Writes the per-component midpoint into rgb across its full length, so rgb_start and
		/// rgb_end must be at least as long.
		/// </summary>
		internal static void AverageColor(double[] rgb, double[] rgb_start, double[] rgb_end)
		{
			for (int i = 0; i < rgb.Length; i++)
			{
				rgb[i] = (rgb_start[i] + rgb_end[i]) * 0.5;
			}
		}

		/// <summary>
		/// De Casteljau split at t = 0.5 of the cubic with control points p0[0], p0[d], p0[2d] and
		/// p0[3d], writing one half into pl and the other into pr. For x = 0, 1, 2, 3, the halves
		/// are 0, 0.5, 1, 1.5 and 1.5, 2, 2.5, 3.
		/// </summary>
		internal static void SplitCurve(PatchPoint[] p0, PatchPoint[] pl, PatchPoint[] pr, int d)
		{
			double midX = (p0[d].X + p0[2 * d].X) * 0.5;
			double midY = (p0[d].Y + p0[2 * d].Y) * 0.5;
			pl[d].X = (p0[0].X + p0[d].X) * 0.5;
			pl[d].Y = (p0[0].Y + p0[d].Y) * 0.5;
			pr[2 * d].X = (p0[2 * d].X + p0[3 * d].X) * 0.5;
			pr[2 * d].Y = (p0[2 * d].Y + p0[3 * d].Y) * 0.5;
			pl[2 * d].X = (pl[d].X + midX) * 0.5;
			pl[2 * d].Y = (pl[d].Y + midY) * 0.5;
			pr[d].X = (midX + pr[2 * d].X) * 0.5;
			pr[d].Y = (midY + pr[2 * d].Y) * 0.5;
			// Both halves end and start at the same curve midpoint, so the pieces meet without a
			// gap.
			pl[3 * d].X = (pl[2 * d].X + pr[d].X) * 0.5;
			pl[3 * d].Y = (pl[2 * d].Y + pr[d].Y) * 0.5;
			pr[0].X = (pl[2 * d].X + pr[d].X) * 0.5;
			pr[0].Y = (pl[2 * d].Y + pr[d].Y) * 0.5;
			pl[0].X = p0[0].X;
			pl[0].Y = p0[0].Y;
			pr[3 * d].X = p0[3 * d].X;
			pr[3 * d].Y = p0[3 * d].Y;
		}

		/// <summary>
		/// Halves along the columns iDepth times, and writes each final piece through WritePatch.
		/// </summary>
		internal static void SubdivideSecondDirection(CoonsPatch Pn, GraphicShading cb, int iDepth)
		{
			CoonsPatch pdfPatch = new CoonsPatch();
			CoonsPatch pdfPatch2 = new CoonsPatch();
			SplitSecondDirection(Pn, pdfPatch, pdfPatch2);
			iDepth--;
			if (iDepth == 0)
			{
				WritePatch(pdfPatch, cb);
				WritePatch(pdfPatch2, cb);
			}
			else
			{
				SubdivideSecondDirection(pdfPatch, cb, iDepth);
				SubdivideSecondDirection(pdfPatch2, cb, iDepth);
			}
		}

		/// <summary>
		/// Splits each of the four column curves at its midpoint into a half on the row 0 side (pl)
		/// and a half on the row 3 side (pr). The colors on the cut are averages of colors 1 and 2
		/// and of colors 0 and 3.
		/// </summary>
		internal static void SplitSecondDirection(CoonsPatch p0, CoonsPatch pl, CoonsPatch pr)
		{
			SplitCurve(Column(p0, 0), Column(pl, 0), Column(pr, 0), 1);
			SplitCurve(Column(p0, 1), Column(pl, 1), Column(pr, 1), 1);
			SplitCurve(Column(p0, 2), Column(pl, 2), Column(pr, 2), 1);
			SplitCurve(Column(p0, 3), Column(pl, 3), Column(pr, 3), 1);
			Array.Copy(p0.colors[0], pl.colors[0], p0.colors[0].Length);
			Array.Copy(p0.colors[1], pl.colors[1], p0.colors[1].Length);
			AverageColor(pl.colors[2], p0.colors[1], p0.colors[2]);
			AverageColor(pl.colors[3], p0.colors[0], p0.colors[3]);
			Array.Copy(pl.colors[3], pr.colors[0], pl.colors[3].Length);
			Array.Copy(pl.colors[2], pr.colors[1], pl.colors[2].Length);
			Array.Copy(p0.colors[2], pr.colors[2], p0.colors[2].Length);
			Array.Copy(p0.colors[3], pr.colors[3], p0.colors[3].Length);
		}

		/// <summary>
		/// The points of one column of a patch, top to bottom. They are the patch's own objects, so
		/// SplitCurve writes the halves into the patch.
		/// </summary>
		private static PatchPoint[] Column(CoonsPatch patch, int column)
		{
			return new PatchPoint[] { patch.points[0][column], patch.points[1][column], patch.points[2][column], patch.points[3][column] };
		}

		/// <summary>
		/// Emits only the four corner points and colors as two triangles. The inner control points
		/// affect only where these corners land after subdivision.
		/// </summary>
		internal static void WritePatch(CoonsPatch pc, GraphicShading cb)
		{
			MeshVertex vertex1 = new MeshVertex();
			MeshVertex vertex2 = new MeshVertex();
			MeshVertex vertex3 = new MeshVertex();
			MeshVertex vertex4 = new MeshVertex();
			vertex1.x = pc.points[0][0].X;
			vertex1.y = pc.points[0][0].Y;
			Array.Copy(pc.colors[0], vertex1.color, vertex1.color.Length);
			vertex2.x = pc.points[0][3].X;
			vertex2.y = pc.points[0][3].Y;
			Array.Copy(pc.colors[1], vertex2.color, vertex2.color.Length);
			vertex3.x = pc.points[3][3].X;
			vertex3.y = pc.points[3][3].Y;
			Array.Copy(pc.colors[2], vertex3.color, vertex3.color.Length);
			vertex4.x = pc.points[3][0].X;
			vertex4.y = pc.points[3][0].Y;
			Array.Copy(pc.colors[3], vertex4.color, vertex4.color.Length);
			WriteVertex(cb, vertex1, vertex2, vertex3, vertex4);
		}

		/// <summary>
		/// Splits a quad given in order around its edge into triangles (1, 2, 4) and (2, 4, 3),
		/// which share the diagonal from vertex 2 to vertex 4.
		/// </summary>
		private static void WriteVertex(GraphicShading cb, MeshVertex pdfVertex1, MeshVertex pdfVertex2, MeshVertex pdfVertex3, MeshVertex pdfVertex4)
		{
			WriteVertex(cb, pdfVertex1, pdfVertex2, pdfVertex4);
			WriteVertex(cb, pdfVertex2, pdfVertex4, pdfVertex3);
		}
	}
}
