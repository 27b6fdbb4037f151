/*
 * Plain data holders for four-component points, a frame of a point with U, V and N points, a box
 * and a 4x4 transform.
 */
namespace PriroTra {
	public class Point4d {
		public double x;
		public double y;
		public double z;
		public double w;
		
		public Point4d(double xw, double yw, double zw, double w) {
			// The values are stored as given, with no division by w.
			this.x = xw;
			this.y = yw;
			this.z = zw;
			this.w = w;
		}
	}
	
	public class UVNFrame {
		public Point4d P = null;
		public Point4d U = null;
		public Point4d V = null;
		public Point4d N = null;
	}
	
	public class BBox {
		public Point4d min;
		public Point4d max;
		
		public BBox(Point4d min, Point4d max) {
			this.min = min;
			this.max = max;
		}
	}
	
	public class Xform {
		/// <summary>
		/// Each instance starts as a 4x4 of zeros.
		/// </summary>
		public double[,] mXform = new double[4,4];
	}
}
