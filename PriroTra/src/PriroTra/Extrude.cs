using System;
using System.Collections.Generic;
using System.Linq;
using ts4;
using RG = Rhino.Geometry;

namespace PriroTra {
	/// <summary>
	/// Surfaces from lines and curves, and extruding faces along a curve.
	/// </summary>
	public static partial class Util {
		/// <summary>
		/// Points 2i and 2i+1 end line i; ends within tol are one vert. The faces are the chordless cycles
		/// of at most maxValence edges, shortest first, at most two on an edge, oriented to agree.
		/// </summary>
		public static Surf buildFromLines(List<Point4d> points, int maxValence, double tol) {
			TMesh m = new TMesh();
			List<HashSet<int>> adj = new List<HashSet<int>>();
			Func<Point4d, double[]> cart = p => p.w == 0 || p.w == 1 ? new[] { p.x, p.y, p.z }
				: new[] { p.x / p.w, p.y / p.w, p.z / p.w };
			Func<double[], double[], double> dist = (a, b) => Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) +
				(a[1] - b[1]) * (a[1] - b[1]) + (a[2] - b[2]) * (a[2] - b[2]));
			Func<double[], int> snap = q => {
				for (int v = 0; v < m.verts.Count; v++)
					if (dist(m.point(v), q) <= tol)
						return v;
				adj.Add(new HashSet<int>());
				m.verts.Add(new TVert { x = q[0], y = q[1], z = q[2] });
				return m.verts.Count - 1;
			};
			for (int i = 0; i + 1 < points.Count; i += 2) {
				double[] p = cart(points[i]), q = cart(points[i + 1]);
				if (dist(p, q) <= tol)
					continue;
				int a = snap(p), b = snap(q);
				if (a == b || !adj[a].Add(b))
					continue;
				adj[b].Add(a);
				m.edges.Add(new TEdge { v0 = a, v1 = b });
			}
			List<List<int>> cycles = new List<List<int>>();
			for (int s = 0; s < adj.Count; s++)
				chordlessCycles(adj, new List<int> { s }, maxValence, cycles);
			List<List<int>> faces = new List<List<int>>();
			Dictionary<long, List<int>> edgeFaces = new Dictionary<long, List<int>>();
			foreach (List<int> c in cycles.OrderBy(c => c.Count)) {
				List<long> keys = new List<long>();
				for (int i = 0; i < c.Count; i++)
					keys.Add(TMesh.key(c[i], c[(i + 1) % c.Count]));
				if (keys.Exists(k => edgeFaces.ContainsKey(k) && edgeFaces[k].Count >= 2))
					continue;
				foreach (long k in keys) {
					if (!edgeFaces.ContainsKey(k))
						edgeFaces[k] = new List<int>();
					edgeFaces[k].Add(faces.Count);
				}
				faces.Add(c);
			}
			if (faces.Count == 0)
				return new Surf();
			bool[] done = new bool[faces.Count];
			for (int f0 = 0; f0 < faces.Count; f0++) {
				if (done[f0])
					continue;
				done[f0] = true;
				List<int> todo = new List<int> { f0 };
				for (int t = 0; t < todo.Count; t++) {
					List<int> f = faces[todo[t]];
					for (int i = 0; i < f.Count; i++) {
						int a = f[i], b = f[(i + 1) % f.Count];
						foreach (int g in edgeFaces[TMesh.key(a, b)])
							if (!done[g]) {
								done[g] = true;
								if (faces[g][(faces[g].IndexOf(a) + 1) % faces[g].Count] == b)
									faces[g].Reverse();
								todo.Add(g);
							}
					}
				}
			}
			foreach (List<int> f in faces)
				m.faces.Add(new TFace { loop = f });
			m.changed();
			return new Surf(m);
		}

		/// <summary>
		/// Adds each chordless cycle through path[0] whose other verts are higher, once per direction pair.
		/// </summary>
		static void chordlessCycles(List<HashSet<int>> adj, List<int> path, int max, List<List<int>> found) {
			int s = path[0];
			foreach (int nb in adj[path[path.Count - 1]]) {
				if (nb <= s || path.Contains(nb))
					continue;
				bool chord = false;
				for (int j = 1; j < path.Count - 1 && !chord; j++)
					chord = adj[nb].Contains(path[j]);
				if (chord)
					continue;
				path.Add(nb);
				if (path.Count >= 3 && adj[nb].Contains(s)) {
					if (path[1] < nb)
						found.Add(new List<int>(path));
				} else if (path.Count < max)
					chordlessCycles(adj, path, max, found);
				path.RemoveAt(path.Count - 1);
			}
		}

		/// <summary>
		/// A strip one face wide along the curve, one edge per span, its rim the curve moved square to it by its
		/// length over its edge count: along the normal of the plane through its span ends (upward where it
		/// can), or for a straight line along world Z (X for a line along Z).
		/// </summary>
		public static Surf extrudeCurve(IntPtr curve, ref Edge[] curveEdges, ref Edge[] rimEdges) {
			RG.Curve c = BaseUtil.readCurve(curve);
			int n = c.SpanCount, np = c.IsClosed ? n : n + 1;
			List<RG.Point3d> pts = new List<RG.Point3d>();
			for (int i = 0; i < np; i++)
				pts.Add(i < n ? c.PointAt(c.SpanDomain(i).T0) : c.PointAt(c.SpanDomain(n - 1).T1));
			double len = c.GetLength() / n;
			bool alongZ = pts.TrueForAll(p => Math.Abs(p.X - pts[0].X) + Math.Abs(p.Y - pts[0].Y) <= 1e-9 * (1 + len));
			RG.Vector3d d = Enumerable.Range(1, np - 2)
				.Select(i => RG.Vector3d.CrossProduct(pts[i] - pts[0], pts[i + 1] - pts[0]))
				.OrderBy(v => -v.Length)
				.FirstOrDefault();
			if (!(d.Length > 1e-9 * len * len))
				d = alongZ ? RG.Vector3d.XAxis : RG.Vector3d.ZAxis;
			d.Unitize();
			d = d * (d.Z < 0 ? -len : len);
			TMesh m = new TMesh();
			foreach (RG.Point3d p in pts) {
				m.addVert(p.X, p.Y, p.Z);
				m.addVert(p.X + d.X, p.Y + d.Y, p.Z + d.Z);
			}
			for (int i = 0; i < n; i++) {
				int a = 2 * i, b = 2 * ((i + 1) % np);
				m.addFace(new[] { a, b, b + 1, a + 1 });
			}
			Surf s = new Surf(m);
			curveEdges = new Edge[n];
			rimEdges = new Edge[n];
			for (int i = 0; i < n; i++) {
				int a = 2 * i, b = 2 * ((i + 1) % np);
				curveEdges[i] = new Edge(s, m.findEdge(a, b));
				rimEdges[i] = new Edge(s, m.findEdge(a + 1, b + 1));
			}
			return s;
		}

		/// <summary>
		/// Extrudes the faces as one region in segs steps; after step i the region lies moved by the
		/// curve's point at length fraction i/segs less its start point.
		/// </summary>
		public static void extrudeAlongCurve(Surf surf, List<Topo> faces, int segs, IntPtr curve) {
			RG.Curve c = BaseUtil.readCurve(curve);
			TMesh m = surf.tmesh;
			HashSet<int> region = new HashSet<int>();
			foreach (Topo t in faces)
				if (t.parent == surf && t.type == Topo.TopoType.T_FACE && t.isValid)
					region.Add(t.index);
			if (region.Count == 0)
				return;
			segs = Math.Max(1, segs);
			RG.Point3d prev = c.PointAtNormalizedLength(0);
			for (int i = 1; i <= segs; i++) {
				RG.Point3d p = c.PointAtNormalizedLength((double)i / segs);
				BaseUtil.extrudeRegion(m, region);
				HashSet<int> verts = new HashSet<int>();
				foreach (int f in region)
					verts.UnionWith(m.faces[f].loop);
				foreach (int v in verts) {
					TVert t = m.verts[v];
					t.x += t.w * (p.X - prev.X);
					t.y += t.w * (p.Y - prev.Y);
					t.z += t.w * (p.Z - prev.Z);
				}
				prev = p;
			}
		}
	}
}
