using System;

namespace Mivoza.Pdf.Rendering.Core
{
	/// <summary>
	/// Represents a coordinates rectangle that define a bounding box.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class BoundingBox
	{
		/// <summary>
		/// Start X coordinate.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int X1;

		/// <summary>
		/// Start Y coordinate.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Y1;

		/// <summary>
		/// End X coordinate.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int X2;

		/// <summary>
		/// End Y coordinate. 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Y2;

		/// <summary>
		/// Construct interal bounding box.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public BoundingBox()
		{ }

		/// <summary>
		/// Construct bounding box using int parameters.
		/// </summary>
		/// <param name="x1">Start X coordinate. </param>
		/// <param name="y1">Start Y coordinate. </param>
		/// <param name="x2">End X coordinate. </param>
		/// <param name="y2">End Y coordinate. </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public BoundingBox(int x1, int y1, int x2, int y2)
		{
			this.X1 = x1;
			this.X2 = x2;
			this.Y1 = y1;
			this.Y2 = y2;
		}

		/// <summary>
		/// Construct bounding box using other bounding box.
		/// </summary>
		/// <param name="src">Other bounding box.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public BoundingBox(BoundingBox src)
		{
			this.X1 = src.X1;
			this.Y1 = src.Y1;
			this.X2 = src.X2;
			this.Y2 = src.Y2;
		}

		/// <summary>
		/// Construct bounding box using double coordinates.
		/// </summary>
		/// <param name="x1">Start X coordinate.</param>
		/// <param name="y1">Start Y coordinate.</param>
		/// <param name="x2">End X coordinate.</param>
		/// <param name="y2">End Y coordinate.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public BoundingBox(double x1, double y1, double x2, double y2)
		{
			// Corners may arrive in any order; they are sorted first so Floor and Ceiling act on
			// the correct edges.
			if (x1 > x2)
			{
				double t = x2;
				x2 = x1;
				x1 = t;
			}

			if (y1 > y2)
			{
				double t = y2;
				y2 = y1;
				y1 = t;
			}

			// The 0.001 tolerance keeps a coordinate just below a whole number, such as 2.9995,
			// from growing the box by one more pixel: 1.9995 floors to 2.
			this.X1 = (int)Math.Floor(x1 + 0.001);
			this.Y1 = (int)Math.Floor(y1 + 0.001);
			this.X2 = (int)Math.Ceiling(x2 - 0.001);
			this.Y2 = (int)Math.Ceiling(y2 - 0.001);
		}

		/// <summary>
		/// Get width of bounding box.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Width
		{
			get
			{
				return this.X2 - this.X1;
			}
		}

		/// <summary>
		/// Get height of bounding box.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Height
		{
			get
			{
				return this.Y2 - this.Y1;
			}
		}

		/// <summary>
		/// Normalize bounding box coordinates.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Normalize()
		{
			if (X1 > X2)
			{
				int t = X2;
				X2 = X1;
				X1 = t;
			}

			if (Y1 > Y2)
			{
				int t = Y2;
				Y2 = Y1;
				Y1 = t;
			}
		}

		/// <summary>
		/// Convert bouning box into double array.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public double[] ToArray()
		{
			return new double[] { X1, Y1, X2, Y2 };
		}

		/// <summary>
		/// Get intersection of two bounding boxes.
		/// </summary>
		/// <param name="a">First bounding box. </param>
		/// <param name="b">Second bounding box. </param>
		/// <returns>Intersection bounding box.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static BoundingBox Intersect(BoundingBox a, BoundingBox b)
		{
			// X1 > X2 marks an unset box; the other box is returned as is, not as a copy.
			if (a.X1 > a.X2)
				return b;
			if (b.X1 > b.X2)
				return a;
			BoundingBox rect = new BoundingBox(0, 0, 0, 0);
			// A box with zero width yields a new all-zero box.
			if (a.X1 == a.X2 || b.X1 == b.X2)
				return rect;
			rect.X1 = a.X1 < b.X1 ? b.X1 : a.X1;
			rect.Y1 = a.Y1 < b.Y1 ? b.Y1 : a.Y1;
			rect.X2 = a.X2 > b.X2 ? b.X2 : a.X2;
			rect.Y2 = a.Y2 > b.Y2 ? b.Y2 : a.Y2;
			// Boxes that do not overlap collapse to the all-zero box rather than having inverted
			// edges.
			if (rect.X2 < rect.X1 || rect.Y2 < rect.Y1)
				rect.X1 = rect.Y1 = rect.X2 = rect.Y2 = 0;
			return rect;
		}

		/// <summary>
		/// Get intersection of two bounding boxes.
		/// </summary>
		/// <param name="a">First bounding box.</param>
		/// <param name="b">Second bounding box.</param>
		/// <param name="r">Intersection out.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void Intersect(BoundingBox a, BoundingBox b, ref BoundingBox r)
		{
			if (a.X1 > a.X2)
			{
				// The reference is replaced with the other box itself, not copied into r.
				r = b;
				return;
			}

			if (b.X1 > b.X2)
			{
				r = a;
				return;
			}

			if (a.X1 == a.X2 || b.X1 == b.X2)
			{
				r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
				return;
			}

			r.X1 = a.X1 < b.X1 ? b.X1 : a.X1;
			r.Y1 = a.Y1 < b.Y1 ? b.Y1 : a.Y1;
			r.X2 = a.X2 > b.X2 ? b.X2 : a.X2;
			r.Y2 = a.Y2 > b.Y2 ? b.Y2 : a.Y2;
			if (r.X2 < r.X1 || r.Y2 < r.Y1)
				r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
		}

		/// <summary>
		/// Union between two bounding boxes.
		/// </summary>
		/// <param name="a">First bounding box.</param>
		/// <param name="b">Second bounding box.</param>
		/// <returns>Union bounding box.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static BoundingBox Union(BoundingBox a, BoundingBox b)
		{
			BoundingBox r = new BoundingBox(0, 0, 0, 0);

			// An unset box is returned unchanged, so the union stays unset.
			if (a.X1 > a.X2)
				return a;
			if (b.X1 > b.X2)
				return b;
			// Zero width counts as empty, so the other box is returned as is.
			if (a.X1 == a.X2)
				return b;
			if (b.X1 == b.X2)
				return a;

			r.X1 = a.X1 < b.X1 ? a.X1 : b.X1;
			r.Y1 = a.Y1 < b.Y1 ? a.Y1 : b.Y1;
			r.X2 = a.X2 > b.X2 ? a.X2 : b.X2;
			r.Y2 = a.Y2 > b.Y2 ? a.Y2 : b.Y2;

			return r;
		}

		/// <summary>
		/// Compare bounding boxes.
		/// </summary>
		/// <param name="a">First bounding box.</param>
		/// <param name="b">Second bounding box.</param>
		/// <returns>True when bouding boxes are the same, otherwise false.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static bool AreEqual(BoundingBox a, BoundingBox b)
		{
			return (a.X1 == b.X1 && a.Y1 == b.Y1 && a.X2 == b.X2 && a.Y2 == b.Y2);
		}

		/// <summary>
		/// Return bounding box as string.
		/// </summary>
		/// <returns>Bounding box as string.</returns>
		public override string ToString()
		{
			return string.Format("[{0} {1} {2} {3}]", this.X1, this.Y1, this.X2, this.Y2);
		}
	}
}
