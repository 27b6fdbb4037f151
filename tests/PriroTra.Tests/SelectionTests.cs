/*
 * Tests for the selection operations on small hand-built meshes: grow, shrink, loop, ring, range,
 * moving a selection, and converting between verts, edges and faces. grid fills the shared m and s
 * fields, so each test must build its mesh before it makes grips, edges or faces by index. eq then
 * checks each result against the expected indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriroTra;
using ts4;
using Xunit;

public class SelectionTests {
	TMesh m;
	Surf s;

	/// <summary>
	/// nx × ny quads, vert (i, j) = j·cols + i; wrap: a cylinder. split: that quad is two triangles
	/// (the second one last), its diagonal from its first corner to its third.
	/// </summary>
	void grid(int nx, int ny, bool wrap = false, int split = -1) {
		m = new TMesh();
		// On a cylinder the modulo on b reuses the first column, so each row has nx verts instead
		// of nx + 1.
		int cols = wrap ? nx : nx + 1;
		for (int j = 0; j <= ny; j++)
			for (int i = 0; i < cols; i++)
				m.addVert(wrap ? Math.Cos(i * 2 * Math.PI / nx) : i, wrap ? Math.Sin(i * 2 * Math.PI / nx) : j,
					wrap ? j : 0);
		for (int j = 0; j < ny; j++)
			for (int i = 0; i < nx; i++) {
				int a = j * cols + i, b = j * cols + (i + 1) % cols, c = b + cols, d = a + cols;
				m.addFace(j * nx + i == split ? new[] { a, b, c } : new[] { a, b, c, d });
			}
		if (split >= 0) {
			List<int> t = m.faces[split].loop;
			// The second triangle, a, c, d, is added after every quad, so its index is nx·ny,
			// which is 12 in star().
			m.addFace(new[] { t[0], t[2], t[0] + cols });
		}
		s = new Surf(m);
	}

	/// <summary>
	/// The 4 × 3 grid with quad 2 split: v8 an interior star (valence 5), v2 a border star (valence 4).
	/// </summary>
	void star() { grid(4, 3, false, 2); }

	List<Grip> G(params int[] v) { return v.Select(i => new Grip(s, i)).ToList(); }
	List<Face> F(params int[] f) { return f.Select(i => new Face(s, i)).ToList(); }
	/// <summary>
	/// Turns each pair of verts into an edge through findEdge.
	/// </summary>
	List<Edge> E(params int[] vv) {
		return Enumerable.Range(0, vv.Length / 2)
			.Select(k => new Edge(s, m.findEdge(vv[2 * k], vv[2 * k + 1])))
			.ToList();
	}

	static void eq<T>(List<T> expected, List<T> actual) where T : Topo {
		// Only the expected list is sorted, so each operation must return its items in ascending
		// index order.
		Assert.Equal(expected.Select(t => t.index).OrderBy(i => i), actual.Select(t => t.index));
	}

	[Fact]
	public void growAddsNeighboursOfEachKind() {
		star();
		// Face 2 is the triangle 2, 3, 8 and face 12 is 2, 8, 7, so the diagonal makes v8 a
		// neighbour of v2.
		eq(G(2, 1, 3, 7, 8), Selection.grow(G(2)));
		eq(E(0, 1, 1, 2, 0, 5, 1, 6), Selection.grow(E(0, 1)));
		// Face 1 shares the edge 2–7 with triangle 12. Face 2 touches face 1 only at v2.
		eq(F(0, 1, 5, 12), Selection.grow(F(1)));
		// The repeated 0 and the vert 99, which does not exist, add nothing.
		eq(G(0, 1, 5), Selection.grow(G(0, 0, 99)));
	}

	[Fact]
	public void shrinkKeepsItemsWithAllNeighboursIn() {
		grid(4, 4);
		// From the 3 × 3 block in the corner, only faces whose every neighbour across an edge is
		// inside are kept. Face 2 has face 3 outside and is dropped, while face 0's only
		// neighbours, 1 and 4, are both in.
		eq(F(0, 1, 4, 5), Selection.shrink(F(0, 1, 2, 4, 5, 6, 8, 9, 10)));
		star();
		eq(G(0), Selection.shrink(G(0, 1, 5, 6)));
		eq(E(), Selection.shrink(E(0, 1, 1, 2)));
	}

	[Fact]
	public void selectLoopStopsAtStarsBorderAndNonQuads() {
		star();
		// The loop along row 1 ends at v5 on the border and at v8, the interior star.
		eq(E(5, 6, 6, 7, 7, 8), Selection.selectLoop(E(6, 7)));
		eq(E(0, 1, 1, 2), Selection.selectLoop(E(0, 1)));
		eq(E(2, 3, 3, 4), Selection.selectLoop(E(3, 4)));
		eq(G(5, 6, 7, 8), Selection.selectLoop(G(5, 6)));
		// A single vert gives no direction, so it comes back alone.
		eq(G(9), Selection.selectLoop(G(9)));
		eq(F(4, 5, 6, 7), Selection.selectLoop(F(5, 6)));
		// Face 2 above face 6 is a triangle and face 10 is in the top row, so nothing is added.
		eq(F(6, 10), Selection.selectLoop(F(6, 10)));
		grid(4, 4);
		eq(F(1, 5, 9, 13), Selection.selectLoop(F(5, 9)));
		grid(4, 2, true);
		eq(E(4, 5, 5, 6, 6, 7, 7, 4), Selection.selectLoop(E(4, 5)));
		eq(E(0, 1, 1, 2, 2, 3, 3, 0), Selection.selectLoop(E(0, 1)));
		eq(E(0, 4, 4, 8), Selection.selectLoop(E(0, 4)));
	}

	[Fact]
	public void loopGrowAddsOneAtEachEnd() {
		star();
		eq(E(5, 6, 6, 7, 7, 8), Selection.loopGrow(E(6, 7)));
		eq(E(5, 6, 6, 7, 7, 8), Selection.loopGrow(E(5, 6, 6, 7, 7, 8)));
		grid(4, 4);
		// The lone v18 is kept as it is, while the run 6–7 gains one vert at each end.
		eq(G(5, 6, 7, 8, 18), Selection.loopGrow(G(6, 7, 18)));
		eq(F(4, 5, 6, 7), Selection.loopGrow(F(5, 6)));
	}

	[Fact]
	public void loopShrinkDropsTheEnds() {
		star();
		eq(E(6, 7), Selection.loopShrink(E(5, 6, 6, 7, 7, 8)));
		eq(G(6, 7, 19), Selection.loopShrink(G(5, 6, 7, 8, 19)));
		grid(4, 4);
		eq(F(5), Selection.loopShrink(F(4, 5, 6)));
		grid(4, 2, true);
		// A closed loop has no ends, so nothing is dropped.
		eq(E(4, 5, 5, 6, 6, 7, 7, 4), Selection.loopShrink(E(4, 5, 5, 6, 6, 7, 7, 4)));
	}

	[Fact]
	public void selectRangeAddsShortestPath() {
		star();
		// The shortest path, 9, 8, 2, 1, runs over the diagonal edge 8–2.
		eq(G(1, 2, 8, 9), Selection.selectRange(G(9, 1)));
		eq(E(0, 1, 1, 2, 2, 3, 3, 4), Selection.selectRange(E(0, 1, 3, 4)));
		grid(4, 4);
		// The path joins faces 0 and 3 along the bottom row; face 10 stays on its own.
		eq(F(0, 1, 2, 3, 10), Selection.selectRange(F(0, 10, 3)));
	}

	[Fact]
	public void selectRingCrossesQuadsOnly() {
		star();
		eq(E(5, 10, 6, 11, 7, 12, 8, 13, 9, 14), Selection.selectRing(E(6, 11)));
		// The ring stops at face 2, which is a triangle.
		eq(E(0, 5, 1, 6, 2, 7), Selection.selectRing(E(1, 6)));
		grid(4, 2, true);
		eq(E(0, 4, 1, 5, 2, 6, 3, 7), Selection.selectRing(E(0, 4)));
	}

	[Fact]
	public void ringGrowAndShrinkStepAcrossQuads() {
		star();
		eq(E(0, 5, 1, 6, 2, 7), Selection.ringGrow(E(1, 6)));
		eq(E(0, 5, 1, 6, 2, 7), Selection.ringGrow(E(0, 5, 1, 6, 2, 7)));
		eq(E(6, 11, 7, 12, 8, 13), Selection.ringShrink(E(5, 10, 6, 11, 7, 12, 8, 13, 9, 14)));
	}

	[Fact]
	public void translateMovesInEachItemsFrame() {
		grid(4, 4);
		Assert.Equal(new[] { 9, 6, 1, 4 },
			Enumerable.Range(0, 4).Select(d => Selection.translateSelection(d, F(5))[0].index));
		// Stepping off the border leaves the selection as it was.
		eq(F(0), Selection.translateSelection(2, F(0)));
		// v6's frame: U along its first edge (to v1, −y), so north is +x.
		eq(G(7), Selection.translateSelection(0, G(6)));
		eq(G(1), Selection.translateSelection(1, G(6)));
		eq(E(5, 6), Selection.translateSelection(0, E(0, 1)));
		eq(E(0, 1), Selection.translateSelection(1, E(0, 1)));
		star();
		eq(F(12), Selection.translateSelection(0, F(2)));
		// Moving v7 changes the geometry that face 2's frame is built from, so the same direction
		// now lands on face 3.
		s.getAllGrips()[7].setPoint(new Point4d(3.5, 1, 0, 1));
		eq(F(3), Selection.translateSelection(1, F(2)));
	}

	[Fact]
	public void convertSelectionGathersAcrossKinds() {
		grid(4, 4);
		// The edge's ends, 7 and 8, plus the four corners of face 15: 18, 19, 23 and 24.
		eq(G(7, 8, 18, 19, 23, 24), Selection.convertSelectionToGrips(G(), E(7, 8), F(15)));
		// Verts give only edges whose ends are both selected, and 0–6 is not an edge. Face 15 adds
		// its four edges.
		eq(E(0, 1, 1, 6, 18, 19, 19, 24, 24, 23, 23, 18), Selection.convertSelectionToEdges(G(0, 1, 6), E(), F(15)));
		// A face comes in when all its corners or all its edges are selected: face 0 through the
		// verts, face 5 through the closed square of edges.
		eq(F(0, 5, 15), Selection.convertSelectionToFaces(G(0, 1, 5, 6, 7), E(6, 7, 7, 12, 12, 11, 11, 6), F(15)));
		star();
		eq(F(2), Selection.convertSelectionToFaces(G(2, 3, 8), E(), F()));
	}
}
