using System;
using System.Collections.Generic;
using ts4;

namespace PriroTra {
	public abstract partial class BaseSurf : IComparable<BaseSurf> {
		static int sNextId = 0;
		readonly int mId = System.Threading.Interlocked.Increment(ref sNextId);

		/// <summary>
		/// Surfaces are ordered by when they were made.
		/// </summary>
		public int CompareTo(BaseSurf other) { return other == null ? 1 : mId.CompareTo(other.mId); }

		/// <summary>
		/// The T-mesh the native surface leads to, or null when there is none.
		/// </summary>
		internal unsafe TMesh tmesh {
			get {
				PriroTraSurface* s = getNativeSurface();
				return s == null ? null : TSpline.mesh(s);
			}
		}

		bool mine(Topo t) { return t != null && t.parent == this && t.isValid; }

		/// <summary>
		/// A face goes alone; an edge between two faces merges them into one; a border edge takes its
		/// face along; a vert or its grip takes its edges and faces. What is left loose goes too.
		/// </summary>
		public void deleteTopology(Face[] faces, Edge[] edges, Vert[] verts, Grip[] grips) {
			TMesh m = tmesh;
			if (m == null)
				return;
			List<Topo> all = new List<Topo>();
			foreach (Topo[] ts in new Topo[][] { faces, edges, verts, grips })
				if (ts != null)
					all.AddRange(ts);
			foreach (Topo t in all) {
				if (!mine(t))
					continue;
				List<int> fs = new List<int>(t.faceIndices());
				if (t.type == Topo.TopoType.T_EDGE && fs.Count == 2) {
					TEdge e = m.edges[t.index];
					List<int> a = m.faces[fs[0]].loop, b = m.faces[fs[1]].loop;
					bool bRuns = b[(b.IndexOf(e.v0) + 1) % b.Count] == e.v1;
					int u = a[(a.IndexOf(e.v0) + 1) % a.Count] == e.v1 ? e.v0 : e.v1, v = u == e.v0 ? e.v1 : e.v0;
					if (bRuns == (u == e.v0))
						b.Reverse();
					List<int> loop = rotate(a, v);
					List<int> rb = rotate(b, u);
					loop.AddRange(rb.GetRange(1, rb.Count - 2));
					m.faces[fs[0]].loop = cleanLoop(loop);
					if (loop.Count < 3)
						m.faces[fs[0]] = null;
					m.faces[fs[1]] = null;
					m.edges[t.index] = null;
				} else {
					foreach (int f in fs)
						m.faces[f] = null;
					if (t.type == Topo.TopoType.T_EDGE)
						m.edges[t.index] = null;
				}
				m.changed();
			}
			m.dropLoose();
		}

		internal static List<int> rotate(List<int> loop, int first) {
			int i = loop.IndexOf(first);
			List<int> r = loop.GetRange(i, loop.Count - i);
			r.AddRange(loop.GetRange(0, i));
			return r;
		}

		/// <summary>
		/// Drops repeated neighbours and spurs (a, b, a) from a loop.
		/// </summary>
		static List<int> cleanLoop(List<int> loop) {
			for (bool again = true; again && loop.Count > 0;) {
				again = false;
				for (int i = 0, n = loop.Count; i < n && !again; i++) {
					if (loop[i] == loop[(i + 1) % n]) {
						loop.RemoveAt(i);
						again = true;
					} else if (n > 2 && loop[(i + n - 1) % n] == loop[(i + 1) % n]) {
						loop.RemoveAt(i);
						loop.RemoveAt(i < loop.Count ? i : 0);
						again = true;
					}
				}
			}
			return loop;
		}

		/// <summary>
		/// b's edges and faces pass to a; what collapses goes. False unless a and b are two valid verts of this
		/// surface.
		/// </summary>
		public bool weldVerts(Vert a, Vert b, bool b0, bool b1) {
			if (!mine(a) || !mine(b) || a.index == b.index)
				return false;
			TMesh m = tmesh;
			int va = a.index, vb = b.index;
			for (int f = 0; f < m.faces.Count; f++)
				if (m.faces[f] != null) {
					List<int> loop = cleanLoop(m.faces[f].loop.ConvertAll(v => v == vb ? va : v));
					if (loop.Count < 3)
						m.faces[f] = null;
					else
						m.faces[f].loop = loop;
				}
			Dictionary<long, TEdge> seen = new Dictionary<long, TEdge>();
			for (int e = 0; e < m.edges.Count; e++) {
				TEdge t = m.edges[e];
				if (t == null)
					continue;
				if (t.v0 == vb)
					t.v0 = va;
				if (t.v1 == vb)
					t.v1 = va;
				long k = TMesh.key(t.v0, t.v1);
				if (t.v0 == t.v1 || seen.ContainsKey(k)) {
					if (t.v0 != t.v1)
						seen[k].crease |= t.crease;
					m.edges[e] = null;
				} else
					seen[k] = t;
			}
			m.verts[vb] = null;
			m.dropLoose();
			return true;
		}

		/// <summary>
		/// Welds every pair of border verts closer than tol.
		/// </summary>
		public void weldAllVerts(double tol, bool b0, bool b1) {
			TMesh m = tmesh;
			if (m == null)
				return;
			List<Vert> border = new List<Vert>();
			for (int v = 0; v < m.verts.Count; v++)
				if (m.isVert(v) && new Vert(this, v).isOnBorder)
					border.Add(new Vert(this, v));
			for (int i = 0; i < border.Count; i++)
				for (int j = i + 1; j < border.Count; j++)
					if (border[i].isValid && border[j].isValid) {
						double[] p = m.point(border[i].index), q = m.point(border[j].index);
						double dx = p[0] - q[0], dy = p[1] - q[1], dz = p[2] - q[2];
						if (dx * dx + dy * dy + dz * dz < tol * tol)
							weldVerts(border[i], border[j], b0, b1);
					}
		}
	}

	/// <summary>
	/// The T-spline surface. Its geometry is kept plain: the control mesh of grips, smoothed by
	/// Catmull-Clark steps where a mesh or brep is asked for.
	/// </summary>
	public unsafe partial class Surf : BaseSurf {
		PriroTraSurface* mSurf = null;
		TopologyManip* mOp = null;

		/// <summary>
		/// An invalid surface: it holds no native surface.
		/// </summary>
		public Surf() { }

		public Surf(TMesh mesh) {
			mSurf = TSpline.create(mesh);
			mOp = TSpline.createOp(mSurf);
		}

		~Surf() {
			if (mSurf != null)
				TSpline.free(mSurf, mOp);
		}

		public override bool isValid { get { return mSurf != null && tmesh.faceCount > 0; } }

		public override Surf duplicate() { return mSurf == null ? new Surf() : new Surf(tmesh.clone()); }
		public override TopologyManip* getOp() { return mOp; }
		public override PriroTraSurface* getNativeSurface() { return mSurf; }
		public override PriroTraSurface* getMutableNativeSurface() { return mSurf; }

		/// <summary>
		/// Starts at 1 and grows with each change of topology; 0 with no native surface.
		/// </summary>
		public int getTopologyVersion() { return mOp == null ? 0 : TSpline.TopologyManip_getVersion(getOp()); }

		public int getGripCount() { return getVertCount(); }

		T[] all<T>(int count, Func<int, bool> has, Func<int, T> make) {
			List<T> r = new List<T>();
			if (mSurf != null)
				for (int i = 0; i < count; i++)
					if (has(i))
						r.Add(make(i));
			return r.ToArray();
		}

		public Grip[] getAllGrips() {
			TMesh m = tmesh;
			return all(m == null ? 0 : m.verts.Count, i => m.isVert(i), i => new Grip(this, i));
		}
		public Vert[] getAllVerts() {
			TMesh m = tmesh;
			return all(m == null ? 0 : m.verts.Count, i => m.isVert(i), i => new Vert(this, i));
		}
		public Edge[] getAllEdges() {
			TMesh m = tmesh;
			return all(m == null ? 0 : m.edges.Count, i => m.isEdge(i), i => new Edge(this, i));
		}
		public Face[] getAllFaces() {
			TMesh m = tmesh;
			return all(m == null ? 0 : m.faces.Count, i => m.isFace(i), i => new Face(this, i));
		}
		public Link[] getAllLinks() {
			TMesh m = tmesh;
			return all(m == null ? 0 : 2 * m.edges.Count, i => m.isEdge(i / 2), i => new Link(this, i));
		}

		public void compressIndices() { tmesh.compress(); }

		/// <summary>
		/// Applies the 4×4 (column vectors) to every grip's weighted point.
		/// </summary>
		public void transform(Xform xf) {
			foreach (TVert v in tmesh.verts)
				if (v != null) {
					double[] p = { v.x, v.y, v.z, v.w }, q = new double[4];
					for (int r = 0; r < 4; r++)
						for (int c = 0; c < 4; c++)
							q[r] += xf.mXform[r, c] * p[c];
					v.x = q[0];
					v.y = q[1];
					v.z = q[2];
					v.w = q[3];
				}
		}

		public BBox boundingBox { get { return getBoundingBox(null); } }

		/// <summary>
		/// Bounds the grips, transformed first when an Xform is given.
		/// </summary>
		public BBox getBoundingBox(Xform xf) {
			Surf s = this;
			if (xf != null) {
				s = duplicate();
				s.transform(xf);
			}
			double[] lo = { double.MaxValue, double.MaxValue, double.MaxValue },
				hi = { double.MinValue, double.MinValue, double.MinValue };
			TMesh m = s.tmesh;
			for (int v = 0; m != null && v < m.verts.Count; v++)
				if (m.isVert(v)) {
					double[] p = m.point(v);
					for (int i = 0; i < 3; i++) {
						lo[i] = Math.Min(lo[i], p[i]);
						hi[i] = Math.Max(hi[i], p[i]);
					}
				}
			if (lo[0] > hi[0])
				return new BBox(new Point4d(0, 0, 0, 1), new Point4d(0, 0, 0, 1));
			return new BBox(new Point4d(lo[0], lo[1], lo[2], 1), new Point4d(hi[0], hi[1], hi[2], 1));
		}

		/// <summary>
		/// The face whose point is nearest.
		/// </summary>
		public Face getClosestFace(Point4d pt) {
			Face best = null;
			double bestd = double.MaxValue;
			foreach (Face f in getAllFaces()) {
				Point4d c = f.getFacePoint();
				double dx = c.x - pt.x / pt.w, dy = c.y - pt.y / pt.w, dz = c.z - pt.z / pt.w;
				double d = dx * dx + dy * dy + dz * dz;
				if (d < bestd) {
					bestd = d;
					best = f;
				}
			}
			return best;
		}

		/// <summary>
		/// One Catmull–Clark step on a compressed copy: borders, creased and non-manifold edges by the
		/// crease rule (a vert on two of them moves along them; on more, or with only two edges, it stays).
		/// </summary>
		internal static TMesh catmullClark(TMesh src) {
			TMesh m = src.clone(), r = new TMesh();
			m.compress();
			int nv = m.verts.Count, ne = m.edges.Count;
			double[][] p = new double[nv + ne + m.faces.Count][];
			Func<IEnumerable<double[]>, double[]> avg = ps => {
				double[] a = new double[3];
				int n = 0;
				foreach (double[] q in ps) {
					for (int i = 0; i < 3; i++)
						a[i] += q[i];
					n++;
				}
				return new double[] { a[0] / n, a[1] / n, a[2] / n };
			};
			Func<int, bool> sharp = e => m.edges[e].crease || m.edgeFaces(e).Count != 2;
			Func<int, double[]> mid = e => avg(new[] { m.point(m.edges[e].v0), m.point(m.edges[e].v1) });
			for (int f = 0; f < m.faces.Count; f++)
				p[nv + ne + f] = avg(m.faces[f].loop.ConvertAll(v => m.point(v)));
			for (int e = 0; e < ne; e++)
				p[nv + e] = sharp(e) ? mid(e) : avg(new[] { m.point(m.edges[e].v0), m.point(m.edges[e].v1),
					p[nv + ne + m.edgeFaces(e)[0]], p[nv + ne + m.edgeFaces(e)[1]] });
			for (int v = 0; v < nv; v++) {
				List<int> es = m.vertEdges(v), cs = es.FindAll(e => sharp(e));
				double[] P = m.point(v), q;
				int n = es.Count;
				if (cs.Count > 2 || (cs.Count == 2 && n == 2) || n == 0)
					q = P;
				else if (cs.Count == 2) {
					double[] a = m.point(m.otherVert(cs[0], v)), b = m.point(m.otherVert(cs[1], v));
					q = new double[] { (6 * P[0] + a[0] + b[0]) / 8, (6 * P[1] + a[1] + b[1]) / 8,
						(6 * P[2] + a[2] + b[2]) / 8 };
				} else {
					double[] Q = avg(m.vertFaces(v).ConvertAll(f => p[nv + ne + f])),
						R = avg(es.ConvertAll(e => mid(e)));
					q = new double[3];
					for (int i = 0; i < 3; i++)
						q[i] = (Q[i] + 2 * R[i] + (n - 3) * P[i]) / n;
				}
				p[v] = q;
			}
			foreach (double[] q in p)
				r.addVert(q[0], q[1], q[2]);
			for (int f = 0; f < m.faces.Count; f++) {
				List<int> loop = m.faces[f].loop, fe = m.faceEdges(f);
				for (int i = 0, k = loop.Count; i < k; i++)
					r.addFace(new[] { loop[i], nv + fe[i], nv + ne + f, nv + fe[(i + k - 1) % k] });
			}
			for (int e = 0; e < ne; e++)
				if (m.edges[e].crease) {
					r.edges[r.findEdge(m.edges[e].v0, nv + e)].crease = true;
					r.edges[r.findEdge(m.edges[e].v1, nv + e)].crease = true;
				}
			return r;
		}

		/// <summary>
		/// The control mesh after two Catmull–Clark steps, or null for an invalid surface.
		/// </summary>
		Rhino.Geometry.Mesh smoothMesh() {
			if (!isValid)
				return null;
			TMesh m = catmullClark(catmullClark(tmesh));
			Rhino.Geometry.Mesh r = new Rhino.Geometry.Mesh();
			foreach (TVert v in m.verts)
				r.Vertices.Add(v.x, v.y, v.z);
			foreach (TFace f in m.faces)
				r.Faces.AddFace(f.loop[0], f.loop[1], f.loop[2], f.loop[3]);
			return r;
		}

		public IntPtr toMesh() { return Rhino.Runtime.Interop.NativeGeometryConstPointer(smoothMesh()); }

		/// <summary>
		/// A brep of the smooth mesh's faces, or null for an invalid surface.
		/// </summary>
		Rhino.Geometry.Brep smoothBrep() {
			Rhino.Geometry.Mesh mesh = smoothMesh();
			return mesh == null ? null : Rhino.Geometry.Brep.CreateFromMesh(mesh, false);
		}

		public IntPtr toBrep() {
			Rhino.Geometry.Brep brep = smoothBrep();
			return brep == null ? IntPtr.Zero : Rhino.Runtime.Interop.NativeGeometryConstPointer(brep);
		}

		/// <summary>
		/// A surface on the grid of grips when the surface is one open rectangular grid of quads, else
		/// IntPtr.Zero. Grid places spread from a corner's face across each edge: in a loop p, q, r, s
		/// running counterclockwise, r and s lie one step left of q and p.
		/// </summary>
		public IntPtr toSingleSurface() {
			TMesh m = tmesh;
			if (!isValid)
				return IntPtr.Zero;
			int corner = -1;
			for (int v = 0; v < m.verts.Count && corner < 0; v++)
				if (m.isVert(v) && m.vertEdges(v).Count == 2 && m.vertFaces(v).Count == 1)
					corner = v;
			if (corner < 0)
				return IntPtr.Zero;
			var at = new Dictionary<int, (int i, int j)>();
			var back = new Dictionary<(int i, int j), int>();
			Func<int, (int i, int j), bool> put = (v, k) => {
				(int i, int j) old;
				if (at.TryGetValue(v, out old) || back.ContainsKey(k))
					return at.TryGetValue(v, out old) && old == k;
				at[v] = k;
				back[k] = v;
				return true;
			};
			int f0 = m.vertFaces(corner)[0];
			List<int> l0 = rotate(m.faces[f0].loop, corner);
			put(l0[0], (0, 0));
			put(l0[1], (1, 0));
			List<int> queue = new List<int> { f0 };
			HashSet<int> done = new HashSet<int> { f0 };
			for (int q = 0; q < queue.Count; q++) {
				List<int> loop = m.faces[queue[q]].loop;
				if (loop.Count != 4)
					return IntPtr.Zero;
				int s = 0;
				while (s < 4 && !(at.ContainsKey(loop[s]) && at.ContainsKey(loop[(s + 1) % 4])))
					s++;
				if (s == 4)
					return IntPtr.Zero;
				var p = at[loop[s]];
				var r = at[loop[(s + 1) % 4]];
				int di = r.i - p.i, dj = r.j - p.j;
				if (Math.Abs(di) + Math.Abs(dj) != 1 || !put(loop[(s + 2) % 4], (r.i - dj, r.j + di)) ||
					!put(loop[(s + 3) % 4], (p.i - dj, p.j + di)))
					return IntPtr.Zero;
				foreach (int e in m.faceEdges(queue[q]))
					foreach (int f in m.edgeFaces(e))
						if (done.Add(f))
							queue.Add(f);
			}
			int nu = 0, nv = 0;
			foreach (var k in back.Keys) {
				if (k.i < 0 || k.j < 0)
					return IntPtr.Zero;
				nu = Math.Max(nu, k.i);
				nv = Math.Max(nv, k.j);
			}
			if (queue.Count != m.faceCount || back.Count != m.vertCount || back.Count != (nu + 1) * (nv + 1))
				return IntPtr.Zero;
			Rhino.Geometry.Point3d[] pts = new Rhino.Geometry.Point3d[back.Count];
			foreach (var kv in back) {
				double[] p = m.point(kv.Value);
				pts[kv.Key.i * (nv + 1) + kv.Key.j] = new Rhino.Geometry.Point3d(p[0], p[1], p[2]);
			}
			return Rhino.Runtime.Interop.NativeGeometryConstPointer(
				Rhino.Geometry.NurbsSurface.Create(nu + 1, nv + 1, pts));
		}

		/// <summary>
		/// The brep added to the active document: its id, or Guid.Empty with no document.
		/// </summary>
		public Guid addToActiveDocument() {
			Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
			Rhino.Geometry.Brep brep = doc == null ? null : smoothBrep();
			return brep == null ? Guid.Empty : doc.Objects.Add(brep);
		}

		static double[] sub(double[] a, double[] b) { return new double[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] }; }
		static double[] cross(double[] a, double[] b) {
			return new double[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
		}
		static double[] unit(double[] a) {
			double l = Math.Sqrt(a[0] * a[0] + a[1] * a[1] + a[2] * a[2]);
			return l == 0 ? new double[3] : new double[] { a[0] / l, a[1] / l, a[2] / l };
		}

		/// <summary>
		/// A face's unit normal by Newell's method.
		/// </summary>
		internal double[] faceNormal(int f) {
			TMesh m = tmesh;
			List<int> loop = m.faces[f].loop;
			double[] n = new double[3];
			for (int i = 0; i < loop.Count; i++) {
				double[] a = m.point(loop[i]), b = m.point(loop[(i + 1) % loop.Count]);
				n[0] += (a[1] - b[1]) * (a[2] + b[2]);
				n[1] += (a[2] - b[2]) * (a[0] + b[0]);
				n[2] += (a[0] - b[0]) * (a[1] + b[1]);
			}
			return unit(n);
		}

		/// <summary>
		/// One frame per topo: P its point, N its unit normal (the sum of its faces' normals), U its
		/// direction made square to N (a face: first vert to second; an edge: start to end; a vert or
		/// grip: along its first edge), V = N × U.
		/// </summary>
		public UVNFrame[] getUVNFrames(Topo[] topos) {
			TMesh m = tmesh;
			UVNFrame[] frames = new UVNFrame[topos.Length];
			for (int t = 0; t < topos.Length; t++) {
				Topo topo = topos[t];
				double[] n = new double[3];
				foreach (int f in topo.faceIndices()) {
					double[] fn = faceNormal(f);
					for (int i = 0; i < 3; i++)
						n[i] += fn[i];
				}
				n = unit(n);
				double[] u;
				if (topo.type == Topo.TopoType.T_FACE)
					u = sub(m.point(m.faces[topo.index].loop[1]), m.point(m.faces[topo.index].loop[0]));
				else if (topo.type == Topo.TopoType.T_EDGE)
					u = sub(m.point(m.edges[topo.index].v1), m.point(m.edges[topo.index].v0));
				else {
					List<int> es = m.vertEdges(topo.index);
					u = es.Count == 0 ? new double[3]
						: sub(m.point(m.otherVert(es[0], topo.index)), m.point(topo.index));
				}
				double d = u[0] * n[0] + u[1] * n[1] + u[2] * n[2];
				u = unit(new double[] { u[0] - d * n[0], u[1] - d * n[1], u[2] - d * n[2] });
				double[] v = cross(n, u);
				frames[t] = new UVNFrame {
					P = topo.centre(),
					U = new Point4d(u[0], u[1], u[2], 0),
					V = new Point4d(v[0], v[1], v[2], 0),
					N = new Point4d(n[0], n[1], n[2], 0)
				};
			}
			return frames;
		}
	}
}
