using System;
using System.Collections.Generic;
using ts4;

namespace PriroTra {
	/// <summary>
	/// The primitive builders.
	/// </summary>
	public static partial class Util {
		/// <summary>
		/// The vert at a point given in the plane's own coordinates (its x axis, y axis, their cross product
		/// as z), made once per key.
		/// </summary>
		static int planeVert(TMesh m, Dictionary<long, int> ids, Plane pl, long key, double x, double y, double z) {
			int v;
			if (ids.TryGetValue(key, out v))
				return v;
			Point4d o = pl.origin, a = pl.xaxis, b = pl.yaxis;
			double[] n = { a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x };
			v = m.addVert(o.x / o.w + x * a.x + y * b.x + z * n[0], o.y / o.w + x * a.y + y * b.y + z * n[1],
				o.z / o.w + x * a.z + y * b.z + z * n[2]);
			ids[key] = v;
			return v;
		}

		static long key(int i, int j, int k) { return ((long)i << 42) | ((long)j << 21) | (long)k; }

		/// <summary>
		/// A quad's corners with a corner met twice in a row dropped (a triangle at a pole).
		/// </summary>
		static List<int> quadLoop(int[] quad) {
			List<int> loop = new List<int>();
			foreach (int v in quad)
				if (loop.Count == 0 || (loop[loop.Count - 1] != v && loop[0] != v))
					loop.Add(v);
			return loop;
		}

		/// <summary>
		/// Quads over an nu by nv grid of verts vert(i, j), through quadLoop.
		/// </summary>
		static void gridQuads(TMesh m, int nu, int nv, Func<int, int, int> vert) {
			for (int i = 0; i < nu; i++)
				for (int j = 0; j < nv; j++)
					m.addFace(quadLoop(new[] { vert(i, j), vert(i + 1, j), vert(i + 1, j + 1), vert(i, j + 1) }));
		}

		/// <summary>
		/// The six sides of an nx by ny by nz lattice, facing out; vert(i, j, k) makes or finds each vert.
		/// </summary>
		static void boxSides(TMesh m, int nx, int ny, int nz, Func<int, int, int, int> vert) {
			gridQuads(m, ny, nx, (a, b) => vert(b, a, 0));
			gridQuads(m, nx, ny, (a, b) => vert(a, b, nz));
			gridQuads(m, nx, nz, (a, b) => vert(a, 0, b));
			gridQuads(m, nz, nx, (a, b) => vert(b, ny, a));
			gridQuads(m, nz, ny, (a, b) => vert(0, b, a));
			gridQuads(m, ny, nz, (a, b) => vert(nx, a, b));
		}

		public static Surf buildPlane(Plane plane, double x0, double x1, double y0, double y1, int nx, int ny,
			bool b0, bool b1) {
			if (nx < 1 || ny < 1 || !(x1 > x0) || !(y1 > y0))
				return new Surf();
			TMesh m = new TMesh();
			var ids = new Dictionary<long, int>();
			gridQuads(m, nx, ny, (i, j) => planeVert(m, ids, plane, key(i, j, 0),
				x0 + (x1 - x0) * i / nx, y0 + (y1 - y0) * j / ny, 0));
			return new Surf(m);
		}

		public static Surf buildBox(Plane plane, Point4d min, Point4d max, int nx, int ny, int nz,
			bool b0, bool b1, bool b2) {
			double[] lo = { min.x / min.w, min.y / min.w, min.z / min.w },
				d = { max.x / max.w - lo[0], max.y / max.w - lo[1], max.z / max.w - lo[2] };
			if (nx < 1 || ny < 1 || nz < 1 || !(d[0] > 0) || !(d[1] > 0) || !(d[2] > 0))
				return new Surf();
			TMesh m = new TMesh();
			var ids = new Dictionary<long, int>();
			boxSides(m, nx, ny, nz, (i, j, k) => planeVert(m, ids, plane, key(i, j, k),
				lo[0] + d[0] * i / nx, lo[1] + d[1] * j / ny, lo[2] + d[2] * k / nz));
			return new Surf(m);
		}

		/// <summary>
		/// around by vertical quads about the plane's z through c, radius(row) and height(row) per row; a row
		/// of radius 0 is one vert.
		/// </summary>
		static Surf revolve(Plane plane, Point4d c, int around, int vertical, Func<int, double> radius,
			Func<int, double> height) {
			TMesh m = new TMesh();
			var ids = new Dictionary<long, int>();
			gridQuads(m, around, vertical, (i, j) => {
				double r = radius(j), t = 2 * Math.PI * (i % around) / around;
				return planeVert(m, ids, plane, key(r == 0 ? 0 : i % around, j, 0),
					c.x / c.w + r * Math.Cos(t), c.y / c.w + r * Math.Sin(t), c.z / c.w + height(j));
			});
			return new Surf(m);
		}

		public static Surf buildCylinder(Plane plane, Point4d c, double r, double h, int around, int vertical,
			bool b0, bool b1, bool b2, bool b3, int n, bool b4) {
			if (around < 3 || vertical < 1 || !(r > 0) || !(h > 0))
				return new Surf();
			return revolve(plane, c, around, vertical, j => r, j => h * j / vertical);
		}

		public static Surf buildCone(Plane plane, Point4d c, double r, double h, int around, int vertical,
			bool b0, bool b1, bool b2, int n, bool b3) {
			if (around < 3 || vertical < 1 || !(r > 0) || !(h > 0))
				return new Surf();
			return revolve(plane, c, around, vertical, j => r * (vertical - j) / vertical, j => h * j / vertical);
		}

		/// <summary>
		/// vertical rows between two poles; a single row (two poles only) makes no faces, so it is refused too.
		/// </summary>
		public static Surf buildSphere(Plane plane, Point4d c, double r, int around, int vertical,
			bool b0, bool b1, bool b2, bool b3, int n, bool b4) {
			if (around < 3 || vertical < 2 || !(r > 0))
				return new Surf();
			Func<int, double> lat = j => Math.PI * j / vertical - Math.PI / 2;
			return revolve(plane, c, around, vertical, j => j == 0 || j == vertical ? 0 : r * Math.Cos(lat(j)),
				j => r * Math.Sin(lat(j)));
		}

		public static Surf buildTorus(Plane plane, Point4d c, double inner, double outer, int innerSpans,
			int outerSpans, bool b0, bool b1, bool b2, bool b3, int n, bool b4) {
			if (innerSpans < 3 || outerSpans < 3 || !(inner > 0) || !(outer > 0))
				return new Surf();
			TMesh m = new TMesh();
			var ids = new Dictionary<long, int>();
			gridQuads(m, outerSpans, innerSpans, (i, j) => {
				double t = 2 * Math.PI * (i % outerSpans) / outerSpans, p = 2 * Math.PI * (j % innerSpans) / innerSpans,
					rr = outer + inner * Math.Cos(p);
				return planeVert(m, ids, plane, key(i % outerSpans, j % innerSpans, 0),
					c.x / c.w + rr * Math.Cos(t), c.y / c.w + rr * Math.Sin(t), c.z / c.w + inner * Math.Sin(p));
			});
			return new Surf(m);
		}

		public static Surf buildQuadball(Plane plane, Point4d c, double r, int spans,
			bool b0, bool b1, bool b2, bool b3, int n, bool b4) {
			if (spans < 1 || !(r > 0))
				return new Surf();
			TMesh m = new TMesh();
			var ids = new Dictionary<long, int>();
			boxSides(m, spans, spans, spans, (i, j, k) => {
				double x = 2.0 * i / spans - 1, y = 2.0 * j / spans - 1, z = 2.0 * k / spans - 1,
					l = r / Math.Sqrt(x * x + y * y + z * z);
				return planeVert(m, ids, plane, key(i, j, k), c.x / c.w + x * l, c.y / c.w + y * l, c.z / c.w + z * l);
			});
			return new Surf(m);
		}
	}
}
