using System;
using System.Collections.Generic;
using System.Linq;
using ts4;
using RG = Rhino.Geometry;

namespace PriroTra {
	/// <summary>
	/// Bridging two sides of edges or faces, and the helpers that match and pipe share with it.
	/// </summary>
	public static partial class Util {
		public enum BridgeResult { success, failInsufficientInput, failMultipleTypes, failMismatchingSurfs,
			failOrientation, failIntegrateResult }

		internal static RG.Point3d vpt(TMesh m, int v) {
			double[] p = m.point(v);
			return new RG.Point3d(p[0], p[1], p[2]);
		}

		/// <summary>
		/// Moves a vert's grip to p, keeping its weight.
		/// </summary>
		internal static void vset(TMesh m, int v, RG.Point3d p) {
			TVert t = m.verts[v];
			t.x = p.X * t.w;
			t.y = p.Y * t.w;
			t.z = p.Z * t.w;
		}

		static RG.Point3d mean(IEnumerable<RG.Point3d> ps) {
			RG.Point3d s = RG.Point3d.Origin;
			int n = 0;
			foreach (RG.Point3d p in ps) {
				s = s + p;
				n++;
			}
			return n == 0 ? s : s / n;
		}

		/// <summary>
		/// p turned by angle (radians, right-handed) about the line through o along axis; p itself when the
		/// axis has no length.
		/// </summary>
		internal static RG.Point3d turn(RG.Point3d p, RG.Point3d o, RG.Vector3d axis, double angle) {
			if (!axis.Unitize())
				return p;
			RG.Vector3d d = p - o, along = axis * (d * axis), across = d - along;
			return o + along + across * Math.Cos(angle) + RG.Vector3d.CrossProduct(axis, across) * Math.Sin(angle);
		}

		/// <summary>
		/// The curve's unit direction at that length from its start (at a corner, the mean of both sides).
		/// </summary>
		internal static RG.Vector3d dirAtLength(RG.Curve c, double l) {
			double len = c.GetLength(), h = len * 1e-6;
			RG.Vector3d d = c.PointAtLength(Math.Min(l + h, len)) - c.PointAtLength(Math.Max(l - h, 0));
			d.Unitize();
			return d;
		}

		/// <summary>
		/// The verts of edges that make one chain or one loop, in order so that the first edge runs forward
		/// (a loop starts at that edge's start vert and does not repeat it); null when they make neither.
		/// </summary>
		internal static List<int> edgeChain(TMesh m, List<int> edges, out bool closed) {
			closed = false;
			edges = edges.Distinct().ToList();
			if (edges.Count == 0)
				return null;
			Dictionary<int, List<int>> nb = new Dictionary<int, List<int>>();
			foreach (int e in edges)
				foreach (int v in new[] { m.edges[e].v0, m.edges[e].v1 }) {
					if (!nb.ContainsKey(v))
						nb[v] = new List<int>();
					nb[v].Add(m.otherVert(e, v));
				}
			if (nb.Values.Any(l => l.Count > 2))
				return null;
			int a = m.edges[edges[0]].v0, b = m.edges[edges[0]].v1;
			List<int> order = new List<int> { a };
			for (int p = a, s = b; ; ) {
				if (s == a) {
					closed = true;
					break;
				}
				order.Add(s);
				if (nb[s].Count < 2)
					break;
				int n = nb[s][0] == p ? nb[s][1] : nb[s][0];
				p = s;
				s = n;
			}
			if (!closed)
				for (int p = b, s = a; nb[s].Count == 2; ) {
					int n = nb[s][0] == p ? nb[s][1] : nb[s][0];
					order.Insert(0, n);
					p = s;
					s = n;
				}
			return order.Count == nb.Count ? order : null;
		}

		/// <summary>
		/// Appends a copy of src to dst, gaps and all; returns the offsets of its vert, edge and face indices.
		/// </summary>
		internal static int[] appendMesh(TMesh dst, TMesh src) {
			int[] off = { dst.verts.Count, dst.edges.Count, dst.faces.Count };
			TMesh c = src.clone();
			foreach (TEdge e in c.edges)
				if (e != null) {
					e.v0 += off[0];
					e.v1 += off[0];
				}
			foreach (TFace f in c.faces)
				if (f != null)
					f.loop = f.loop.ConvertAll(v => v + off[0]);
			dst.verts.AddRange(c.verts);
			dst.edges.AddRange(c.edges);
			dst.faces.AddRange(c.faces);
			dst.changed();
			return off;
		}

		/// <summary>
		/// Joins side 1 (t1 of s1) to side 2 (t2 of s2) by segs rows of quads; a side of faces is the border
		/// those faces leave when deleted. On success s1 holds the result; otherwise it is left as it was.
		/// </summary>
		public static BridgeResult bridge(Surf s1, List<Topo> t1, Surf s2, List<Topo> t2, IntPtr curve, double curveRot,
			int segs, double rotations, bool flip, Vert align1, Vert align2) {
			if (t1 == null || t2 == null || t1.Count == 0 || t2.Count == 0)
				return BridgeResult.failInsufficientInput;
			foreach (List<Topo> t in new[] { t1, t2 }) {
				List<Topo.TopoType> types = t.Where(x => x != null).Select(x => x.type).Distinct().ToList();
				if (types.Count > 1 || types.Any(x => x != Topo.TopoType.T_EDGE && x != Topo.TopoType.T_FACE))
					return BridgeResult.failMultipleTypes;
			}
			if (t1.Any(x => x == null || x.parent != s1 || !x.isValid) ||
				t2.Any(x => x == null || x.parent != s2 || !x.isValid))
				return BridgeResult.failMismatchingSurfs;
			TMesh m = s1.tmesh, w = m.clone();
			int[] off = s2 == s1 ? new int[3] : appendMesh(w, s2.tmesh);
			List<int>[] side = new List<int>[2];
			bool[] closed = new bool[2];
			List<int> gone = new List<int>();
			for (int k = 0; k < 2; k++) {
				List<Topo> t = k == 0 ? t1 : t2;
				List<int> es;
				if (t[0].type == Topo.TopoType.T_EDGE) {
					es = t.Select(x => x.index + k * off[1]).ToList();
					if (es.Any(e => w.edgeFaces(e).Count != 1))
						return BridgeResult.failOrientation;
				} else {
					HashSet<int> fs = new HashSet<int>(t.Select(x => x.index + k * off[2]));
					es = fs.SelectMany(f => w.faceEdges(f))
						.Where(e => w.edgeFaces(e).Any(f => !fs.Contains(f)))
						.ToList();
					gone.AddRange(fs);
				}
				side[k] = edgeChain(w, es, out closed[k]);
				if (side[k] == null)
					return BridgeResult.failOrientation;
			}
			List<int> p = side[0], q = side[1];
			if (closed[0] != closed[1] || p.Count != q.Count)
				return BridgeResult.failOrientation;
			bool aligned = closed[0] && align1 != null && align2 != null && align1.parent == s1 &&
				align2.parent == s2 && p.Contains(align1.index) && q.Contains(align2.index + off[0]);
			if (aligned) {
				p = BaseSurf.rotate(p, align1.index);
				q = BaseSurf.rotate(q, align2.index + off[0]);
			}
			Func<List<int>, List<int>> back = l => closed[0] ? new[] { l[0] }.Concat(l.Skip(1).Reverse()).ToList()
				: Enumerable.Reverse(l).ToList();
			// side 2 runs the same way round as side 1, from its vert nearest side 1's first (or from the align
			// vert): as at pipe's joints, of its ways round from each start, the one least far from side 1 in all
			IEnumerable<List<int>> ways = new[] { q, back(q) };
			if (closed[0] && !aligned)
				ways = ways.SelectMany(l => l.Select(v => BaseSurf.rotate(l, v)));
			q = ways.OrderBy(l => Enumerable.Range(0, p.Count).Sum(i => vpt(w, p[i]).DistanceTo(vpt(w, l[i])))).First();
			if (flip)
				q = back(q);
			foreach (int f in gone)
				w.faces[f] = null;
			w.changed();

			segs = Math.Max(1, segs);
			int cnt = p.Count;
			RG.Point3d c1 = mean(p.Select(v => vpt(w, v))), c2 = mean(q.Select(v => vpt(w, v)));
			RG.Curve crv = BaseUtil.readCurve(curve);
			double clen = crv == null ? 0 : crv.GetLength();
			int[][] rows = new int[segs + 1][];
			rows[0] = p.ToArray();
			rows[segs] = q.ToArray();
			for (int r = 1; r < segs; r++) {
				double f = (double)r / segs;
				RG.Point3d[] pts = new RG.Point3d[cnt];
				for (int i = 0; i < cnt; i++)
					pts[i] = turn(vpt(w, p[i]) * (1 - f) + vpt(w, q[i]) * f, c1, c2 - c1, 2 * Math.PI * rotations * f);
				if (clen > 0) {
					RG.Point3d c = mean(pts), at = crv.PointAtNormalizedLength(f);
					RG.Vector3d dir = dirAtLength(crv, f * clen);
					for (int i = 0; i < cnt; i++)
						pts[i] = turn(at + (pts[i] - c), at, dir, curveRot * f);
				}
				rows[r] = pts.Select(x => w.addVert(x.X, x.Y, x.Z)).ToArray();
			}
			// the quads are wound like the faces beside both sides; where those disagree, they face out as pipe's do
			Func<int, int, int> runs = (a, b) => w.edgeFaces(w.findEdge(a, b)).Sum(f => {
				List<int> l = w.faces[f].loop;
				return l[(l.IndexOf(a) + 1) % l.Count] == b ? 1 : -1;
			});
			int vote = runs(p[0], p[1]) + runs(q[1], q[0]);
			RG.Vector3d nrm = RG.Vector3d.CrossProduct(vpt(w, p[1]) - vpt(w, p[0]), vpt(w, rows[1][0]) - vpt(w, p[0]));
			bool rev = vote > 0 || vote == 0 && nrm * ((vpt(w, p[0]) + vpt(w, p[1])) * 0.5 - c1) < 0;
			for (int r = 0; r < segs; r++)
				for (int i = 0; i < (closed[0] ? cnt : cnt - 1); i++) {
					int j = (i + 1) % cnt;
					int[] quad = rev ? new[] { rows[r][j], rows[r][i], rows[r + 1][i], rows[r + 1][j] }
						: new[] { rows[r][i], rows[r][j], rows[r + 1][j], rows[r + 1][i] };
					List<int> loop = quadLoop(quad);
					if (loop.Count > 2)
						w.addFace(loop);
				}
			for (int e = 0; e < w.edges.Count; e++)
				if (w.isEdge(e) && w.edgeFaces(e).Count > 2)
					return BridgeResult.failIntegrateResult;
			w.dropLoose();
			m.verts = w.verts;
			m.edges = w.edges;
			m.faces = w.faces;
			m.changed();
			return BridgeResult.success;
		}
	}
}
