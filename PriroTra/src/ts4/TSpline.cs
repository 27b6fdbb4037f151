// Stand-in for the native T-spline kernel (ts4). No served package is a T-spline kernel, so the
// unmanaged structs that BaseSurf takes pointers to hold only a handle to the managed T-mesh
// (TMesh), and the kernel's entry points read it.
using System;
using System.Runtime.InteropServices;

namespace ts4 {
	/// <summary>
	/// The native surface: a handle to its T-mesh.
	/// </summary>
	public struct PriroTraSurface {
		public IntPtr mesh;
	}

	/// <summary>
	/// The native surface's topology operator: leads to the same T-mesh and its version.
	/// </summary>
	public struct TopologyManip {
		public IntPtr mesh;
	}

	public static unsafe class TSpline {
		public static PriroTraSurface* create(TMesh mesh) {
			PriroTraSurface* s = (PriroTraSurface*)Marshal.AllocHGlobal(sizeof(PriroTraSurface));
			s->mesh = GCHandle.ToIntPtr(GCHandle.Alloc(mesh));
			return s;
		}

		public static TopologyManip* createOp(PriroTraSurface* s) {
			TopologyManip* op = (TopologyManip*)Marshal.AllocHGlobal(sizeof(TopologyManip));
			op->mesh = s->mesh;
			return op;
		}

		public static void free(PriroTraSurface* s, TopologyManip* op) {
			GCHandle.FromIntPtr(s->mesh).Free();
			Marshal.FreeHGlobal((IntPtr)s);
			Marshal.FreeHGlobal((IntPtr)op);
		}

		public static TMesh mesh(PriroTraSurface* s) { return (TMesh)GCHandle.FromIntPtr(s->mesh).Target; }

		public static uint TSpline_getVertCount(PriroTraSurface* s) { return (uint)mesh(s).vertCount; }
		public static uint TSpline_getEdgeCount(PriroTraSurface* s) { return (uint)mesh(s).edgeCount; }
		public static uint TSpline_getFaceCount(PriroTraSurface* s) { return (uint)mesh(s).faceCount; }
		public static uint TSpline_getLinkCount(PriroTraSurface* s) { return (uint)(2 * mesh(s).edgeCount); }
		public static int TopologyManip_getVersion(TopologyManip* op) {
			return ((TMesh)GCHandle.FromIntPtr(op->mesh).Target).version;
		}
	}
}
