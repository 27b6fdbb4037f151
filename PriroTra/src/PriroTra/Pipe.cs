using System;
using System.Collections.Generic;
using System.Linq;
using ts4;
using RG = Rhino.Geometry;

namespace PriroTra {
	/// <summary>
	/// Tubes along curves.
	/// </summary>
	public static partial class Util {
		static double endValue(double[] a, int i, double otherwise) { return i < a.Length ? a[i] : otherwise; }

		/// <summary>
		/// A tube of 4-vert rings along each curve (radius, turn and cut-off at each end from the lists,
		/// changing evenly); the tubes of two curves whose ends meet within tol are welded ring to ring.
		/// Only the default joint set ("") exists.
		/// </summary>
		public static Surf pipeSurface(nint[] curves, double radius, double tol, string jointSet, int[] segs,
			double[] endRots, double[] endRads, double[] endPcts) {
			if (!(radius > 0) || !string.IsNullOrEmpty(jointSet))
				return new Surf();
			TMesh m = new TMesh();
			List<int[][]> tubes = new List<int[][]>();
			List<(RG.Point3d p, int tube, bool atEnd)> ends = new List<(RG.Point3d, int, bool)>();
			for (int i = 0; i < curves.Length; i++) {
				RG.Curve c = BaseUtil.readCurve(curves[i]);
				double len = c == null ? 0 : c.GetLength();
				double l0 = len * endValue(endPcts, 2 * i, 0) / 100,
					l1 = len * (1 - endValue(endPcts, 2 * i + 1, 0) / 100);
				if (!(l1 > l0))
					continue;
				int n = i < segs.Length ? Math.Max(1, segs[i]) + 1 : c.SpanCount + 1;
				double r0 = endValue(endRads, 2 * i, radius), r1 = endValue(endRads, 2 * i + 1, radius);
				double a0 = endValue(endRots, 2 * i, 0) * Math.PI / 180,
					a1 = endValue(endRots, 2 * i + 1, 0) * Math.PI / 180;
				int[][] rings = new int[n][];
				RG.Vector3d x = RG.Vector3d.Zero, tp = RG.Vector3d.Zero;
				for (int j = 0; j < n; j++) {
					// S rings evenly by length; with no S, a ring at each span end
					double f = i < segs.Length || j == 0 ? (double)j / (n - 1)
						: c.GetLength(new RG.Interval(c.SpanDomain(0).T0, c.SpanDomain(j - 1).T1)) / len;
					double l = l0 + (l1 - l0) * f;
					RG.Point3d o = c.PointAtLength(l);
					RG.Vector3d t = dirAtLength(c, l);
					// the frame is carried along the curve: each ring's x axis is the last one's turned as the
					// tangent turned
					if (j == 0)
						x = RG.Vector3d.CrossProduct(Math.Abs(t.Z) > 0.9 ? RG.Vector3d.XAxis : RG.Vector3d.ZAxis, t);
					else {
						RG.Vector3d axis = RG.Vector3d.CrossProduct(tp, t);
						x = turn(RG.Point3d.Origin + x, RG.Point3d.Origin, axis, Math.Atan2(axis.Length, tp * t))
							- RG.Point3d.Origin;
					}
					tp = t;
					x = x - t * (x * t);
					x.Unitize();
					RG.Vector3d y = RG.Vector3d.CrossProduct(t, x);
					double r = r0 + (r1 - r0) * f, a = a0 + (a1 - a0) * f;
					rings[j] = new int[4];
					for (int k = 0; k < 4; k++) {
						RG.Point3d p = o + (x * Math.Cos(a + k * Math.PI / 2) + y * Math.Sin(a + k * Math.PI / 2)) * r;
						rings[j][k] = m.addVert(p.X, p.Y, p.Z);
					}
				}
				tubes.Add(rings);
				ends.Add((c.PointAtStart, tubes.Count - 1, false));
				ends.Add((c.PointAtEnd, tubes.Count - 1, true));
			}
			if (tubes.Count == 0)
				return new Surf();
			int[] to = Enumerable.Range(0, m.verts.Count).ToArray();
			Func<int, List<int>> near = i => Enumerable.Range(0, ends.Count)
				.Where(j => ends[i].p.DistanceTo(ends[j].p) <= tol)
				.ToList();
			for (int i = 0; i < ends.Count; i++) {
				List<int> ni = near(i);
				int j = ni.Count == 2 ? ni[ni[0] == i ? 1 : 0] : -1;
				if (j < i || ends[i].tube == ends[j].tube || near(j).Count != 2)
					continue;
				int[][] ta = tubes[ends[i].tube], tb = tubes[ends[j].tube];
				int[] ra = ends[i].atEnd ? ta[ta.Length - 1] : ta[0], rb = ends[j].atEnd ? tb[tb.Length - 1] : tb[0];
				// a tube that ends at the joint runs on into one that starts there with its rings turning the same way
				int d = ends[i].atEnd != ends[j].atEnd ? 1 : 3;
				int best = Enumerable.Range(0, 4)
					.OrderBy(s => Enumerable.Range(0, 4)
						.Sum(k => vpt(m, ra[k]).DistanceTo(vpt(m, rb[(s + d * k) % 4]))))
					.First();
				for (int k = 0; k < 4; k++) {
					int bv = rb[(best + d * k) % 4];
					vset(m, ra[k], (vpt(m, ra[k]) + vpt(m, bv)) * 0.5);
					to[bv] = ra[k];
					m.verts[bv] = null;
				}
			}
			foreach (int[][] rings in tubes)
				for (int j = 0; j + 1 < rings.Length; j++)
					for (int k = 0; k < 4; k++)
						m.addFace(new[] { rings[j][k], rings[j][(k + 1) % 4], rings[j + 1][(k + 1) % 4],
							rings[j + 1][k] }.Select(v => to[v]).ToList());
			return new Surf(m);
		}
	}
}
