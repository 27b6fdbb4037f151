using System;
using System.Collections.Generic;
using ts4;

namespace PriroTra {
	/// <summary>
	/// Extruding faces and thickening a surface, and what the curve operations share.
	/// </summary>
	public static class BaseUtil {
		public enum ThickenEdgeType { CreasedThickenEdgeType, UncreasedThickenEdgeType }

		/// <summary>
		/// Doubles the boundary verts of each region (each connected set of the faces when combined, else
		/// each face) and rings its boundary with side quads; the faces keep their indices on the new verts.
		/// </summary>
		public static void extrudeFaces(Surf surf, List<Face> faces, bool combined) {
			TMesh m = surf.tmesh;
			HashSet<int> all = new HashSet<int>();
			foreach (Face f in faces)
				if (f.parent == surf && f.isValid)
					all.Add(f.index);
			List<HashSet<int>> regions = new List<HashSet<int>>();
			foreach (int f in all) {
				if (regions.Exists(r => r.Contains(f)))
					continue;
				HashSet<int> region = new HashSet<int> { f };
				List<int> todo = new List<int> { f };
				for (int i = 0; combined && i < todo.Count; i++)
					foreach (int e in m.faceEdges(todo[i]))
						foreach (int g in m.edgeFaces(e))
							if (all.Contains(g) && region.Add(g))
								todo.Add(g);
				regions.Add(region);
			}
			foreach (HashSet<int> region in regions)
				extrudeRegion(m, region);
		}

		/// <summary>
		/// Extrudes the faces as one region in place: its boundary verts are doubled, the faces take the
		/// new verts, and a side quad joins each boundary edge to its copy.
		/// </summary>
		internal static void extrudeRegion(TMesh m, HashSet<int> region) {
			List<int[]> border = new List<int[]>();
			HashSet<int> old = new HashSet<int>();
			foreach (int f in region) {
				List<int> loop = m.faces[f].loop;
				for (int i = 0; i < loop.Count; i++) {
					int a = loop[i], b = loop[(i + 1) % loop.Count], e = m.findEdge(a, b);
					old.Add(e);
					if (m.edgeFaces(e).FindAll(region.Contains).Count == 1)
						border.Add(new[] { a, b });
				}
			}
			Dictionary<int, int> twin = new Dictionary<int, int>();
			foreach (int[] ab in border)
				foreach (int v in ab)
					if (!twin.ContainsKey(v)) {
						TVert t = m.verts[v];
						m.verts.Add(new TVert { x = t.x, y = t.y, z = t.z, w = t.w });
						twin[v] = m.verts.Count - 1;
					}
			foreach (int f in region) {
				List<int> loop = m.faces[f].loop;
				for (int i = 0; i < loop.Count; i++)
					if (twin.ContainsKey(loop[i]))
						loop[i] = twin[loop[i]];
			}
			m.changed();
			foreach (int f in region) {
				List<int> loop = m.faces[f].loop;
				for (int i = 0; i < loop.Count; i++)
					m.addEdge(loop[i], loop[(i + 1) % loop.Count]);
			}
			foreach (int[] ab in border)
				m.addFace(new[] { ab[0], ab[1], twin[ab[1]], twin[ab[0]] });
			foreach (int e in old)
				if (m.edgeFaces(e).Count == 0) {
					m.edges[e] = null;
					m.changed();
				}
		}

		/// <summary>
		/// Thickens along each vert's normal (the sum of its faces' normals) by offset.
		/// </summary>
		public static void thickenSurface(Surf surf, double offset, ThickenEdgeType type) {
			thicken(surf, null, offset, type);
		}

		/// <summary>
		/// Thickens by one vector for every grip.
		/// </summary>
		public static void thickenSurface(Surf surf, Point4d vector, ThickenEdgeType type) {
			thicken(surf, new[] { vector.x, vector.y, vector.z }, 0, type);
		}

		/// <summary>
		/// A reversed copy of the faces, its grips moved, joins the surface; each border edge is joined to
		/// its copy by a quad, both creased when asked.
		/// </summary>
		static void thicken(Surf surf, double[] vec, double offset, ThickenEdgeType type) {
			TMesh m = surf.tmesh;
			int nv = m.verts.Count, ne = m.edges.Count, nf = m.faces.Count;
			List<double[]> moves = new List<double[]>();
			for (int v = 0; v < nv; v++) {
				double[] d = vec;
				if (d == null && m.isVert(v)) {
					Point4d n = surf.getUVNFrames(new Topo[] { new Vert(surf, v) })[0].N;
					d = new[] { n.x * offset, n.y * offset, n.z * offset };
				}
				moves.Add(d);
			}
			int[] twin = new int[nv];
			for (int v = 0; v < nv; v++) {
				twin[v] = -1;
				if (m.isVert(v) && m.vertFaces(v).Count > 0) {
					TVert t = m.verts[v];
					double[] d = moves[v];
					m.verts.Add(new TVert { x = t.x + t.w * d[0], y = t.y + t.w * d[1], z = t.z + t.w * d[2],
						w = t.w });
					twin[v] = m.verts.Count - 1;
				}
			}
			List<int[]> border = new List<int[]>();
			for (int f = 0; f < nf; f++)
				if (m.isFace(f)) {
					List<int> loop = m.faces[f].loop;
					for (int i = 0; i < loop.Count; i++)
						if (m.edgeFaces(m.findEdge(loop[i], loop[(i + 1) % loop.Count])).Count == 1)
							border.Add(new[] { loop[i], loop[(i + 1) % loop.Count] });
				}
			m.changed();
			for (int f = 0; f < nf; f++)
				if (m.isFace(f)) {
					List<int> loop = m.faces[f].loop.ConvertAll(v => twin[v]);
					loop.Reverse();
					m.addFace(loop);
				}
			for (int e = 0; e < ne; e++)
				if (m.isEdge(e) && m.edges[e].crease && twin[m.edges[e].v0] >= 0 && twin[m.edges[e].v1] >= 0) {
					int c = m.findEdge(twin[m.edges[e].v0], twin[m.edges[e].v1]);
					if (c >= 0)
						m.edges[c].crease = true;
				}
			foreach (int[] ab in border) {
				m.addFace(new[] { ab[1], ab[0], twin[ab[0]], twin[ab[1]] });
				if (type == ThickenEdgeType.CreasedThickenEdgeType)
					m.edges[m.findEdge(ab[0], ab[1])].crease =
						m.edges[m.findEdge(twin[ab[0]], twin[ab[1]])].crease = true;
			}
		}

		/// <summary>
		/// The curve behind a pointer from Rhino.Runtime.Interop, or null.
		/// </summary>
		internal static Rhino.Geometry.Curve readCurve(IntPtr p) {
			return Rhino.Runtime.Interop.CreateFromNativePointer(p) as Rhino.Geometry.Curve;
		}
	}
}
