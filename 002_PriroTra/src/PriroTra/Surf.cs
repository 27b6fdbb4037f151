using System;
using System.Collections.Generic;
using ts4;

namespace PriroTra {
	public abstract partial class BaseSurf : IComparable<BaseSurf> {
		static int sNextId = 0;
		readonly int m_id = System.Threading.Interlocked.Increment(ref sNextId);

		/// <summary>Surfaces are ordered by when they were made.</summary>
		public int CompareTo(BaseSurf other) { return other == null ? 1 : m_id.CompareTo(other.m_id); }

		/// <summary>The T-mesh the native surface leads to, or null when there is none.</summary>
		internal unsafe TMesh tmesh {
			get {
				PriroTraurface* s = getNativeSurface();
				return s == null ? null : TSpline.mesh(s);
			}
		}
	}

	/// <summary>
	/// The T-spline surface. Its geometry is kept plain: the control mesh of grips, smoothed by
	/// Catmull-Clark steps where a mesh or brep is asked for.
	/// </summary>
	public unsafe partial class Surf : BaseSurf {
		PriroTraurface* m_surf = null;
		TopologyManip* m_op = null;

		/// <summary>An invalid surface: it holds no native surface.</summary>
		public Surf() { }

		public Surf(TMesh mesh) {
			m_surf = TSpline.create(mesh);
			m_op = TSpline.createOp(m_surf);
		}

		~Surf() {
			if (m_surf != null)
				TSpline.free(m_surf, m_op);
		}

		public override bool isValid { get { return m_surf != null && tmesh.faceCount > 0; } }

		public override Surf duplicate() { return m_surf == null ? new Surf() : new Surf(tmesh.clone()); }
		public override TopologyManip* getOp() { return m_op; }
		public override PriroTraurface* getNativeSurface() { return m_surf; }
		public override PriroTraurface* getMutableNativeSurface() { return m_surf; }

		/// <summary>Starts at 1 and grows with each change of topology; 0 with no native surface.</summary>
		public int getTopologyVersion() { return m_op == null ? 0 : TSpline.TopologyManip_getVersion(getOp()); }

		public int getGripCount() { return getVertCount(); }

		T[] all<T>(int count, Func<int, bool> has, Func<int, T> make) {
			List<T> r = new List<T>();
			if (m_surf != null)
				for (int i = 0; i < count; i++)
					if (has(i))
						r.Add(make(i));
			return r.ToArray();
		}

		public Grip[] getAllGrips() { TMesh m = tmesh; return all(m == null ? 0 : m.verts.Count, i => m.isVert(i), i => new Grip(this, i)); }
		public Vert[] getAllVerts() { TMesh m = tmesh; return all(m == null ? 0 : m.verts.Count, i => m.isVert(i), i => new Vert(this, i)); }
		public Edge[] getAllEdges() { TMesh m = tmesh; return all(m == null ? 0 : m.edges.Count, i => m.isEdge(i), i => new Edge(this, i)); }
		public Face[] getAllFaces() { TMesh m = tmesh; return all(m == null ? 0 : m.faces.Count, i => m.isFace(i), i => new Face(this, i)); }
		public Link[] getAllLinks() { TMesh m = tmesh; return all(m == null ? 0 : 2 * m.edges.Count, i => m.isEdge(i / 2), i => new Link(this, i)); }

		public void compressIndices() { tmesh.compress(); }

		/// <summary>Applies the 4×4 (column vectors) to every grip's weighted point.</summary>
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

		/// <summary>Bounds the grips, transformed first when an Xform is given.</summary>
		public BBox getBoundingBox(Xform xf) {
			Surf s = this;
			if (xf != null) {
				s = duplicate();
				s.transform(xf);
			}
			double[] lo = { double.MaxValue, double.MaxValue, double.MaxValue }, hi = { double.MinValue, double.MinValue, double.MinValue };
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

		/// <summary>The face whose point is nearest.</summary>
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

		static double[] sub(double[] a, double[] b) { return new double[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] }; }
		static double[] cross(double[] a, double[] b) { return new double[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] }; }
		static double[] unit(double[] a) {
			double l = Math.Sqrt(a[0] * a[0] + a[1] * a[1] + a[2] * a[2]);
			return l == 0 ? new double[3] : new double[] { a[0] / l, a[1] / l, a[2] / l };
		}

		/// <summary>A face's unit normal by Newell's method.</summary>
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
					u = es.Count == 0 ? new double[3] : sub(m.point(m.otherVert(es[0], topo.index)), m.point(topo.index));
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
