using System;
using System.Collections.Generic;
using System.Linq;
using ts4;
using RG = Rhino.Geometry;

namespace PriroTra {
	/// <summary>
	/// Matching a chain of edges to curves and brep edges.
	/// </summary>
	public static partial class Util {
		/// <summary>
		/// How match fits the edges; the fields start at the component's defaults.
		/// </summary>
		public class MatchOptions {
			public int desired_match_continuity = 1;
			public bool use_refinement = false;
			public int num_refinement_steps = 1;
			public double refinement_tolerance = 0.001;
			public double tangent_scale = 1.0;
			public bool flip_source_target_alignment = false;
		}

		/// <summary>
		/// The curve as a polyline: each span at 16 steps.
		/// </summary>
		static List<RG.Point3d> sampleCurve(RG.Curve c) {
			List<RG.Point3d> r = new List<RG.Point3d> { c.PointAtStart };
			for (int i = 0; i < c.SpanCount; i++)
				for (int j = 1; j <= 16; j++)
					r.Add(c.PointAt(c.SpanDomain(i).ParameterAt(j / 16.0)));
			return r;
		}

		/// <summary>
		/// The point at that fraction of the polyline's length.
		/// </summary>
		static RG.Point3d pathAt(List<RG.Point3d> path, double f) {
			double left = f * Enumerable.Range(1, path.Count - 1).Sum(i => path[i - 1].DistanceTo(path[i]));
			for (int i = 1; i < path.Count; i++) {
				double l = path[i - 1].DistanceTo(path[i]);
				if (left <= l && l > 0)
					return path[i - 1] + (path[i] - path[i - 1]) * (left / l);
				left -= l;
			}
			return path[path.Count - 1];
		}

		static double pathDistance(List<RG.Point3d> path, RG.Point3d p) {
			double best = double.MaxValue;
			for (int i = 1; i < path.Count; i++) {
				RG.Vector3d d = path[i] - path[i - 1];
				double l2 = d * d, s = l2 > 0 ? Math.Max(0, Math.Min(1, ((p - path[i - 1]) * d) / l2)) : 0;
				best = Math.Min(best, p.DistanceTo(path[i - 1] + d * s));
			}
			return best;
		}

		/// <summary>
		/// Splits edge a-b at its middle; the faces beside it gain the new vert, which is returned.
		/// </summary>
		static int splitEdge(TMesh m, int a, int b) {
			int e = m.findEdge(a, b);
			TEdge t = m.edges[e];
			RG.Point3d mid = (vpt(m, a) + vpt(m, b)) * 0.5;
			int v = m.addVert(mid.X, mid.Y, mid.Z);
			foreach (int f in m.edgeFaces(e).ToList()) {
				List<int> l = m.faces[f].loop;
				int i = l.IndexOf(a);
				l.Insert(l[(i + 1) % l.Count] == b ? i + 1 : i, v);
			}
			m.edges[e] = new TEdge { v0 = a, v1 = v, crease = t.crease };
			m.edges.Add(new TEdge { v0 = v, v1 = b, crease = t.crease });
			m.changed();
			return v;
		}

		/// <summary>
		/// Moves the chain of edges onto the target (the curves, then the brep's edges listed, as one path),
		/// each vert at its fraction of the chain's length, with one or two rows in for continuity 1 or 2;
		/// refines edges whose middles miss the target. False when there is nothing to match.
		/// </summary>
		public static bool match(Surf surf, List<Edge> edges, List<IntPtr> curves, IntPtr brep, List<int> brepEdges,
			MatchOptions options) {
			TMesh m = surf.tmesh;
			List<RG.Curve> cs = curves.Select(BaseUtil.readCurve).Where(c => c != null).ToList();
			RG.Brep b = Rhino.Runtime.Interop.CreateFromNativePointer(brep) as RG.Brep;
			if (b != null)
				cs.AddRange(brepEdges.Where(i => i >= 0 && i < b.Edges.Count).Select(i => (RG.Curve)b.Edges[i]));
			List<List<RG.Point3d>> parts = cs.Where(c => c.GetLength() > 0).Select(sampleCurve).ToList();
			if (parts.Count == 0 || edges.Count == 0 || edges.Any(e => e.parent != surf || !e.isValid))
				return false;
			bool closed;
			List<int> chain = edgeChain(m, edges.Select(e => e.index).ToList(), out closed);
			if (chain == null)
				return false;
			if (closed)
				chain.Add(chain[0]);
			// each part runs on from the one before (the first towards the second)
			List<RG.Point3d> path = new List<RG.Point3d>();
			for (int k = 0; k < parts.Count; k++) {
				List<RG.Point3d> a = parts[k];
				if (k > 0 ? path.Last().DistanceTo(a.Last()) < path.Last().DistanceTo(a[0])
					: parts.Count > 1 && Math.Min(a[0].DistanceTo(parts[1][0]), a[0].DistanceTo(parts[1].Last())) <
						Math.Min(a.Last().DistanceTo(parts[1][0]), a.Last().DistanceTo(parts[1].Last())))
					a.Reverse();
				path.AddRange(a);
			}
			bool flip = options.flip_source_target_alignment;
			List<double> fr = new List<double> { 0 };
			for (int i = 1; i < chain.Count; i++)
				fr.Add(fr[i - 1] + vpt(m, chain[i - 1]).DistanceTo(vpt(m, chain[i])));
			double len = fr.Last();
			fr = fr.Select((x, i) => len > 0 ? x / len : (double)i / (chain.Count - 1)).ToList();

			// the rows in: {vert, its chain vert, the edge to it}
			int cont = Math.Max(0, Math.Min(2, options.desired_match_continuity));
			HashSet<int> chainEdges = new HashSet<int>(edges.Select(e => e.index)), taken = new HashSet<int>(chain);
			List<int[]> rows = new List<int[]>();
			if (cont >= 1)
				foreach (int c in chain.Distinct())
					foreach (int e in m.vertEdges(c)) {
						int v = m.otherVert(e, c);
						if (!taken.Contains(v) && m.edgeFaces(e).Any(f => m.faceEdges(f).Any(ce =>
							chainEdges.Contains(ce) && (m.edges[ce].v0 == c || m.edges[ce].v1 == c)))) {
							taken.Add(v);
							rows.Add(new[] { v, c, e });
						}
					}
			if (cont >= 2)
				foreach (int[] r in rows.ToList())
					foreach (int e in m.vertEdges(r[0])) {
						int v = m.otherVert(e, r[0]);
						if (!taken.Contains(v) && !m.edgeFaces(e).Intersect(m.edgeFaces(r[2])).Any()) {
							taken.Add(v);
							rows.Add(new[] { v, r[1], e });
						}
					}
			Dictionary<int, RG.Point3d> old = taken.ToDictionary(v => v, v => vpt(m, v));
			for (int i = 0; i < chain.Count; i++)
				vset(m, chain[i], pathAt(path, flip ? 1 - fr[i] : fr[i]));
			foreach (int[] r in rows)
				vset(m, r[0], vpt(m, r[1]) + (old[r[0]] - old[r[1]]) * options.tangent_scale);

			for (int pass = 0; options.use_refinement && pass < options.num_refinement_steps; pass++) {
				bool split = false;
				for (int i = 0; i + 1 < chain.Count; i++)
					if (pathDistance(path, (vpt(m, chain[i]) + vpt(m, chain[i + 1])) * 0.5) >
						options.refinement_tolerance) {
						double f = (fr[i] + fr[i + 1]) / 2;
						int v = splitEdge(m, chain[i], chain[i + 1]);
						vset(m, v, pathAt(path, flip ? 1 - f : f));
						chain.Insert(i + 1, v);
						fr.Insert(++i, f);
						split = true;
					}
				if (!split)
					break;
			}
			return true;
		}
	}
}
