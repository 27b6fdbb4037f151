// Stand-in for the native T-spline kernel (ts4): the managed T-mesh that a PriroTraSurface leads to.
// Real topology (verts with one grip each, faces as oriented loops of verts, edges between two
// verts, two links per edge); the geometry drawn from it is kept simple (see Surf).
using System.Collections.Generic;
using PriroTra;

namespace ts4 {
	public class TVert {
		/// <summary>
		/// The vert's grip: its weighted control point (x·w, y·w, z·w, w).
		/// </summary>
		public double x, y, z, w = 1.0;
	}

	public class TEdge {
		public int v0, v1;
		public bool crease;
	}

	public class TFace {
		public List<int> loop = new List<int>();
	}

	/// <summary>
	/// Index spaces keep gaps where something was deleted (a null slot) until compress().
	/// Adjacency is worked out again from the faces after each change.
	/// </summary>
	public class TMesh {
		public List<TVert> verts = new List<TVert>();
		public List<TEdge> edges = new List<TEdge>();
		public List<TFace> faces = new List<TFace>();
		public int version = 1;

		Dictionary<long, int> mEdgeMap;
		List<int>[] mVertEdges, mVertFaces, mEdgeFaces;

		/// <summary>
		/// One number per pair of verts, spread well for hashing.
		/// </summary>
		internal static long key(int a, int b) {
			long lo = System.Math.Min(a, b), hi = System.Math.Max(a, b);
			return hi * (hi + 1) / 2 + lo;
		}

		/// <summary>
		/// Marks a change of topology.
		/// </summary>
		public void changed() {
			version++;
			mEdgeMap = null;
			mVertEdges = null;
		}

		void build() {
			if (mVertEdges != null && mEdgeMap != null)
				return;
			mEdgeMap = new Dictionary<long, int>();
			for (int e = 0; e < edges.Count; e++)
				if (edges[e] != null)
					mEdgeMap[key(edges[e].v0, edges[e].v1)] = e;
			mVertEdges = new List<int>[verts.Count];
			mVertFaces = new List<int>[verts.Count];
			mEdgeFaces = new List<int>[edges.Count];
			for (int v = 0; v < verts.Count; v++) {
				mVertEdges[v] = new List<int>();
				mVertFaces[v] = new List<int>();
			}
			for (int e = 0; e < edges.Count; e++) {
				mEdgeFaces[e] = new List<int>();
				if (edges[e] == null)
					continue;
				mVertEdges[edges[e].v0].Add(e);
				mVertEdges[edges[e].v1].Add(e);
			}
			for (int f = 0; f < faces.Count; f++) {
				if (faces[f] == null)
					continue;
				foreach (int v in faces[f].loop)
					if (!mVertFaces[v].Contains(f))
						mVertFaces[v].Add(f);
				foreach (int e in faceEdges(f))
					if (e >= 0 && !mEdgeFaces[e].Contains(f))
						mEdgeFaces[e].Add(f);
			}
		}

		public bool isVert(int i) { return i >= 0 && i < verts.Count && verts[i] != null; }
		public bool isEdge(int i) { return i >= 0 && i < edges.Count && edges[i] != null; }
		public bool isFace(int i) { return i >= 0 && i < faces.Count && faces[i] != null; }

		public int vertCount { get { return count(verts); } }
		public int edgeCount { get { return count(edges); } }
		public int faceCount { get { return count(faces); } }
		static int count<T>(List<T> l) where T : class {
			int n = 0;
			foreach (T t in l)
				if (t != null)
					n++;
			return n;
		}

		public int addVert(double x, double y, double z) {
			verts.Add(new TVert { x = x, y = y, z = z });
			version++;
			mVertEdges = null;
			return verts.Count - 1;
		}

		/// <summary>
		/// The edge between a and b, or -1.
		/// </summary>
		public int findEdge(int a, int b) {
			if (mEdgeMap == null)
				build();
			int e;
			return mEdgeMap.TryGetValue(key(a, b), out e) ? e : -1;
		}

		/// <summary>
		/// The edge between a and b, made when there is none.
		/// </summary>
		public int addEdge(int a, int b) {
			int e = findEdge(a, b);
			if (e >= 0)
				return e;
			edges.Add(new TEdge { v0 = a, v1 = b });
			version++;
			mVertEdges = null;
			mEdgeMap[key(a, b)] = edges.Count - 1;
			return edges.Count - 1;
		}

		/// <summary>
		/// A face on the loop of verts given, with an edge between each two in turn.
		/// </summary>
		public int addFace(IList<int> loop) {
			for (int i = 0; i < loop.Count; i++)
				addEdge(loop[i], loop[(i + 1) % loop.Count]);
			faces.Add(new TFace { loop = new List<int>(loop) });
			version++;
			mVertEdges = null;
			return faces.Count - 1;
		}

		/// <summary>
		/// The edges of a face in loop order: edge i runs from loop[i] to loop[i+1].
		/// </summary>
		public List<int> faceEdges(int f) {
			List<int> r = new List<int>();
			List<int> loop = faces[f].loop;
			for (int i = 0; i < loop.Count; i++)
				r.Add(findEdge(loop[i], loop[(i + 1) % loop.Count]));
			return r;
		}

		public List<int> edgeFaces(int e) {
			build();
			return mEdgeFaces[e];
		}
		public List<int> vertEdges(int v) {
			build();
			return mVertEdges[v];
		}
		public List<int> vertFaces(int v) {
			build();
			return mVertFaces[v];
		}

		public int otherVert(int e, int v) { return edges[e].v0 == v ? edges[e].v1 : edges[e].v0; }

		public double[] point(int v) {
			TVert t = verts[v];
			return new double[] { t.x / t.w, t.y / t.w, t.z / t.w };
		}

		/// <summary>
		/// Edges left with no face and verts left with no edge go.
		/// </summary>
		public void dropLoose() {
			changed();
			for (int e = 0; e < edges.Count; e++)
				if (edges[e] != null && edgeFaces(e).Count == 0)
					edges[e] = null;
			changed();
			for (int v = 0; v < verts.Count; v++)
				if (verts[v] != null && vertEdges(v).Count == 0)
					verts[v] = null;
			changed();
		}

		/// <summary>
		/// Closes the gaps in each index space, keeping the order.
		/// </summary>
		public void compress() {
			int[] vmap = new int[verts.Count];
			List<TVert> nv = new List<TVert>();
			for (int v = 0; v < verts.Count; v++) {
				vmap[v] = verts[v] == null ? -1 : nv.Count;
				if (verts[v] != null)
					nv.Add(verts[v]);
			}
			verts = nv;
			edges.RemoveAll(x => x == null);
			faces.RemoveAll(x => x == null);
			foreach (TEdge e in edges) {
				e.v0 = vmap[e.v0];
				e.v1 = vmap[e.v1];
			}
			foreach (TFace f in faces)
				for (int i = 0; i < f.loop.Count; i++)
					f.loop[i] = vmap[f.loop[i]];
			changed();
		}

		/// <summary>
		/// An independent copy with the same indices.
		/// </summary>
		public TMesh clone() {
			TMesh m = new TMesh();
			foreach (TVert v in verts)
				m.verts.Add(v == null ? null : new TVert { x = v.x, y = v.y, z = v.z, w = v.w });
			foreach (TEdge e in edges)
				m.edges.Add(e == null ? null : new TEdge { v0 = e.v0, v1 = e.v1, crease = e.crease });
			foreach (TFace f in faces)
				m.faces.Add(f == null ? null : new TFace { loop = new List<int>(f.loop) });
			m.version = version;
			return m;
		}
	}
}
