/*
 * Tests for Surf: the primitive builders, invalid input, the border, manifold, star and T-point
 * flags, deleting and welding, UVN frames, duplicate and transform, and conversion to meshes,
 * breps, a single NURBS surface and the active document. Most cases build a surface, act on items
 * found by position through at, and check counts, bounding boxes or points to within 1e-9. Native
 * results come back as pointers, which are read through Rhino's interop.
 */
using System;
using System.Linq;
using PriroTra;
using ts4;
using Xunit;

public class SurfTests {
	// z of this plane (x × y) is world x: a point (x, y, z) in it lies at (1 + z, 2 + x, 3 + y).
	static readonly Plane tilt = new Plane(new Point4d(1, 2, 3, 1), new Point4d(0, 1, 0, 0), new Point4d(0, 0, 1, 0));
	static readonly Plane xy = new Plane(new Point4d(0, 0, 0, 1), new Point4d(1, 0, 0, 0), new Point4d(0, 1, 0, 0));
	static readonly Point4d o = new Point4d(0, 0, 0, 1);

	/// <summary>
	/// Every builder works in tilt, so the results centre near world x = 1. Any key not listed
	/// builds the quadball.
	/// </summary>
	static Surf build(string k) {
		switch (k) {
			case "plane": return Util.buildPlane(tilt, -1, 3, 0, 2, 2, 3, false, false);
			case "box": return Util.buildBox(tilt, o, new Point4d(1, 2, 3, 1), 2, 2, 2, false, false, false);
			case "cylinder": return Util.buildCylinder(tilt, new Point4d(0, 0, 1, 1), 2, 3, 8, 4,
				false, false, false, false, 1, false);
			case "cone": return Util.buildCone(tilt, o, 2, 3, 8, 4, false, false, false, 1, false);
			case "sphere": return Util.buildSphere(tilt, o, 2, 8, 4, false, false, false, false, 1, false);
			case "torus": return Util.buildTorus(tilt, o, 1, 3, 4, 8, false, false, false, false, 1, false);
			default: return Util.buildQuadball(tilt, o, 2, 4, false, false, false, false, 1, false);
		}
	}

	/// <summary>
	/// An n × n grid of unit quads spanning 0 to n on world xy; grid(2) has 9 verts, 12 edges and 4
	/// faces.
	/// </summary>
	static Surf grid(int n) { return Util.buildPlane(xy, 0, n, 0, n, n, n, false, false); }
	// verts at the corners of the unit cube: vert i at (i & 1, (i >> 1) & 1, i >> 2)
	static TMesh mesh(int nv, params int[][] faces) {
		TMesh m = new TMesh();
		for (int i = 0; i < nv; i++)
			m.addVert(i & 1, (i >> 1) & 1, i >> 2);
		foreach (int[] f in faces)
			m.addFace(f);
		return m;
	}
	static Surf make(int nv, params int[][] faces) { return new Surf(mesh(nv, faces)); }
	static Point4d pt(Topo t) {
		// Edges and faces have their own points; any other item is read as the grip with the same
		// index.
		return t is Edge e ? e.getEdgePoint() : t is Face f ? f.getFacePoint() : new Grip(t.parent, t.index).getPoint();
	}
	static T at<T>(T[] ts, double x, double y) where T : Topo {
		// Matches on x and y only and ignores z. Single throws unless exactly one item matches.
		return ts.Single(t => Math.Abs(pt(t).x - x) + Math.Abs(pt(t).y - y) < 1e-9);
	}
	static void near(double[] want, Point4d p) { Assert.Equal(want, new[] { p.x, p.y, p.z }, new Tol()); }
	/// <summary>
	/// Tolerant equality for Assert.Equal on arrays of doubles.
	/// </summary>
	class Tol : System.Collections.Generic.IEqualityComparer<double> {
		public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-9; }
		/// <summary>
		/// Every value hashes to 0, so the comparison always falls through to the tolerant Equals.
		/// </summary>
		public int GetHashCode(double a) { return 0; }
	}

	[Theory]
	[InlineData("plane", 12, 17, 6, 1, 1, 3, 1, 5, 5)]
	[InlineData("box", 26, 48, 24, 1, 2, 3, 4, 3, 5)]
	[InlineData("cylinder", 40, 72, 32, 2, 0, 1, 5, 4, 5)]
	[InlineData("cone", 33, 64, 32, 1, 0, 1, 4, 4, 5)]
	[InlineData("sphere", 26, 56, 32, -1, 0, 1, 3, 4, 5)]
	[InlineData("torus", 32, 64, 32, 0, -2, -1, 2, 6, 7)]
	[InlineData("quadball", 98, 192, 96, -1, 0, 1, 3, 4, 5)]
	public void builders(string k, int v, int e, int f, double x0, double y0, double z0,
		double x1, double y1, double z1) {
		Surf s = build(k);
		Assert.True(s.isValid);
		// Each builder gives one grip per vert, a link count of twice the edge count, and a first
		// grip with w = 1.
		Assert.Equal((v, e, f, v, 2 * e, 1), (s.getVertCount(), s.getEdgeCount(), s.getFaceCount(), s.getGripCount(),
			s.getLinkCount(), s.getAllGrips()[0].getPoint().w));
		near(new[] { x0, y0, z0 }, s.boundingBox.min);
		near(new[] { x1, y1, z1 }, s.boundingBox.max);
		// faces face outwards: the normal leads away from the middle (for the torus, of its tube)
		foreach (UVNFrame fr in s.getUVNFrames(k == "plane" ? new Topo[0] : s.getAllFaces())) {
			double mx = (x0 + x1) / 2, my = (y0 + y1) / 2, mz = (z0 + z1) / 2;
			if (k == "torus") {
				// For the torus, the middle is the point on the circle of radius 3 around (1, 2,
				// 3) in the world yz plane, at the same angle as the face point.
				double r = Math.Sqrt((fr.P.y - 2) * (fr.P.y - 2) + (fr.P.z - 3) * (fr.P.z - 3));
				my = 2 + (fr.P.y - 2) * 3 / r; mz = 3 + (fr.P.z - 3) * 3 / r;
			}
			Assert.True((fr.P.x - mx) * fr.N.x + (fr.P.y - my) * fr.N.y + (fr.P.z - mz) * fr.N.z > 0);
		}
	}

	[Fact]
	public void invalidInputs() {
		// Zero spans in one direction give an invalid surface with no items, and every conversion
		// returns IntPtr.Zero.
		Surf s = Util.buildPlane(xy, 0, 1, 0, 1, 0, 1, false, false);
		Assert.False(s.isValid);
		Assert.Equal((0, 0, 0, 0),
			(s.getVertCount(), s.getFaceCount(), s.getAllFaces().Length, s.getAllVerts().Length));
		Assert.Equal((IntPtr.Zero, IntPtr.Zero, IntPtr.Zero), (s.toMesh(), s.toBrep(), s.toSingleSurface()));
		Assert.Equal(0, new Surf().getTopologyVersion());
		Surf none = new Surf();
		// Welding on an empty Surf fails.
		Assert.False(none.weldVerts(new Vert(none, 0), new Vert(none, 1)));
	}

	[Fact]
	public void borderManifoldStarSides() {
		Surf g = grid(2);
		Assert.Equal(8, g.getAllEdges().Count(e => e.isOnBorder));
		Assert.True(g.getAllVerts().All(v => v.isManifold && !v.isStar && !v.isTPoint) &&
			g.getAllFaces().All(f => f.getSideCount() == 4));
		// Three triangles share the edge 0–1, so that first edge and v0 are not manifold, while
		// v2, which lies on one triangle, is.
		Surf fin = make(5, new[] { 0, 1, 2 }, new[] { 1, 0, 3 }, new[] { 0, 1, 4 });
		Assert.Equal(new[] { false, true, true, true, true, true, true }, fin.getAllEdges().Select(e => e.isManifold));
		Assert.False(fin.getAllVerts()[0].isManifold);
		Assert.True(fin.getAllVerts()[2].isManifold);
		// Two triangles meet only at v0. Every edge is manifold and on the border, but v0 is not
		// manifold.
		Surf bow = make(5, new[] { 0, 1, 2 }, new[] { 0, 3, 4 });
		Assert.True(bow.getAllEdges().All(e => e.isManifold && e.isOnBorder));
		Assert.False(bow.getAllVerts()[0].isManifold);
		Surf qb = build("quadball"), cone = build("cone"), box = build("box");
		// The quadball has eight stars of valence 3, the cone has 8 triangles and one star of
		// valence 8, and the box has 8 stars.
		Assert.Equal(Enumerable.Repeat(3, 8), qb.getAllVerts().Where(v => v.isStar).Select(v => v.valence));
		Assert.Equal(8, cone.getAllFaces().Count(f => f.getSideCount() == 3));
		Assert.Equal(new[] { 8 }, cone.getAllVerts().Where(v => v.isStar).Select(v => v.valence));
		Assert.Equal(8, box.getAllVerts().Count(v => v.isStar));
		// a cylinder's border verts have valence 3 and are no stars
		Assert.DoesNotContain(build("cylinder").getAllVerts(), v => v.isStar);
	}

	[Fact]
	public void deleteEdgeMakesTPoints() {
		Surf g = grid(2);
		int ver = g.getTopologyVersion();
		// Deleting the interior edge at x = 1 in the bottom row merges two quads. That leaves 11
		// edges and 3 faces and loses no vert.
		g.deleteEdge(at(g.getAllEdges(), 1, 0.5));
		Assert.Equal((9, 11, 3), (g.getVertCount(), g.getEdgeCount(), g.getFaceCount()));
		Assert.True(g.getTopologyVersion() > ver);
		// The merged face has 6 grips but counts 4 sides over 6 edges, and v(1, 0) and v(1, 1)
		// become T-points.
		Face big = g.getAllFaces().Single(f => f.getAllGrips().Length == 6);
		Assert.Equal((4, 6), (big.getSideCount(), big.getAllEdges().Length));
		Vert b = at(g.getAllVerts(), 1, 0), c = at(g.getAllVerts(), 1, 1);
		Assert.True(b.isTPoint && c.isTPoint && !c.isStar);
		// Each T-point's functional valence is one more than its valence: 2 and 3 for the border
		// vert, 3 and 4 for the middle one.
		Assert.Equal((2, 3, 3, 4), (b.valence, b.functionalValence, c.valence, c.functionalValence));
		// a border edge takes its face along
		g.deleteEdge(at(g.getAllEdges(), 0.5, 2));
		// Deleting the top edge of the top-left quad removes that quad too, along with one vert
		// and one more edge: 8 verts, 9 edges, 2 faces.
		Assert.Equal((8, 9, 2), (g.getVertCount(), g.getEdgeCount(), g.getFaceCount()));
	}

	[Fact]
	public void deleteVertGripFaceAndCompress() {
		Surf g = grid(3);
		Vert gone = at(g.getAllVerts(), 1, 1), corner = at(g.getAllVerts(), 0, 0);
		// Deleting v(1, 1) removes all four faces on it, along with every vert and edge only those
		// faces used, the corner included: verts go from 16 to 12, edges from 24 to 16, faces from
		// 9 to 5.
		g.deleteVert(gone);
		Assert.Equal((12, 16, 5), (g.getVertCount(), g.getEdgeCount(), g.getFaceCount()));
		// Handles to removed verts become invalid.
		Assert.False(gone.isValid || corner.isValid);
		g.deleteGrip(new Grip(g, at(g.getAllVerts(), 3, 3).index));
		g.deleteFace(at(g.getAllFaces(), 2.5, 0.5));
		Assert.Equal((9, 11, 3), (g.getVertCount(), g.getEdgeCount(), g.getFaceCount()));
		Vert[] vs = g.getAllVerts();
		// The deletions leave gaps, so the 9 live verts are not numbered 0 to 8.
		Assert.NotEqual(Enumerable.Range(0, 9), vs.Select(v => v.index));
		double[] ys = vs.Select(v => v.getVertPoint().y * 10 + v.getVertPoint().x).ToArray();
		// Renumbering packs verts and edges from 0 and keeps their order and positions, as ys
		// shows. Every face still has 4 valid grips.
		g.compressIndices();
		Assert.Equal(Enumerable.Range(0, 9), g.getAllVerts().Select(v => v.index));
		Assert.Equal(Enumerable.Range(0, 11), g.getAllEdges().Select(e => e.index));
		Assert.Equal(ys, g.getAllVerts().Select(v => v.getVertPoint().y * 10 + v.getVertPoint().x));
		Assert.Equal(new[] { 4, 4, 4 }, g.getAllFaces().Select(f => f.getAllGrips().Count(gr => gr.isValid)));
	}

	[Fact]
	public void weld() {
		// two unit quads, side by side at x = 1, not joined
		Surf s = make(8, new[] { 0, 1, 3, 2 }, new[] { 4, 5, 7, 6 });
		// Shifts the second quad by 1 in x so that its left side lies on the first quad's right
		// side.
		foreach (Grip gr in s.getAllGrips().Skip(4))
			gr.setPoint(new Point4d(gr.getPoint().x + 1, gr.getPoint().y, 0, 1));
		// A vert cannot be welded to itself or to a vert of another surface.
		Assert.False(s.weldVerts(s.getAllVerts()[1], s.getAllVerts()[1]));
		Assert.False(s.weldVerts(s.getAllVerts()[1], grid(1).getAllVerts()[0]));
		// The two pairs of coinciding verts merge within 0.01: verts go from 8 to 6 and edges from
		// 8 to 7, and the shared edge is the only one off the border.
		s.weldAllVerts(0.01);
		Assert.Equal((6, 7, 2), (s.getVertCount(), s.getEdgeCount(), s.getFaceCount()));
		Assert.Single(s.getAllEdges(), e => !e.isOnBorder);
		Surf q = grid(1);
		// Welding two adjacent corners of one quad collapses it into a triangle.
		Assert.True(q.weldVerts(q.getAllVerts()[0], q.getAllVerts()[1]));
		Assert.Equal((3, 3, 1, 3),
			(q.getVertCount(), q.getEdgeCount(), q.getFaceCount(), q.getAllFaces()[0].getSideCount()));
	}

	[Fact]
	public void frames() {
		Surf g = grid(2);
		Face f = at(g.getAllFaces(), 1.5, 0.5);
		Edge e = at(g.getAllEdges(), 1, 0.5);
		UVNFrame[] fr = g.getUVNFrames(new Topo[] { f, e, at(g.getAllVerts(), 1, 1) });
		// A face frame sits at the face centre, with U, V and N along world x, y and z.
		near(new double[] { 1.5, 0.5, 0 }, fr[0].P);
		near(new double[] { 1, 0, 0 }, fr[0].U);
		near(new double[] { 0, 1, 0 }, fr[0].V);
		near(new double[] { 0, 0, 1 }, fr[0].N);
		// An edge's U runs from getVert(true) to getVert(false) and has the edge's length, so its
		// sign depends on which end is which.
		double dy = e.getVert(false).getVertPoint().y - e.getVert(true).getVertPoint().y;
		near(new double[] { 0, dy, 0 }, fr[1].U);
		near(new double[] { 0, 0, 1 }, fr[2].N);
		// A vert frame's U is a direction, with w = 0.
		Assert.Equal(0, fr[2].U.w);
		// a tilted face: U square to N
		Surf t = Util.buildPlane(xy, 0, 1, 0, 1, 1, 1, false, false);
		// (2, 2, 2, 2) is the point (1, 1, 1) in homogeneous form, which lifts one corner off the
		// plane.
		t.getAllGrips()[2].setPoint(new Point4d(2, 2, 2, 2));
		UVNFrame tf = t.getUVNFrames(t.getAllFaces())[0];
		// U must be square to N, and N must have unit length.
		Assert.Equal(0, tf.U.x * tf.N.x + tf.U.y * tf.N.y + tf.U.z * tf.N.z, 9);
		Assert.Equal(1, tf.N.x * tf.N.x + tf.N.y * tf.N.y + tf.N.z * tf.N.z, 9);
	}

	[Fact]
	public void duplicateAndTransform() {
		Surf s = grid(2), d = s.duplicate();
		// A translation by (1, 2, 3).
		Xform xf = new Xform { mXform = new double[,] {
			{ 1, 0, 0, 1 }, { 0, 1, 0, 2 }, { 0, 0, 1, 3 }, { 0, 0, 0, 1 } } };
		// Only the duplicate changes. The transform maps (2, 4, 0, 2) to (2 + 1·2, 4 + 2·2, 0 +
		// 3·2, 2) = (4, 8, 6, 2).
		d.getAllGrips()[0].setPoint(new Point4d(2, 4, 0, 2));
		d.transform(xf);
		d.deleteFace(d.getAllFaces()[1]);
		// Duplicating keeps the vert indices as they are.
		Assert.Equal(d.getAllVerts().Select(v => v.index), d.duplicate().getAllVerts().Select(v => v.index));
		Assert.Equal((9, 4), (s.getVertCount(), s.getFaceCount()));
		near(new double[] { 0, 0, 0 }, s.getAllGrips()[0].getPoint());
		near(new double[] { 4, 8, 6 }, d.getAllGrips()[0].getPoint());
		Assert.Equal(2, d.getAllGrips()[0].getPoint().w);
		// getBoundingBox(xf) gives the box of the transformed surface, which is [0, 2]² shifted by
		// (1, 2, 3), while boundingBox stays as it was.
		near(new double[] { 1, 2, 3 }, s.getBoundingBox(xf).min);
		near(new double[] { 3, 4, 3 }, s.getBoundingBox(xf).max);
		near(new double[] { 2, 2, 0 }, s.boundingBox.max);
		// (3.2, 1.2, 2, 2) divided by w is (1.6, 0.6, 1), which is closest to the face centred at
		// (1.5, 0.5).
		Assert.Equal(at(s.getAllFaces(), 1.5, 0.5).index, s.getClosestFace(new Point4d(3.2, 1.2, 2, 2)).index);
	}

	[Fact]
	public void meshAndBrep() {
		int[][] cube = { new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 },
			new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 } };
		TMesh t = mesh(8, cube);
		// Only sharp gets creased edges; smooth is built from its own mesh without this step.
		t.edges.ForEach(e => e.crease = true);
		Surf smooth = make(8, cube), sharp = new Surf(t);
		var m = (Rhino.Geometry.Mesh)Rhino.Runtime.Interop.CreateFromNativePointer(smooth.toMesh());
		// Each cube face comes out as 4 × 4 quads: 6 · 16 = 96 faces, and 8 + 12 · 3 + 6 · 9 = 98
		// verts.
		Assert.Equal((98, 96), (m.Vertices.Count, m.Faces.Count));
		// the mesh's vertex points, read through the brep the mesh makes
		Rhino.Geometry.Point3d[] points(Rhino.Geometry.Mesh mesh) {
			var e = Rhino.Geometry.Brep.CreateFromMesh(mesh, false).Edges;
			return Enumerable.Range(0, e.Count)
				.SelectMany(i => new[] { e[i].PointAtStart, e[i].PointAtEnd })
				.Distinct()
				.ToArray();
		}
		// smooth: every point shrinks inside; creased: the corners stay and edges stay straight
		Assert.All(points(m), p => Assert.InRange(p.X, 1e-3, 1 - 1e-3));
		var c = (Rhino.Geometry.Mesh)Rhino.Runtime.Interop.CreateFromNativePointer(sharp.toMesh());
		Assert.Equal(8, points(c).Count(p => new[] { p.X, p.Y, p.Z }.All(x => x == 0 || x == 1)));
		// The points on the cube's edges are the 8 corners plus 3 more on each of the 12 edges: 8
		// + 36 = 44.
		Assert.Equal(44, points(c).Count(p => new[] { p.X, p.Y, p.Z }.Count(x => x == 0 || x == 1) >= 2));
		Assert.IsType<Rhino.Geometry.Brep>(Rhino.Runtime.Interop.CreateFromNativePointer(smooth.toBrep()));
		// a flat grid's border follows the crease rule and its corners stay
		var pm = (Rhino.Geometry.Mesh)Rhino.Runtime.Interop.CreateFromNativePointer(grid(2).toMesh());
		// Each of the grid's 4 quads becomes 4 × 4 quads: 9 × 9 = 81 verts and 8 × 8 = 64 faces.
		Assert.Equal((81, 64), (pm.Vertices.Count, pm.Faces.Count));
		Assert.Contains(new Rhino.Geometry.Point3d(2, 2, 0), points(pm));
	}

	[Fact]
	public void singleSurfaceAndDocument() {
		Surf g = Util.buildPlane(xy, 0, 3, 0, 2, 3, 2, false, false);
		// A plain 3 × 2 grid converts, while the box, the cylinder and a grid with T-points give
		// IntPtr.Zero.
		Assert.IsType<Rhino.Geometry.NurbsSurface>(Rhino.Runtime.Interop.CreateFromNativePointer(g.toSingleSurface()));
		Assert.Equal(IntPtr.Zero, build("box").toSingleSurface());
		Assert.Equal(IntPtr.Zero, build("cylinder").toSingleSurface());
		Surf merged = grid(2);
		merged.deleteEdge(at(merged.getAllEdges(), 1, 0.5));
		Assert.Equal(IntPtr.Zero, merged.toSingleSurface());
		// With no active document nothing is added, and Guid.Empty comes back.
		Rhino.RhinoDoc.ActiveDoc = null;
		Assert.Equal(Guid.Empty, g.addToActiveDocument());
		Rhino.RhinoDoc.ActiveDoc = new Rhino.RhinoDoc();
		Guid id = g.addToActiveDocument();
		Assert.IsType<Rhino.Geometry.Brep>(Rhino.RhinoDoc.ActiveDoc.Objects.Find(id).Geometry);
		// Clears the document again so later tests start without one.
		Rhino.RhinoDoc.ActiveDoc = null;
	}
}
