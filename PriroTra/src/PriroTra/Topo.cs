using System;
using System.Collections.Generic;
using ts4;

namespace PriroTra {
	/// <summary>
	/// A handle to one grip, vert, edge or face of a surface, by index. It is invalid while its
	/// index is not (or no longer) in its surface.
	/// </summary>
	public class Topo {
		public enum TopoType { T_GRIP, T_VERT, T_EDGE, T_FACE }

		public BaseSurf parent;
		public int index;
		public TopoType type;

		public Topo(BaseSurf parent, int index, TopoType type) {
			this.parent = parent;
			this.index = index;
			this.type = type;
		}

		internal TMesh mesh { get { return parent == null ? null : parent.tmesh; } }

		public bool isValid {
			get {
				TMesh m = mesh;
				if (m == null)
					return false;
				switch (type) {
					case TopoType.T_EDGE: return m.isEdge(index);
					case TopoType.T_FACE: return m.isFace(index);
					default: return m.isVert(index);
				}
			}
		}

		/// <summary>
		/// The verts of this topo: a grip's or vert's own, an edge's two, a face's loop.
		/// </summary>
		internal List<int> vertIndices() {
			TMesh m = mesh;
			switch (type) {
				case TopoType.T_EDGE: return new List<int> { m.edges[index].v0, m.edges[index].v1 };
				case TopoType.T_FACE: return new List<int>(m.faces[index].loop);
				default: return new List<int> { index };
			}
		}

		/// <summary>
		/// The faces on this topo (a face: itself).
		/// </summary>
		internal List<int> faceIndices() {
			TMesh m = mesh;
			switch (type) {
				case TopoType.T_EDGE: return m.edgeFaces(index);
				case TopoType.T_FACE: return new List<int> { index };
				default: return m.vertFaces(index);
			}
		}

		public Grip[] getAllGrips() {
			if (!isValid)
				return new Grip[0];
			return vertIndices().ConvertAll(v => new Grip(parent, v)).ToArray();
		}

		/// <summary>
		/// The average of this topo's verts, with w = 1.
		/// </summary>
		internal Point4d centre() {
			List<int> vs = vertIndices();
			double[] c = new double[3];
			foreach (int v in vs) {
				double[] p = mesh.point(v);
				for (int i = 0; i < 3; i++)
					c[i] += p[i] / vs.Count;
			}
			return new Point4d(c[0], c[1], c[2], 1.0);
		}
	}

	public class Grip : Topo {
		public Grip(BaseSurf parent, int index) : base(parent, index, TopoType.T_GRIP) { }

		/// <summary>
		/// The weighted control point (x·w, y·w, z·w, w).
		/// </summary>
		public Point4d getPoint() {
			TVert v = mesh.verts[index];
			return new Point4d(v.x, v.y, v.z, v.w);
		}

		public void setPoint(Point4d p) {
			TVert v = mesh.verts[index];
			v.x = p.x;
			v.y = p.y;
			v.z = p.z;
			v.w = p.w;
		}
	}

	public class Vert : Topo {
		public Vert(BaseSurf parent, int index) : base(parent, index, TopoType.T_VERT) { }

		public Point4d getVertPoint() { return new Grip(parent, index).getPoint(); }

		public Edge[] getAllEdges() { return mesh.vertEdges(index).ConvertAll(e => new Edge(parent, e)).ToArray(); }

		public int valence { get { return mesh.vertEdges(index).Count; } }

		public int functionalValence { get { return valence + (isTPoint ? 1 : 0); } }

		internal bool isOnBorder {
			get {
				foreach (int e in mesh.vertEdges(index))
					if (mesh.edgeFaces(e).Count == 1)
						return true;
				return false;
			}
		}

		/// <summary>
		/// Not a corner of one of its faces.
		/// </summary>
		public bool isTPoint {
			get {
				foreach (int f in mesh.vertFaces(index))
					if (!new Face(parent, f).isCorner(index))
						return true;
				return false;
			}
		}

		public bool isStar {
			get {
				if (isOnBorder)
					return valence > 3;
				return valence != 4 && !isTPoint;
			}
		}

		/// <summary>
		/// Its edges are manifold and its faces form one fan about it.
		/// </summary>
		public bool isManifold {
			get {
				foreach (int e in mesh.vertEdges(index))
					if (mesh.edgeFaces(e).Count > 2)
						return false;
				List<int> faces = mesh.vertFaces(index);
				if (faces.Count == 0)
					return true;
				List<int> fan = new List<int> { faces[0] };
				for (int i = 0; i < fan.Count; i++)
					foreach (int e in mesh.vertEdges(index))
						if (mesh.edgeFaces(e).Contains(fan[i]))
							foreach (int f in mesh.edgeFaces(e))
								if (!fan.Contains(f))
									fan.Add(f);
				return fan.Count == faces.Count;
			}
		}
	}

	public class Edge : Topo {
		public Edge(BaseSurf parent, int index) : base(parent, index, TopoType.T_EDGE) { }

		public bool isManifold { get { return mesh.edgeFaces(index).Count <= 2; } }
		public bool isOnBorder { get { return mesh.edgeFaces(index).Count == 1; } }

		/// <summary>
		/// true: the start vert; false: the end vert.
		/// </summary>
		public Vert getVert(bool start) {
			return new Vert(parent, start ? mesh.edges[index].v0 : mesh.edges[index].v1);
		}

		public Point4d getEdgePoint() { return centre(); }
	}

	public class Face : Topo {
		public Face(BaseSurf parent, int index) : base(parent, index, TopoType.T_FACE) { }

		public Edge[] getAllEdges() { return mesh.faceEdges(index).ConvertAll(e => new Edge(parent, e)).ToArray(); }

		public Point4d getFacePoint() { return centre(); }

		/// <summary>
		/// The loop turns at v: its two edges there are not collinear.
		/// </summary>
		internal bool isCorner(int v) {
			List<int> loop = mesh.faces[index].loop;
			int i = loop.IndexOf(v), n = loop.Count;
			double[] a = mesh.point(loop[(i + n - 1) % n]), p = mesh.point(v), b = mesh.point(loop[(i + 1) % n]);
			double[] u = { p[0] - a[0], p[1] - a[1], p[2] - a[2] }, w = { b[0] - p[0], b[1] - p[1], b[2] - p[2] };
			double cx = u[1] * w[2] - u[2] * w[1], cy = u[2] * w[0] - u[0] * w[2], cz = u[0] * w[1] - u[1] * w[0];
			double dot = u[0] * w[0] + u[1] * w[1] + u[2] * w[2];
			double lu = Math.Sqrt(u[0] * u[0] + u[1] * u[1] + u[2] * u[2]),
				lw = Math.Sqrt(w[0] * w[0] + w[1] * w[1] + w[2] * w[2]);
			return Math.Sqrt(cx * cx + cy * cy + cz * cz) > 1e-9 * lu * lw || dot < 0;
		}

		public int getSideCount() {
			int n = 0;
			foreach (int v in mesh.faces[index].loop)
				if (isCorner(v))
					n++;
			return n;
		}
	}

	/// <summary>
	/// One end of an edge: link 2e starts edge e, link 2e + 1 ends it.
	/// </summary>
	public class Link {
		public int index;
		public Edge edge;
		public Vert vert;

		public Link(BaseSurf parent, int index) {
			this.index = index;
			edge = new Edge(parent, index / 2);
			vert = edge.getVert(index % 2 == 0);
		}
	}

	public class Plane {
		public Point4d origin;
		public Point4d xaxis;
		public Point4d yaxis;

		public Plane(Point4d origin, Point4d xaxis, Point4d yaxis) {
			this.origin = origin;
			this.xaxis = xaxis;
			this.yaxis = yaxis;
		}
	}

	/// <summary>
	/// The grips, edges and faces of one surface in a selection.
	/// </summary>
	public class BaseSurfSelection {
		public BaseSurf surf;
		public List<Grip> grips = new List<Grip>();
		public List<Edge> edges = new List<Edge>();
		public List<Face> faces = new List<Face>();

		public BaseSurfSelection(BaseSurf surf) {
			this.surf = surf;
		}
	}
}
