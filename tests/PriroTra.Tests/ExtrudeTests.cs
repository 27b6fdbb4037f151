/*
 * Tests for building surfaces from lists of lines and for the extrude, extrude-along-curve and
 * thicken operations. Each case is checked through vert, edge and face counts, through edge and
 * face points, and through a manifold walk over the native mesh. The helpers turn flat coordinate
 * lists into homogeneous points or a native polyline, pick faces by their nearest point, and
 * compare points after dividing by w.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriroTra;
using Rhino.Geometry;
using Rhino.Runtime;
using ts4;
using Xunit;
using P4 = PriroTra.Point4d;

public class ExtrudeTests {
	static readonly PriroTra.Plane xy = new PriroTra.Plane(new P4(0, 0, 0, 1), new P4(1, 0, 0, 0), new P4(0, 1, 0, 0));
	/// <summary>
	/// An n × n grid of unit quads on the world xy plane, spanning 0 to n; grid(2) has 9 verts and
	/// 4 faces.
	/// </summary>
	static Surf grid(int n) { return Util.buildPlane(xy, 0, n, 0, n, n, n, false, false); }
	static unsafe TMesh mesh(Surf s) { return TSpline.mesh(s.getNativeSurface()); }
	/// <summary>
	/// Reads x, y, z triples, so the argument count must be a multiple of three, and returns the
	/// native pointer of the polyline through them.
	/// </summary>
	static IntPtr curve(params double[] xyz) {
		List<Point3d> p = new List<Point3d>();
		for (int i = 0; i < xyz.Length; i += 3)
			p.Add(new Point3d(xyz[i], xyz[i + 1], xyz[i + 2]));
		return Interop.NativeGeometryConstPointer(new PolylineCurve(p));
	}
	static List<P4> lines(params double[][] ends) { return ends.Select(e => new P4(e[0], e[1], e[2], 1)).ToList(); }
	/// <summary>
	/// Divides by w to turn a homogeneous point into Cartesian x, y, z.
	/// </summary>
	static double[] pt(P4 p) { return new[] { p.x / p.w, p.y / p.w, p.z / p.w }; }
	static void near(double[] want, P4 p) {
		// Passes when the largest gap on any axis is under 1e-9; on failure the message shows the
		// actual point.
		Assert.True(want.Zip(pt(p), (a, b) => Math.Abs(a - b)).Max() < 1e-9, string.Join(",", pt(p)));
	}
	// every edge on one or two faces (two when closed), each used once per direction
	static void manifold(Surf s, bool closed) {
		TMesh m = mesh(s);
		// Holds directed edges. Add fails on a repeat, so two faces walking one edge in the same
		// direction fail the test.
		HashSet<(int, int)> seen = new HashSet<(int, int)>();
		foreach (TFace f in m.faces.Where(f => f != null))
			for (int i = 0; i < f.loop.Count; i++)
				Assert.True(seen.Add((f.loop[i], f.loop[(i + 1) % f.loop.Count])));
		// Edge slots that isEdge rejects are skipped. A closed surface needs two faces on every
		// edge, while an open one allows a single face on its border.
		for (int e = 0; e < m.edges.Count; e++)
			if (m.isEdge(e))
				Assert.InRange(m.edgeFaces(e).Count, closed ? 2 : 1, 2);
	}
	/// <summary>
	/// Turns each x, y pair into a point at z = 0 and maps it to its closest face.
	/// </summary>
	static Face[] pick(Surf s, params double[] xy) {
		return Enumerable.Range(0, xy.Length / 2)
			.Select(i => s.getClosestFace(new P4(xy[2 * i], xy[2 * i + 1], 0, 1)))
			.ToArray();
	}

	[Fact]
	public void fromLinesCubeSnapsAndDropsRepeats() {
		List<P4> pts = new List<P4>();
		// Each corner i sends one line along every axis whose bit it lacks, which makes 12 lines
		// for the cube's 12 edges. The x of each end is nudged by 3e-5 times that axis bit, so one
		// corner appears at x = 3e-5, 6e-5 and 1.2e-4, with every pair less than the 1e-4
		// tolerance apart.
		for (int i = 0; i < 8; i++)
			foreach (int bit in new[] { 1, 2, 4 })
				if ((i & bit) == 0)
					foreach (int v in new[] { i, i | bit })
						pts.Add(new P4((v & 1) + 3e-5 * bit, (v >> 1) & 1, v >> 2, 1));
		// Repeats the first line and adds a zero-length line at pts[2]; the counts below still
		// match a cube: 8, 12 and 6.
		pts.AddRange(new[] { pts[0], pts[1], pts[2], pts[2] });
		Surf s = Util.buildFromLines(pts, 5, 1e-4);
		Assert.Equal(new[] { 8, 12, 6 }, new[] { s.getVertCount(), s.getEdgeCount(), s.getFaceCount() });
		manifold(s, true);
	}

	[Fact]
	public void fromLinesGridChordsAndValence() {
		List<double[]> g = new List<double[]>();
		// For each a and b this adds one horizontal and one vertical unit segment, 12 segments in
		// all, which form a 2 × 2 grid of quads.
		for (int a = 0; a <= 2; a++)
			for (int b = 0; b < 2; b++)
				g.AddRange(new[] { new double[] { b, a, 0 }, new double[] { b + 1, a, 0 },
					new double[] { a, b, 0 }, new double[] { a, b + 1, 0 } });
		Surf s = Util.buildFromLines(lines(g.ToArray()), 5, 1e-4);
		Assert.Equal(4, s.getFaceCount());
		manifold(s, false);
		// The same lines with 3 in place of 5 give no valid surface.
		Assert.False(Util.buildFromLines(lines(g.ToArray()), 3, 1e-4).isValid);
		// a square with a diagonal: the square has a chord, so two triangles
		Surf t = Util.buildFromLines(lines(new[] { 0.0, 0, 0 }, new[] { 1.0, 0, 0 }, new[] { 1.0, 0, 0 },
			new[] { 1.0, 1, 0 }, new[] { 1.0, 1, 0 }, new[] { 0.0, 1, 0 },
			new[] { 0.0, 1, 0 }, new[] { 0.0, 0, 0 }, new[] { 0.0, 0, 0 }, new[] { 1.0, 1, 0 }), 4, 1e-4);
		Assert.Equal(new[] { 3, 3 }, mesh(t).faces.Select(f => f.loop.Count));
		manifold(t, false);
	}

	[Fact]
	public void extrudeCurveEdgeArrays() {
		Edge[] ce = null, re = null;
		// An L-shaped polyline with two unit segments along x, then one along y. Each segment
		// gives one face, ce sits at the segment midpoints and re sits at those midpoints lifted
		// to z = 1.
		Surf s = Util.extrudeCurve(curve(0, 0, 0, 1, 0, 0, 2, 0, 0, 2, 1, 0), ref ce, ref re);
		Assert.Equal(3, s.getFaceCount());
		double[][] mids = { new[] { 0.5, 0, 0 }, new[] { 1.5, 0, 0 }, new[] { 2, 0.5, 0 } };
		for (int i = 0; i < 3; i++) {
			near(mids[i], ce[i].getEdgePoint());
			near(new[] { mids[i][0], mids[i][1], 1 }, re[i].getEdgePoint());
		}
		// a line along Z: one edge, the rim along X by the whole length
		s = Util.extrudeCurve(curve(0, 0, 0, 0, 0, 2), ref ce, ref re);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { s.getFaceCount(), ce.Length, re.Length });
		near(new[] { 2, 0, 1.0 }, re[0].getEdgePoint());
	}

	[Fact]
	public void extrudeCurveGoesSquareToABentCurve() {
		Edge[] ce = null, re = null;
		// The curve goes up z by 1, then along x by 1. Both rim midpoints land at y = 1, so each
		// segment's rim is pushed one unit out along y.
		Util.extrudeCurve(curve(0, 0, 0, 0, 0, 1, 1, 0, 1), ref ce, ref re);
		near(new[] { 0, 1, 0.5 }, re[0].getEdgePoint());
		near(new[] { 0.5, 1, 1 }, re[1].getEdgePoint());
	}

	[Fact]
	public void extrudeAlongCurveSteps() {
		Surf s = grid(2);
		Face f = pick(s, 0.5, 0.5)[0];
		// Moves the face [0, 1]² along a curve that rises by 1 and then runs across by 1, in 2
		// steps.
		Util.extrudeAlongCurve(s, new List<Topo> { new Topo(s, f.index, Topo.TopoType.T_FACE) }, 2,
			curve(0.5, 0.5, 0, 0.5, 0.5, 1, 1.5, 0.5, 1));
		// Adds two rings of 4 verts and 4 side faces each: 9 + 8 = 17 verts and 4 + 8 = 12 faces.
		// Both rings sit at z = 1, which gives the 8 verts there.
		Assert.Equal(new[] { 17, 12 }, new[] { s.getVertCount(), s.getFaceCount() });
		near(new[] { 1.5, 0.5, 1 }, f.getFacePoint());
		Assert.Equal(8, mesh(s).verts.Count(v => v != null && Math.Abs(v.z - 1) < 1e-9));
		manifold(s, false);
		// This curve starts at the origin, away from the face, yet the face still moves by the
		// curve's span, (0, 0, 1). With 0 steps one ring of 4 faces is still added: 12 + 4 = 16.
		Util.extrudeAlongCurve(s, new List<Topo> { f }, 0, curve(0, 0, 0, 0, 0, 1));
		Assert.Equal(16, s.getFaceCount());
		near(new[] { 1.5, 0.5, 2 }, f.getFacePoint());
	}

	[Theory]
	[InlineData(true, 15, 24, 10)]
	[InlineData(false, 17, 28, 12)]
	public void extrudeFacesCombinedOrNot(bool combined, int nv, int ne, int nf) {
		Surf s = grid(2);
		// The third pick repeats the first, and the counts match only two faces.
		Face[] fs = pick(s, 0.5, 0.5, 1.5, 0.5, 0.5, 0.5);
		// Combined, the 2 × 1 region's 6 rim verts get copies and 6 side faces: 9 + 6 = 15 verts,
		// 4 + 6 = 10 faces. Apart, each face gets its own 4: 9 + 8 = 17 verts, 4 + 8 = 12 faces.
		BaseUtil.extrudeFaces(s, fs.ToList(), combined);
		Assert.Equal(new[] { nv, ne, nf }, new[] { s.getVertCount(), s.getEdgeCount(), s.getFaceCount() });
		manifold(s, false);
		// No vert rises above z = 0.
		Assert.Equal(0, s.boundingBox.max.z);
		// the faces kept their indices and sit on new verts only
		Assert.DoesNotContain(mesh(s).faces[fs[0].index].loop, v => v < 9);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void thickenOpenByNormal(bool creased) {
		Surf s = grid(2);
		BaseUtil.thickenSurface(s, 0.5, creased ? BaseUtil.ThickenEdgeType.CreasedThickenEdgeType :
			BaseUtil.ThickenEdgeType.UncreasedThickenEdgeType);
		// Each of the 9 verts gets a copy, giving 18. There are 4 faces on each sheet plus 8 along
		// the rim, giving 16. The result is closed and 0.5 thick.
		Assert.Equal(new[] { 18, 16 }, new[] { s.getVertCount(), s.getFaceCount() });
		manifold(s, true);
		Assert.Equal(0.5, s.boundingBox.max.z - s.boundingBox.min.z, 9);
		// Creased edges appear only with the creased type.
		Assert.Equal(creased ? 16 : 0, mesh(s).edges.Count(e => e.crease));
	}

	[Fact]
	public void thickenByVectorAndClosed() {
		Surf s = grid(1);
		// Thickens along the direction (1, 0, 2), given with w = 0, instead of by a distance. The
		// copy of the unit quad reaches x = 2 and z = 2, and the result is a closed six-faced box.
		BaseUtil.thickenSurface(s, new P4(1, 0, 2, 0), BaseUtil.ThickenEdgeType.CreasedThickenEdgeType);
		near(new[] { 2, 1, 2.0 }, s.boundingBox.max);
		Assert.Equal(6, s.getFaceCount());
		manifold(s, true);
		Surf b = Util.buildBox(xy, new P4(0, 0, 0, 1), new P4(1, 1, 1, 1), 1, 1, 1, false, false, false);
		// A closed box gains a second cube shell, which doubles 8, 12, 6 to 16, 24, 12. No edge is
		// creased, even with the creased type.
		BaseUtil.thickenSurface(b, -0.25, BaseUtil.ThickenEdgeType.CreasedThickenEdgeType);
		Assert.Equal(new[] { 16, 24, 12 }, new[] { b.getVertCount(), b.getEdgeCount(), b.getFaceCount() });
		Assert.Equal(0, mesh(b).edges.Count(e => e.crease));
		manifold(b, true);
	}
}
