using System;
using System.Collections.Generic;
using System.Linq;
using ts4;

namespace PriroTra {
	/// <summary>
	/// Selection operations on grips, edges and faces. Each result holds each valid item once, in
	/// index order (by surface, then index).
	/// </summary>
	public static class Selection {
		/// <summary>
		/// How one kind of item is walked: its neighbours, the items that set it a direction along a
		/// loop or ring, and the item after b coming from a (-1 where the walk stops).
		/// </summary>
		class Kind<T> where T : Topo {
			public Func<BaseSurf, int, T> make;
			public Func<TMesh, int, IEnumerable<int>> nb;
			public Func<TMesh, int, HashSet<int>, IEnumerable<int>> dirs;
			public Func<TMesh, int, int, int> next;
		}

		static IEnumerable<int> gripNb(TMesh m, int v) { return m.vertEdges(v).Select(e => m.otherVert(e, v)); }
		static IEnumerable<int> edgeNb(TMesh m, int e) {
			return m.vertEdges(m.edges[e].v0).Concat(m.vertEdges(m.edges[e].v1)).Where(x => x != e);
		}
		static IEnumerable<int> faceNb(TMesh m, int f) {
			return m.faceEdges(f).Where(e => e >= 0).SelectMany(e => m.edgeFaces(e)).Where(g => g != f);
		}

		/// <summary>
		/// The edge after e through v along its loop: at an interior vert of valence 4 the edge that
		/// shares no face with e; along the border, the next border edge through a border vert of
		/// valence 3; else -1.
		/// </summary>
		static int loopNext(TMesh m, int e, int v) {
			List<int> es = m.vertEdges(v);
			bool border = es.Any(x => m.edgeFaces(x).Count == 1);
			List<int> r = es.Where(x => x != e && (border ? m.edgeFaces(x).Count == 1
				: !m.edgeFaces(x).Intersect(m.edgeFaces(e)).Any())).ToList();
			return r.Count == 1 && es.Count == (border ? 3 : 4) ? r[0] : -1;
		}

		/// <summary>
		/// The edge opposite e in the quad f, or -1 when f is no quad.
		/// </summary>
		static int opposite(TMesh m, int f, int e) {
			List<int> fe = m.faceEdges(f);
			int i = fe.IndexOf(e);
			return fe.Count == 4 && i >= 0 ? fe[(i + 2) % 4] : -1;
		}

		static bool isQuad(TMesh m, int f) { return f >= 0 && m.faces[f].loop.Count == 4; }

		static readonly Kind<Grip> sGrips = new Kind<Grip> {
			make = (s, i) => new Grip(s, i),
			nb = gripNb,
			dirs = (m, v, set) => gripNb(m, v).Where(set.Contains),
			next = (m, a, b) => {
				int e = loopNext(m, m.findEdge(a, b), b);
				return e < 0 ? -1 : m.otherVert(e, b);
			}
		};

		static readonly Kind<Edge> sLoops = new Kind<Edge> {
			make = (s, i) => new Edge(s, i),
			nb = edgeNb,
			dirs = (m, e, set) => new[] { loopNext(m, e, m.edges[e].v0), loopNext(m, e, m.edges[e].v1) }
				.Where(x => x >= 0),
			next = (m, a, b) => {
				int v = m.edges[b].v0 == m.edges[a].v0 || m.edges[b].v0 == m.edges[a].v1 ? m.edges[b].v1
					: m.edges[b].v0;
				return loopNext(m, b, v);
			}
		};

		static readonly Kind<Edge> sRings = new Kind<Edge> {
			make = sLoops.make,
			nb = edgeNb,
			dirs = (m, e, set) => m.edgeFaces(e).Select(f => opposite(m, f, e)).Where(x => x >= 0),
			next = (m, a, b) => m.edgeFaces(b)
				.Where(f => !m.faceEdges(f).Contains(a))
				.Select(f => opposite(m, f, b))
				.DefaultIfEmpty(-1)
				.First()
		};

		static readonly Kind<Face> sFaces = new Kind<Face> {
			make = (s, i) => new Face(s, i),
			nb = faceNb,
			dirs = (m, f, set) => faceNb(m, f).Where(set.Contains),
			next = (m, a, b) => {
				int o = opposite(m, b, m.faceEdges(b).Find(e => e >= 0 && m.edgeFaces(e).Contains(a)));
				int c = o < 0 ? -1 : m.edgeFaces(o).Where(f => f != b).DefaultIfEmpty(-1).First();
				return isQuad(m, c) ? c : -1;
			}
		};

		/// <summary>
		/// Each item once, valid ones only, by surface then index.
		/// </summary>
		static List<T> tidy<T>(IEnumerable<T> items) where T : Topo {
			return items.Where(t => t.isValid)
				.GroupBy(t => (t.parent, t.index))
				.Select(g => g.First())
				.OrderBy(t => t.parent)
				.ThenBy(t => t.index)
				.ToList();
		}

		/// <summary>
		/// Runs op on the valid items of each surface (in list order, and as a set).
		/// </summary>
		static List<T> run<T>(List<T> items, Kind<T> k,
			Func<BaseSurf, List<int>, HashSet<int>, IEnumerable<int>> op) where T : Topo {
			List<T> r = new List<T>();
			foreach (IGrouping<BaseSurf, T> g in items.Where(t => t.isValid).GroupBy(t => t.parent)) {
				List<int> sel = g.Select(t => t.index).ToList();
				r.AddRange(op(g.Key, sel, new HashSet<int>(sel)).Where(i => i >= 0).Select(i => k.make(g.Key, i)));
			}
			return tidy(r);
		}

		static List<T> growK<T>(List<T> items, Kind<T> k) where T : Topo {
			return run(items, k, (s, sel, set) => sel.Concat(sel.SelectMany(i => k.nb(s.tmesh, i))));
		}

		static List<T> shrinkK<T>(List<T> items, Kind<T> k) where T : Topo {
			return run(items, k, (s, sel, set) => sel.Where(i => k.nb(s.tmesh, i).All(set.Contains)));
		}

		/// <summary>
		/// From each item, each way it is given, on until the walk stops or comes back.
		/// </summary>
		static List<T> walkK<T>(List<T> items, Kind<T> k) where T : Topo {
			return run(items, k, (s, sel, set) => {
				TMesh m = s.tmesh;
				List<int> r = new List<int>(sel);
				foreach (int a in sel)
					foreach (int b in k.dirs(m, a, set).ToList()) {
						HashSet<int> seen = new HashSet<int> { a };
						for (int prev = a, cur = b; cur >= 0 && seen.Add(cur); ) {
							r.Add(cur);
							int n = k.next(m, prev, cur);
							prev = cur;
							cur = n;
						}
					}
				return r;
			});
		}

		/// <summary>
		/// Each walk one step longer at both ends.
		/// </summary>
		static List<T> stepGrowK<T>(List<T> items, Kind<T> k) where T : Topo {
			return run(items, k, (s, sel, set) => sel.Concat(sel.SelectMany(a => k.dirs(s.tmesh, a, set)
				.SelectMany(b => new[] { b, k.next(s.tmesh, b, a) }))));
		}

		/// <summary>
		/// The items with only one neighbour in the selection along the walk go.
		/// </summary>
		static List<T> stepShrinkK<T>(List<T> items, Kind<T> k) where T : Topo {
			return run(items, k, (s, sel, set) => sel.Where(a => k.dirs(s.tmesh, a, set)
				.Where(set.Contains)
				.Distinct()
				.Count() != 1));
		}

		/// <summary>
		/// The items, with the shortest path of neighbours from the first to the last.
		/// </summary>
		static List<T> rangeK<T>(List<T> items, Kind<T> k) where T : Topo {
			return run(items, k, (s, sel, set) => {
				Dictionary<int, int> from = new Dictionary<int, int> { { sel[0], -1 } };
				Queue<int> q = new Queue<int>(from.Keys);
				while (q.Count > 0 && !from.ContainsKey(sel[sel.Count - 1])) {
					int c = q.Dequeue();
					foreach (int n in k.nb(s.tmesh, c))
						if (!from.ContainsKey(n)) {
							from[n] = c;
							q.Enqueue(n);
						}
				}
				List<int> r = new List<int>(sel);
				for (int i = sel[sel.Count - 1]; from.ContainsKey(i) && i >= 0; i = from[i])
					r.Add(i);
				return r;
			});
		}

		/// <summary>
		/// Each item moves to the neighbour lying furthest the way given in its frame (0 +V, 1 +U,
		/// 2 −V, 3 −U), when one lies that way at all.
		/// </summary>
		static List<T> translateK<T>(int direction, List<T> items, Kind<T> k,
			Func<TMesh, int, IEnumerable<int>> nb) where T : Topo {
			return run(items, k, (s, sel, set) => {
				UVNFrame[] fr = ((Surf)s).getUVNFrames(sel.Select(i => (Topo)k.make(s, i)).ToArray());
				return sel.Select((i, j) => {
					Point4d a = direction % 2 == 0 ? fr[j].V : fr[j].U, p = fr[j].P;
					double sign = direction < 2 ? 1 : -1, best = 0;
					int to = i;
					foreach (int n in nb(s.tmesh, i)) {
						Point4d c = k.make(s, n).centre();
						double dx = c.x - p.x, dy = c.y - p.y, dz = c.z - p.z,
							d = sign * (dx * a.x + dy * a.y + dz * a.z);
						if (d > best && d > 1e-9 * Math.Sqrt(dx * dx + dy * dy + dz * dz)) {
							best = d;
							to = n;
						}
					}
					return to;
				});
			});
		}

		/// <summary>
		/// The edges across an edge's faces that share no vert with it.
		/// </summary>
		static IEnumerable<int> acrossNb(TMesh m, int e) {
			return m.edgeFaces(e)
				.SelectMany(f => m.faceEdges(f))
				.Where(x => x >= 0 && !new[] { m.edges[x].v0, m.edges[x].v1 }
					.Intersect(new[] { m.edges[e].v0, m.edges[e].v1 })
					.Any());
		}

		static HashSet<(BaseSurf, int)> keys<T>(List<T> items) where T : Topo {
			return new HashSet<(BaseSurf, int)>(items.Where(t => t.isValid).Select(t => (t.parent, t.index)));
		}

		public static List<Grip> grow(List<Grip> items) { return growK(items, sGrips); }
		public static List<Edge> grow(List<Edge> items) { return growK(items, sLoops); }
		public static List<Face> grow(List<Face> items) { return growK(items, sFaces); }

		public static List<Grip> shrink(List<Grip> items) { return shrinkK(items, sGrips); }
		public static List<Edge> shrink(List<Edge> items) { return shrinkK(items, sLoops); }
		public static List<Face> shrink(List<Face> items) { return shrinkK(items, sFaces); }

		public static List<Grip> selectLoop(List<Grip> items) { return walkK(items, sGrips); }
		public static List<Edge> selectLoop(List<Edge> items) { return walkK(items, sLoops); }
		public static List<Face> selectLoop(List<Face> items) { return walkK(items, sFaces); }

		public static List<Grip> loopGrow(List<Grip> items) { return stepGrowK(items, sGrips); }
		public static List<Edge> loopGrow(List<Edge> items) { return stepGrowK(items, sLoops); }
		public static List<Face> loopGrow(List<Face> items) { return stepGrowK(items, sFaces); }

		public static List<Grip> loopShrink(List<Grip> items) { return stepShrinkK(items, sGrips); }
		public static List<Edge> loopShrink(List<Edge> items) { return stepShrinkK(items, sLoops); }
		public static List<Face> loopShrink(List<Face> items) { return stepShrinkK(items, sFaces); }

		public static List<Grip> selectRange(List<Grip> items) { return rangeK(items, sGrips); }
		public static List<Edge> selectRange(List<Edge> items) { return rangeK(items, sLoops); }
		public static List<Face> selectRange(List<Face> items) { return rangeK(items, sFaces); }

		public static List<Edge> selectRing(List<Edge> items) { return walkK(items, sRings); }
		public static List<Edge> ringGrow(List<Edge> items) { return stepGrowK(items, sRings); }
		public static List<Edge> ringShrink(List<Edge> items) { return stepShrinkK(items, sRings); }

		public static List<Grip> translateSelection(int direction, List<Grip> items) {
			return translateK(direction, items, sGrips, gripNb);
		}
		public static List<Edge> translateSelection(int direction, List<Edge> items) {
			return translateK(direction, items, sLoops, acrossNb);
		}
		public static List<Face> translateSelection(int direction, List<Face> items) {
			return translateK(direction, items, sFaces, faceNb);
		}

		/// <summary>
		/// The grips, with those of the edges' and the faces' verts.
		/// </summary>
		public static List<Grip> convertSelectionToGrips(List<Grip> grips, List<Edge> edges, List<Face> faces) {
			return tidy(grips.Concat(edges.Concat<Topo>(faces)
				.Where(t => t.isValid)
				.SelectMany(t => t.vertIndices().Select(v => new Grip(t.parent, v)))));
		}

		/// <summary>
		/// The edges, with those whose two verts' grips are given and those of the faces.
		/// </summary>
		public static List<Edge> convertSelectionToEdges(List<Grip> grips, List<Edge> edges, List<Face> faces) {
			HashSet<(BaseSurf, int)> g = keys(grips);
			IEnumerable<Edge> between = grips.Where(t => t.isValid)
				.SelectMany(t => t.mesh.vertEdges(t.index)
					.Where(e => g.Contains((t.parent, t.mesh.otherVert(e, t.index))))
					.Select(e => new Edge(t.parent, e)));
			IEnumerable<Edge> ofFaces = faces.Where(t => t.isValid)
				.SelectMany(t => t.mesh.faceEdges(t.index).Select(e => new Edge(t.parent, e)));
			return tidy(edges.Concat(between).Concat(ofFaces));
		}

		/// <summary>
		/// The faces, with those whose edges are all given and those whose verts' grips are.
		/// </summary>
		public static List<Face> convertSelectionToFaces(List<Grip> grips, List<Edge> edges, List<Face> faces) {
			HashSet<(BaseSurf, int)> g = keys(grips), e = keys(edges);
			IEnumerable<Face> near = grips.Concat<Topo>(edges)
				.Where(t => t.isValid)
				.SelectMany(t => t.faceIndices().Select(f => new Face(t.parent, f)));
			return tidy(faces.Concat(near.Where(f => f.vertIndices().All(v => g.Contains((f.parent, v))) ||
				f.mesh.faceEdges(f.index).All(x => e.Contains((f.parent, x))))));
		}
	}
}
