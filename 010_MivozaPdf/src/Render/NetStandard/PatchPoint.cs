namespace Mivoza.Pdf.Render.NetStandard
{
	/// <summary>
	/// A control point of a shading patch, as read from the mesh stream.
	/// </summary>
	class PatchPoint
	{
		private double x;
		private double y;

		internal PatchPoint() 
		{
		}

		internal PatchPoint(double pointX, double pointY)
		{
			x = pointX;
			y = pointY;
		}

		internal double X { get { return x; } set { x = value; } }
		internal double Y { get { return y; } set { y = value; } }
	}
}
