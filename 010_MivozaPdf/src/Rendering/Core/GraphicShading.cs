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
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicShading
	{
		private int type;
		internal const int ResolutionFactor = 32;
		private double[] bbox;
		private PdfColorSpace colorSpace;
		private PdfMatrix matrix;
		private bool useBackground;
		private double[] background;
		private bool useFunction;
		private double[][] function;
		private bool[] extend;
		private List<double> mesh;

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
			for (int i = 0; i < function.Length; i++)
			{
				function[i] = new double[32];
			}
			extend = new bool[2];
			matrix = new PdfMatrix();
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox GetBounds(PdfMatrix matrix)
		{
			int index = 0;
			matrix = new PdfMatrix(matrix);
			matrix.Multiply(this.matrix, false);
			int vertexSize = (useFunction ? 3 : (2 + colorSpace.ColorComponentCount));
			int vertexCount = mesh.Count / vertexSize;
			if (type == 0 || type == 1)
			{
				return new BoundingBox(1, 1, -1, -1);
			}
			if (vertexCount == 0)
			{
				return new BoundingBox(0, 0, 0, 0);
			}
			PdfPoint pdfPoint = new PdfPoint(mesh[0], mesh[1]);
			index += vertexSize;
			pdfPoint = matrix.TransformPoint(pdfPoint);
			double minX, minY;
			double maxX, maxY;
			minX = maxX = pdfPoint.X;
			minY = maxY = pdfPoint.Y;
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

		internal static GraphicShading TestBitmap(PdfCosDictionary dict)
		{
			List<PdfFunction> functions = new List<PdfFunction>();
			GraphicShading graphicShading = new GraphicShading();
			int shadingType = (int)dict.GetKeyValueAsNumber(PdfNames.ShadingType, -1.0);
			if (dict[PdfNames.ColorSpace] == null)
			{
				return null;
			}
			graphicShading.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(dict[PdfNames.ColorSpace]);

			if (dict[PdfNames.Background] is PdfCosArray)
			{
				graphicShading.UseBackground = true;
				graphicShading.Background = NodeHelper.InsertPath((PdfCosArray)dict[PdfNames.Background]);
			}
			if (dict[PdfNames.BBox] is PdfCosArray)
			{
				graphicShading.Bbox = NodeHelper.InsertPath((PdfCosArray)dict[PdfNames.BBox]);
			}
			if (dict[PdfNames.Function] is PdfCosDictionary)
			{
				PdfFunction item = PdfFunction.CreateFromCosFunction((PdfCosDictionary)((PdfCosDictionary)dict)[PdfNames.Function]);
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
					PdfFunction item = PdfFunction.CreateFromCosFunction((functionArray[i] as PdfCosDictionary));
					functions.Add(item);
				}
			}
			int maxComponentCount = (functions.Count > 0) ? graphicShading.Function[0].Length - 1 : graphicShading.Function[0].Length;
			if (graphicShading.ColorSpace.ColorComponentCount > maxComponentCount)
			{
				return null;
			}
			Stream decodedStream = null;
			if (shadingType >= 4 && shadingType <= 7)
			{
				decodedStream = ((PdfCosStream)dict).DecodedStream;
			}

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

		private static void FillBitmapTypeOne(PdfCosDictionary dict, GraphicShading cb, PdfFunction function)
		{
			PcitureLoader[] corners = new PcitureLoader[4]
			{
				new PcitureLoader(),
				new PcitureLoader(),
				new PcitureLoader(),
				new PcitureLoader()
			};
			double left, bottom;
			left = bottom = 0.0;
			double right, top;
			right = top = 1.0;
			if (dict[PdfNames.Domain] is PdfCosArray)
			{
				PdfCosArray domainArray = (PdfCosArray)dict[PdfNames.Domain];
				if (domainArray.Length == 4)
				{
					double[] domain = NodeHelper.InsertPath(domainArray);
					left = domain[0];
					right = domain[1];
					bottom = domain[2];
					top = domain[3];
				}
			}
			PdfMatrix pdfMatrix = new PdfMatrix();
			if (dict[PdfNames.Matrix] is PdfCosArray)
			{
				PdfCosArray matrixArray = (PdfCosArray)dict[PdfNames.Matrix];
				if (matrixArray.Length == 6)
				{
					double[] values = NodeHelper.InsertPath(matrixArray);
					pdfMatrix = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
			}
			PdfPoint pdfPoint = new PdfPoint();
			double[] input = new double[2];
			for (int i = 0; i < 32; i++)
			{
				double bottom2 = bottom + (top - bottom) * (double)i / 32.0;
				double top2 = bottom + (top - bottom) * (double)(i + 1) / 32.0;
				for (int j = 0; j < 32; j++)
				{
					double left2 = left + (right - left) * (double)j / 32.0;
					double right2 = left + (right - left) * (double)(j + 1) / 32.0;
					corners[0].firstWindow = left2;
					corners[0].variableMap = bottom2;
					corners[1].firstWindow = right2;
					corners[1].variableMap = bottom2;
					corners[2].firstWindow = right2;
					corners[2].variableMap = top2;
					corners[3].firstWindow = left2;
					corners[3].variableMap = top2;
					for (int k = 0; k < 4; k++)
					{
						input[0] = corners[k].firstWindow;
						input[1] = corners[k].variableMap;
						corners[k].idInitialized = function.Calculate(input);
						pdfPoint.firstWindow = corners[k].firstWindow;
						pdfPoint.variableMap = corners[k].variableMap;
						pdfPoint = pdfMatrix.TransformPoint(pdfPoint.X, pdfPoint.Y);
						corners[k].firstWindow = pdfPoint.firstWindow;
						corners[k].variableMap = pdfPoint.variableMap;
					}
					WriteVertex(cb, corners[0], corners[1], corners[2], corners[3]);
				}
			}
		}

		internal static void FillBitmapTypeTwo(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions)
		{
			double x = 0.0;
			double y = 0.0;
			double x2 = 1.0;
			double y2 = 1.0;
			if (dict[PdfNames.Coords] is PdfCosArray)
			{
				PdfCosArray coordsArray = (PdfCosArray)dict[PdfNames.Coords];
				if (coordsArray.Length == 4)
				{
					double[] coords = NodeHelper.InsertPath(coordsArray);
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
					double[] domain = NodeHelper.InsertPath(domainArray);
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
			cb.Type = 0;
			cb.Extend[0] = extendStart;
			cb.Extend[1] = extendEnd;
			PcitureLoader pdfCbVertex = new PcitureLoader();
			pdfCbVertex.firstWindow = x;
			pdfCbVertex.variableMap = y;
			pdfCbVertex.idInitialized[0] = 0.0;
			WriteVertex(cb, pdfCbVertex);
			PcitureLoader pdfCbVertex2 = new PcitureLoader();
			pdfCbVertex2.firstWindow = x2;
			pdfCbVertex2.variableMap = y2;
			pdfCbVertex2.idInitialized[0] = 0.0;
			WriteVertex(cb, pdfCbVertex2);
		}

		internal static void FillBitmapTypeThree(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions)
		{
			double x = 0.0;
			double y = 0.0;
			double r = 1.0;
			double x2 = 1.0;
			double y2 = 1.0;
			double r2 = 1.0;
			if (dict[PdfNames.Coords] is PdfCosArray)
			{
				PdfCosArray coordsArray = (PdfCosArray)dict[PdfNames.Coords];
				if (coordsArray.Length == 6)
				{
					double[] coords = NodeHelper.InsertPath(coordsArray);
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
					double[] domain = NodeHelper.InsertPath(domainArray);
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
			PcitureLoader pdfCbVertex = new PcitureLoader();
			pdfCbVertex.firstWindow = x;
			pdfCbVertex.variableMap = y;
			pdfCbVertex.idInitialized[0] = r;
			WriteVertex(cb, pdfCbVertex);
			PcitureLoader pdfCbVertex2 = new PcitureLoader();
			pdfCbVertex2.firstWindow = x2;
			pdfCbVertex2.variableMap = y2;
			pdfCbVertex2.idInitialized[0] = r2;
			WriteVertex(cb, pdfCbVertex2);
		}

		internal static void FillBitmapTypeFour(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions, Stream dataStream)
		{
			int componentCount;
			ReferenceContext decode = DisconnectDrive(dict);
			if (functions.Count > 0)
			{
				componentCount = 1;
				FillSmoothFunction(cb, functions, decode.activeWrapper[0], decode.rootCancel[0]);
			}
			else
			{
				componentCount = cb.ColorSpace.ColorComponentCount;
			}
			PcitureLoader pdfCbVertex = new PcitureLoader();
			PcitureLoader pdfCbVertex2 = new PcitureLoader();
			PcitureLoader pdfCbVertex3 = new PcitureLoader();
			BitStreamReader bitStreamReader = new BitStreamReader(dataStream);
			while (bitStreamReader.MoreData)
			{
				PcitureLoader pdfCbVertex4 = new PcitureLoader();
				int edgeFlag = bitStreamReader.ReadBits(decode.idInitialized);
				pdfCbVertex4.firstWindow = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.windowDisposed, decode.sessionHeader);
				pdfCbVertex4.variableMap = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.nameCollection, decode.propStoreHeader);
				for (int i = 0; i < componentCount; i++)
				{
					pdfCbVertex4.idInitialized[i] = ToggleEmulator(bitStreamReader, decode.variableMap, decode.activeWrapper[i], decode.rootCancel[i]);
				}
				if (edgeFlag == 0)
				{
					pdfCbVertex = pdfCbVertex4;
					bitStreamReader.ReadBits(decode.idInitialized);
					pdfCbVertex2.firstWindow = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.windowDisposed, decode.sessionHeader);
					pdfCbVertex2.variableMap = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.nameCollection, decode.propStoreHeader);
					for (int j = 0; j < componentCount; j++)
					{
						pdfCbVertex2.idInitialized[j] = ToggleEmulator(bitStreamReader, decode.variableMap, decode.activeWrapper[j], decode.rootCancel[j]);
					}
					bitStreamReader.ReadBits(decode.idInitialized);
					pdfCbVertex3.firstWindow = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.windowDisposed, decode.sessionHeader);
					pdfCbVertex3.variableMap = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.nameCollection, decode.propStoreHeader);
					for (int k = 0; k < componentCount; k++)
					{
						pdfCbVertex3.idInitialized[k] = ToggleEmulator(bitStreamReader, decode.variableMap, decode.activeWrapper[k], decode.rootCancel[k]);
					}
					WriteVertex(cb, pdfCbVertex, pdfCbVertex2, pdfCbVertex3);
				}
				else if (edgeFlag == 1)
				{
					pdfCbVertex = pdfCbVertex2;
					pdfCbVertex2 = pdfCbVertex3;
					pdfCbVertex3 = pdfCbVertex4;
					WriteVertex(cb, pdfCbVertex, pdfCbVertex2, pdfCbVertex3);
				}
				else if (edgeFlag == 2)
				{
					pdfCbVertex2 = pdfCbVertex3;
					pdfCbVertex3 = pdfCbVertex4;
					WriteVertex(cb, pdfCbVertex, pdfCbVertex2, pdfCbVertex3);
				}
			}
		}

		internal static void FillBitmapTypeFive(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions, Stream dataStream)
		{
			PcitureLoader[] currentRow;
			PcitureLoader[] previousRow;
			int componentCount;
			ReferenceContext decode = DisconnectDrive(dict);
			if (functions.Count > 0)
			{
				componentCount = 1;
				FillSmoothFunction(cb, functions, decode.activeWrapper[0], decode.rootCancel[0]);
			}
			else
			{
				componentCount = cb.ColorSpace.ColorComponentCount;
			}
			if (dataStream.CanSeek)
			{
				long bitsPerVertex = 2L * decode.firstWindow + (long)componentCount * decode.variableMap;
				long availableVertices = Math.Max(0L, dataStream.Length - dataStream.Position) * 8L / bitsPerVertex;
				if (decode.propStoreSet > availableVertices)
				{
					return;
				}
			}
			currentRow = new PcitureLoader[decode.propStoreSet];
			previousRow = new PcitureLoader[decode.propStoreSet];
			for (int i = 0; i < decode.propStoreSet; i++)
			{
				currentRow[i] = new PcitureLoader();
				previousRow[i] = new PcitureLoader();
			}
			bool firstRow = true;
			BitStreamReader bitStreamReader = new BitStreamReader(dataStream);
			while (bitStreamReader.MoreData)
			{
				for (int j = 0; j < decode.propStoreSet; j++)
				{
					currentRow[j].firstWindow = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.windowDisposed, decode.sessionHeader);
					currentRow[j].variableMap = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.nameCollection, decode.propStoreHeader);
					for (int k = 0; k < componentCount; k++)
					{
						currentRow[j].idInitialized[k] = ToggleEmulator(bitStreamReader, decode.variableMap, decode.activeWrapper[k], decode.rootCancel[k]);
					}
				}
				if (!firstRow)
				{
					for (int j = 0; j < decode.propStoreSet - 1; j++)
					{
						WriteVertex(cb, previousRow[j], previousRow[j + 1], currentRow[j + 1], currentRow[j]);
					}
				}
				PcitureLoader[] swapRow = previousRow;
				previousRow = currentRow;
				currentRow = swapRow;
				firstRow = false;
			}
		}

		internal static void FillBitmapTypeSix(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions, Stream dataStream)
		{
			bool emitPatch;
			double[][] previousColors = ShadingPainter.NewJaggedArray<double>(4, 32);
			AssistantSerializer[] previousPoints = new AssistantSerializer[12];
			for (int i = 0; i < previousPoints.Length; i++)
			{
				previousPoints[i] = new AssistantSerializer();
			}
			ReferenceContext decode = DisconnectDrive(dict);
			int componentCount;
			if (functions.Count > 0)
			{
				componentCount = 1;
				FillSmoothFunction(cb, functions, decode.activeWrapper[0], decode.rootCancel[0]);
			}
			else
			{
				componentCount = cb.ColorSpace.ColorComponentCount;
			}
			bool hasPrevious = false;
			BitStreamReader bitStreamReader = new BitStreamReader(dataStream);
			AssistantSerializer[] points = new AssistantSerializer[12];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new AssistantSerializer();
			}
			double[][] colors = ShadingPainter.NewJaggedArray<double>(4, 32);
			while (bitStreamReader.MoreData)
			{
				int pointStart, colorStart;
				int edgeFlag = bitStreamReader.ReadBits(decode.idInitialized);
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
					points[i].InsertEditor = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.windowDisposed, decode.sessionHeader);
					points[i].DeployAspect = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.nameCollection, decode.propStoreHeader);
				}
				for (int i = colorStart; i < 4; i++)
				{
					for (int j = 0; j < componentCount; j++)
					{
						colors[i][j] = ToggleEmulator(bitStreamReader, decode.variableMap, decode.activeWrapper[j], decode.rootCancel[j]);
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
					PathOptions pathOptions = GenerateContext(6, points);
					for (int i = 0; i < 4; i++)
					{
						Array.Copy(colors[i], pathOptions.variableMap[i], componentCount);
					}
					UncheckCommand(cb, pathOptions, 3, 3);
					for (int i = 0; i < 12; i++)
					{
						previousPoints[i] = points[i];
					}
					for (int i = 0; i < 4; i++)
					{
						Array.Copy(colors[i], previousColors[i], componentCount);
					}
					hasPrevious = true;
				}
			}
		}

		internal static void FillBitmapTypeSeven(PdfCosDictionary dict, GraphicShading cb, List<PdfFunction> functions, Stream dataStream)
		{
			bool emitPatch;
			double[][] previousColors = ShadingPainter.NewJaggedArray<double>(4, 32);
			AssistantSerializer[] previousPoints = new AssistantSerializer[16];
			for (int i = 0; i < previousPoints.Length; i++)
			{
				previousPoints[i] = new AssistantSerializer();
			}
			ReferenceContext decode = DisconnectDrive(dict);
			int componentCount;
			if (functions.Count > 0)
			{
				componentCount = 1;
				FillSmoothFunction(cb, functions, decode.activeWrapper[0], decode.rootCancel[0]);
			}
			else
			{
				componentCount = cb.ColorSpace.ColorComponentCount;
			}
			bool hasPrevious = false;
			BitStreamReader bitStreamReader = new BitStreamReader(dataStream);
			AssistantSerializer[] points = new AssistantSerializer[16];
			for (int i = 0; i < points.Length; i++)
			{
				points[i] = new AssistantSerializer();
			}
			double[][] colors = ShadingPainter.NewJaggedArray<double>(4, 32);
			while (bitStreamReader.MoreData)
			{
				int pointStart, colorStart;
				int edgeFlag = bitStreamReader.ReadBits(decode.idInitialized);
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
				for (int i = pointStart; i < 16; i++)
				{
					points[i].InsertEditor = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.windowDisposed, decode.sessionHeader);
					points[i].DeployAspect = ToggleEmulator(bitStreamReader, decode.firstWindow, decode.nameCollection, decode.propStoreHeader);
				}
				for (int i = colorStart; i < 4; i++)
				{
					for (int j = 0; j < componentCount; j++)
					{
						colors[i][j] = ToggleEmulator(bitStreamReader, decode.variableMap, decode.activeWrapper[j], decode.rootCancel[j]);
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
					PathOptions pathOptions = GenerateContext(7, points);
					for (int i = 0; i < 4; i++)
					{
						Array.Copy(colors[i], pathOptions.variableMap[i], componentCount);
					}
					UncheckCommand(cb, pathOptions, 3, 3);
					for (int i = 0; i < 16; i++)
					{
						previousPoints[i] = points[i];
					}
					for (int i = 0; i < 4; i++)
					{
						Array.Copy(colors[i], previousColors[i], colors[i].Length);
					}
					hasPrevious = true;
				}
			}
		}

		private static void WriteVertex(GraphicShading cb, PcitureLoader pdfCbVertex)
		{
			int componentCount = ((!cb.UseFunction) ? cb.ColorSpace.ColorComponentCount : 1);
			cb.Mesh.Add(pdfCbVertex.firstWindow);
			cb.Mesh.Add(pdfCbVertex.variableMap);
			for (int i = 0; i < componentCount; i++)
			{
				cb.Mesh.Add(pdfCbVertex.idInitialized[i]);
			}
		}

		private static void WriteVertex(GraphicShading cb, PcitureLoader pdfVertex1, PcitureLoader pdfVertex2, PcitureLoader pdfVertex3)
		{
			WriteVertex(cb, pdfVertex1);
			WriteVertex(cb, pdfVertex2);
			WriteVertex(cb, pdfVertex3);
		}

		internal static void FillSmoothFunction(GraphicShading cb, List<PdfFunction> functions, double t0, double t1)
		{
			cb.UseFunction = true;
			if (functions.Count == 1)
			{
				FillSmoothFunction(cb, functions[0], t0, t1);
			}
			else
			{
				FillSmoothFunctions(cb, functions, t0, t1);
			}
		}

		internal static void FillSmoothFunction(GraphicShading cb, PdfFunction function, double t0, double t1)
		{
			double[] input = new double[1];
			for (int i = 0; i < 256; i++)
			{
				input[0] = t0 + (double)i / 255.0 * (t1 - t0);
				double[] output = function.Calculate(input);
				Array.Copy(output, 0, cb.Function[i], 0, Math.Min(output.Length, cb.Function[i].Length - 1));
				cb.Function[i][cb.ColorSpace.ColorComponentCount] = 1.0;
			}
		}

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

		internal static ReferenceContext DisconnectDrive(PdfCosDictionary dict)
		{
			int index;
			ReferenceContext pdfCbDecode = new ReferenceContext();
			pdfCbDecode.windowDisposed = (pdfCbDecode.nameCollection = 0.0);
			pdfCbDecode.sessionHeader = (pdfCbDecode.propStoreHeader = 1.0);
			index = 0;
			while (index < pdfCbDecode.activeWrapper.Length)
			{
				pdfCbDecode.activeWrapper[index] = 0.0;
				pdfCbDecode.rootCancel[index] = 1.0;
				index++;
			}
			pdfCbDecode.propStoreSet = (int)dict.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
			pdfCbDecode.idInitialized = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 0.0);
			pdfCbDecode.firstWindow = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			pdfCbDecode.variableMap = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 0.0);
			if (dict[PdfNames.Decode] is PdfCosArray)
			{
				PdfCosArray decodeArray = (PdfCosArray)dict[PdfNames.Decode];
				if (decodeArray.Length >= 6)
				{
					double[] values = NodeHelper.InsertPath(decodeArray);
					int rangeCount = (values.Length - 4) / 2;
					pdfCbDecode.windowDisposed = values[0];
					pdfCbDecode.sessionHeader = values[1];
					pdfCbDecode.nameCollection = values[2];
					pdfCbDecode.propStoreHeader = values[3];
					index = 0;
					while (index < rangeCount && index < pdfCbDecode.activeWrapper.Length)
					{
						pdfCbDecode.activeWrapper[index] = values[4 + index * 2];
						pdfCbDecode.rootCancel[index] = values[5 + index * 2];
						index++;
					}
				}
			}
			if (pdfCbDecode.propStoreSet < 2)
			{
				pdfCbDecode.propStoreSet = 2;
			}
			if (pdfCbDecode.idInitialized != 2 && pdfCbDecode.idInitialized != 4 && pdfCbDecode.idInitialized != 8)
			{
				pdfCbDecode.idInitialized = 8;
			}
			if (pdfCbDecode.firstWindow != 1 && pdfCbDecode.firstWindow != 2 && pdfCbDecode.firstWindow != 4 && pdfCbDecode.firstWindow != 8 && pdfCbDecode.firstWindow != 12 && pdfCbDecode.firstWindow != 16 && pdfCbDecode.firstWindow != 24 && pdfCbDecode.firstWindow != 32)
			{
				pdfCbDecode.firstWindow = 8;
			}
			if (pdfCbDecode.variableMap != 1 && pdfCbDecode.variableMap != 2 && pdfCbDecode.variableMap != 4 && pdfCbDecode.variableMap != 8 && pdfCbDecode.variableMap != 12 && pdfCbDecode.variableMap != 16)
			{
				pdfCbDecode.variableMap = 8;
			}
			return pdfCbDecode;
		}

		internal static double ToggleEmulator(BitStreamReader stream, int bitsPerComponent, double decodeMin, double decodeMax)
		{
			double scale = 1.0 / (Math.Pow(2.0, bitsPerComponent) - 1.0);
			return decodeMin + (double)stream.ReadBits(bitsPerComponent) * (decodeMax - decodeMin) * scale;
		}

		internal static PathOptions GenerateContext(int shadingType, AssistantSerializer[] buffer)
		{
			PathOptions result = new PathOptions();
			if (shadingType == 6)
			{
				result.firstWindow[0][0] = buffer[0];
				result.firstWindow[0][1] = buffer[1];
				result.firstWindow[0][2] = buffer[2];
				result.firstWindow[0][3] = buffer[3];
				result.firstWindow[1][3] = buffer[4];
				result.firstWindow[2][3] = buffer[5];
				result.firstWindow[3][3] = buffer[6];
				result.firstWindow[3][2] = buffer[7];
				result.firstWindow[3][1] = buffer[8];
				result.firstWindow[3][0] = buffer[9];
				result.firstWindow[2][0] = buffer[10];
				result.firstWindow[1][0] = buffer[11];
				result.firstWindow[1][1] = InsertStub(result.firstWindow[0][0], result.firstWindow[0][1], result.firstWindow[1][0], result.firstWindow[0][3], result.firstWindow[3][0], result.firstWindow[3][1], result.firstWindow[1][3], result.firstWindow[3][3]);
				result.firstWindow[1][2] = InsertStub(result.firstWindow[0][3], result.firstWindow[0][2], result.firstWindow[1][3], result.firstWindow[0][0], result.firstWindow[3][3], result.firstWindow[3][2], result.firstWindow[1][0], result.firstWindow[3][0]);
				result.firstWindow[2][1] = InsertStub(result.firstWindow[3][0], result.firstWindow[3][1], result.firstWindow[2][0], result.firstWindow[3][3], result.firstWindow[0][0], result.firstWindow[0][1], result.firstWindow[2][3], result.firstWindow[0][3]);
				result.firstWindow[2][2] = InsertStub(result.firstWindow[3][3], result.firstWindow[3][2], result.firstWindow[2][3], result.firstWindow[3][0], result.firstWindow[0][3], result.firstWindow[0][2], result.firstWindow[2][0], result.firstWindow[0][0]);
			}
			else if (shadingType == 7)
			{
				result.firstWindow[0][0] = buffer[0];
				result.firstWindow[0][1] = buffer[1];
				result.firstWindow[0][2] = buffer[2];
				result.firstWindow[0][3] = buffer[3];
				result.firstWindow[1][3] = buffer[4];
				result.firstWindow[2][3] = buffer[5];
				result.firstWindow[3][3] = buffer[6];
				result.firstWindow[3][2] = buffer[7];
				result.firstWindow[3][1] = buffer[8];
				result.firstWindow[3][0] = buffer[9];
				result.firstWindow[2][0] = buffer[10];
				result.firstWindow[1][0] = buffer[11];
				result.firstWindow[1][1] = buffer[12];
				result.firstWindow[1][2] = buffer[13];
				result.firstWindow[2][2] = buffer[14];
				result.firstWindow[2][1] = buffer[15];
			}
			return result;
		}

		internal static AssistantSerializer InsertStub(AssistantSerializer v0, AssistantSerializer v1, AssistantSerializer v2, AssistantSerializer v3, AssistantSerializer b0, AssistantSerializer b1, AssistantSerializer b2, AssistantSerializer b3)
		{
			AssistantSerializer pdfPoint = new AssistantSerializer();
			pdfPoint.InsertEditor = -4.0 * v0.InsertEditor;
			pdfPoint.InsertEditor += 6.0 * (v1.InsertEditor + v2.InsertEditor);
			pdfPoint.InsertEditor += -2.0 * (v3.InsertEditor + b0.InsertEditor);
			pdfPoint.InsertEditor += 3.0 * (b1.InsertEditor + b2.InsertEditor);
			pdfPoint.InsertEditor += -1.0 * b3.InsertEditor;
			pdfPoint.InsertEditor /= 9.0;
			pdfPoint.DeployAspect = -4.0 * v0.DeployAspect;
			pdfPoint.DeployAspect += 6.0 * (v1.DeployAspect + v2.DeployAspect);
			pdfPoint.DeployAspect += -2.0 * (v3.DeployAspect + b0.DeployAspect);
			pdfPoint.DeployAspect += 3.0 * (b1.DeployAspect + b2.DeployAspect);
			pdfPoint.DeployAspect += -1.0 * b3.DeployAspect;
			pdfPoint.DeployAspect /= 9.0;
			return pdfPoint;
		}
		internal static void UncheckCommand(GraphicShading cb, PathOptions pc, int iDepth, int numvars)
		{
			PathOptions pdfPatch = new PathOptions();
			PathOptions pdfPatch2 = new PathOptions();
			OrderStore(pc, pdfPatch, pdfPatch2);
			iDepth--;
			if (iDepth == 0)
			{
				GenerateOptions(pdfPatch, cb, numvars);
				GenerateOptions(pdfPatch2, cb, numvars);
			}
			else
			{
				UncheckCommand(cb, pdfPatch, iDepth, numvars);
				UncheckCommand(cb, pdfPatch2, iDepth, numvars);
			}
		}

		internal static void OrderStore(PathOptions p0, PathOptions pl, PathOptions pr)
		{
			TestMenuItem(p0.firstWindow[0], pl.firstWindow[0], pr.firstWindow[0], 1);
			TestMenuItem(p0.firstWindow[1], pl.firstWindow[1], pr.firstWindow[1], 1);
			TestMenuItem(p0.firstWindow[2], pl.firstWindow[2], pr.firstWindow[2], 1);
			TestMenuItem(p0.firstWindow[3], pl.firstWindow[3], pr.firstWindow[3], 1);
			Array.Copy(p0.variableMap[0], pl.variableMap[0], p0.variableMap[0].Length);
			SearchResource(pl.variableMap[1], p0.variableMap[0], p0.variableMap[1]);
			SearchResource(pl.variableMap[2], p0.variableMap[2], p0.variableMap[3]);
			Array.Copy(p0.variableMap[3], pl.variableMap[3], p0.variableMap[3].Length);
			Array.Copy(pl.variableMap[1], pr.variableMap[0], pl.variableMap[1].Length);
			Array.Copy(p0.variableMap[1], pr.variableMap[1], p0.variableMap[1].Length);
			Array.Copy(p0.variableMap[2], pr.variableMap[2], p0.variableMap[2].Length);
			Array.Copy(pl.variableMap[2], pr.variableMap[3], pl.variableMap[2].Length);
		}

		internal static void SearchResource(double[] rgb, double[] rgb_start, double[] rgb_end)
		{
			for (int i = 0; i < rgb.Length; i++)
			{
				rgb[i] = (rgb_start[i] + rgb_end[i]) * 0.5;
			}
		}

		internal static void TestMenuItem(AssistantSerializer[] p0, AssistantSerializer[] pl, AssistantSerializer[] pr, int d)
		{
			double midX = (p0[d].InsertEditor + p0[2 * d].InsertEditor) * 0.5;
			double midY = (p0[d].DeployAspect + p0[2 * d].DeployAspect) * 0.5;
			pl[d].InsertEditor = (p0[0].InsertEditor + p0[d].InsertEditor) * 0.5;
			pl[d].DeployAspect = (p0[0].DeployAspect + p0[d].DeployAspect) * 0.5;
			pr[2 * d].InsertEditor = (p0[2 * d].InsertEditor + p0[3 * d].InsertEditor) * 0.5;
			pr[2 * d].DeployAspect = (p0[2 * d].DeployAspect + p0[3 * d].DeployAspect) * 0.5;
			pl[2 * d].InsertEditor = (pl[d].InsertEditor + midX) * 0.5;
			pl[2 * d].DeployAspect = (pl[d].DeployAspect + midY) * 0.5;
			pr[d].InsertEditor = (midX + pr[2 * d].InsertEditor) * 0.5;
			pr[d].DeployAspect = (midY + pr[2 * d].DeployAspect) * 0.5;
			pl[3 * d].InsertEditor = (pl[2 * d].InsertEditor + pr[d].InsertEditor) * 0.5;
			pl[3 * d].DeployAspect = (pl[2 * d].DeployAspect + pr[d].DeployAspect) * 0.5;
			pr[0].InsertEditor = (pl[2 * d].InsertEditor + pr[d].InsertEditor) * 0.5;
			pr[0].DeployAspect = (pl[2 * d].DeployAspect + pr[d].DeployAspect) * 0.5;
			pl[0].InsertEditor = p0[0].InsertEditor;
			pl[0].DeployAspect = p0[0].DeployAspect;
			pr[3 * d].InsertEditor = p0[3 * d].InsertEditor;
			pr[3 * d].DeployAspect = p0[3 * d].DeployAspect;
		}

		internal static void GenerateOptions(PathOptions Pn, GraphicShading cb, int iDepth)
		{
			PathOptions pdfPatch = new PathOptions();
			PathOptions pdfPatch2 = new PathOptions();
			ConnectEditor(Pn, pdfPatch, pdfPatch2);
			iDepth--;
			if (iDepth == 0)
			{
				ChangeForm(pdfPatch, cb);
				ChangeForm(pdfPatch2, cb);
			}
			else
			{
				GenerateOptions(pdfPatch, cb, iDepth);
				GenerateOptions(pdfPatch2, cb, iDepth);
			}
		}

		internal static void ConnectEditor(PathOptions p0, PathOptions pl, PathOptions pr)
		{
			TestMenuItem(p0.firstWindow[0], pl.firstWindow[0], pr.firstWindow[0], 4);
			TestMenuItem(p0.firstWindow[0], pl.firstWindow[0], pr.firstWindow[0], 4);
			TestMenuItem(p0.firstWindow[0], pl.firstWindow[0], pr.firstWindow[0], 4);
			TestMenuItem(p0.firstWindow[0], pl.firstWindow[0], pr.firstWindow[0], 4);
			Array.Copy(p0.variableMap[0], pl.variableMap[0], p0.variableMap[0].Length);
			Array.Copy(p0.variableMap[1], pl.variableMap[1], p0.variableMap[1].Length);
			SearchResource(pl.variableMap[2], p0.variableMap[1], p0.variableMap[2]);
			SearchResource(pl.variableMap[3], p0.variableMap[0], p0.variableMap[3]);
			Array.Copy(pl.variableMap[3], pr.variableMap[0], pl.variableMap[3].Length);
			Array.Copy(pl.variableMap[2], pr.variableMap[1], pl.variableMap[2].Length);
			Array.Copy(p0.variableMap[2], pr.variableMap[2], p0.variableMap[2].Length);
			Array.Copy(p0.variableMap[3], pr.variableMap[3], p0.variableMap[3].Length);
		}

		internal static void ChangeForm(PathOptions pc, GraphicShading cb)
		{
			PcitureLoader pcitureLoader = new PcitureLoader();
			PcitureLoader pcitureLoader2 = new PcitureLoader();
			PcitureLoader pcitureLoader3 = new PcitureLoader();
			PcitureLoader pcitureLoader4 = new PcitureLoader();
			pcitureLoader.firstWindow = pc.firstWindow[0][0].InsertEditor;
			pcitureLoader.variableMap = pc.firstWindow[0][0].DeployAspect;
			Array.Copy(pc.variableMap[0], pcitureLoader.idInitialized, pcitureLoader.idInitialized.Length);
			pcitureLoader2.firstWindow = pc.firstWindow[0][3].InsertEditor;
			pcitureLoader2.variableMap = pc.firstWindow[0][3].DeployAspect;
			Array.Copy(pc.variableMap[1], pcitureLoader2.idInitialized, pcitureLoader2.idInitialized.Length);
			pcitureLoader3.firstWindow = pc.firstWindow[3][3].InsertEditor;
			pcitureLoader3.variableMap = pc.firstWindow[3][3].DeployAspect;
			Array.Copy(pc.variableMap[2], pcitureLoader3.idInitialized, pcitureLoader3.idInitialized.Length);
			pcitureLoader4.firstWindow = pc.firstWindow[3][0].InsertEditor;
			pcitureLoader4.variableMap = pc.firstWindow[3][0].DeployAspect;
			Array.Copy(pc.variableMap[3], pcitureLoader4.idInitialized, pcitureLoader4.idInitialized.Length);
			WriteVertex(cb, pcitureLoader, pcitureLoader2, pcitureLoader3, pcitureLoader4);
		}

		private static void WriteVertex(GraphicShading cb, PcitureLoader pdfVertex1, PcitureLoader pdfVertex2, PcitureLoader pdfVertex3, PcitureLoader pdfVertex4)
		{
			WriteVertex(cb, pdfVertex1, pdfVertex2, pdfVertex4);
			WriteVertex(cb, pdfVertex2, pdfVertex4, pdfVertex3);
		}
	}
}
