using System.Runtime.InteropServices;
using ts4;

namespace PriroTra {
	public abstract partial class BaseSurf {
		/// <summary>
		/// True if this surf is valid AKA it hasn't been deleted by the user.
		/// </summary>
		public abstract bool isValid { [return: MarshalAs(UnmanagedType.U1)] get; }
		
		/// <summary>
		/// Duplicates this surface, returning a new Surf.
		/// </summary>
		public abstract Surf duplicate();
		public abstract unsafe TopologyManip* getOp();
		/// <summary>
		/// The count methods below read through this accessor rather than the mutable one.
		/// </summary>
		public abstract unsafe PriroTraSurface* getNativeSurface();
		public abstract unsafe PriroTraSurface* getMutableNativeSurface();
		
		/// <summary>
		/// Equivalent to surf.getNativeSurface()->TSpline_getVertCount() .
		/// </summary>
		public unsafe int getVertCount() {
			// A deleted surface reports zero here without reaching the native surface.
			if (!isValid)
				return 0;
			return (int)TSpline.TSpline_getVertCount(getNativeSurface());
		}
		
		/// <summary>
		/// Equivalent to surf.getNativeSurface()->TSpline_getEdgeCount() .
		/// </summary>
		public unsafe int getEdgeCount() {
			if (!isValid)
				return 0;
			return (int)TSpline.TSpline_getEdgeCount(getNativeSurface());
		}
		
		/// <summary>
		/// Equivalent to surf.getNativeSurface()->TSpline_getFaceCount() .
		/// </summary>
		public unsafe int getFaceCount() {
			if (!isValid)
				return 0;
			return (int)TSpline.TSpline_getFaceCount(getNativeSurface());
		}
		
		/// <summary>
		/// Equivalent to surf.getNativeSurface()->TSpline_getLinkCount() .
		/// </summary>
		public unsafe int getLinkCount() {
			if (!isValid)
				return 0;
			return (int)TSpline.TSpline_getLinkCount(getNativeSurface());
		}



		/// <summary>
		/// Deletes the Grip through deleteTopology.
		/// </summary>
		public void deleteGrip(Grip g) {
			// Argument order is faces, edges, verts, grips; the one element goes in a single-item
			// array and the other kinds are passed as null.
			deleteTopology(null, null, null, new Grip[] { g });
		}

		/// <summary>
		/// Deletes the Vert through deleteTopology.
		/// </summary>
		public void deleteVert(Vert v) {
			deleteTopology(null, null, new Vert[] { v }, null);
		}
		
		/// <summary>
		/// Deletes the Edge through deleteTopology.
		/// </summary>
		public void deleteEdge(Edge e) {
			deleteTopology(null, new Edge[] { e }, null, null);
		}

		/// <summary>
		/// Deletes the Face through deleteTopology.
		/// </summary>
		public void deleteFace(Face f) {
			deleteTopology(new Face[] { f}, null, null, null);
		}
		
		/// <summary>
		/// Welds Vert 'a' and Vert 'b'.
		/// </summary>
		[return:MarshalAs(UnmanagedType.U1)]
		public bool weldVerts(Vert a, Vert b) {
			// Fixed flags false and true go to the four-argument overload; weldAllVerts passes the
			// same pair.
			return weldVerts(a, b, false, true);
		}
		
		/// <summary>
		/// Welds all Verts overlapping within the tolerance.
		/// </summary>
		public void weldAllVerts(double tolerance) {
			weldAllVerts(tolerance, false, true);
		}
	}
}
