/*
 * Grasshopper component that bridges edges or faces of one T-Spline, or of two, into a single
 * output T-Spline. SolveInstance reads the first surface and works on a duplicate of it, then
 * resolves the second surface. It wraps the chosen edge and face indices as Topo objects tied to
 * their surface and gathers the optional curve, rotation, segment, flip and alignment inputs.
 * Everything goes to Util.bridge in one call, and the returned BridgeResult selects either an
 * error message or the output. Only success emits a T-Spline, built from the first surface's
 * duplicate after the call.
 */
namespace PriroTraGH {
    using Rhino;
    using Rhino.Geometry;

    using System;
    using System.Collections.Generic;

    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;

    using PriroTra;

    public class ComponentBridge : GH_Component {
        public ComponentBridge()
            : base("tsBridge", "tsBridge",
            "PriroTra bridge edges/faces",
            "PriroTra", "Modify") {
        }
        /// <summary>
        /// Thirteen inputs are registered, and their order fixes the indices used by the Optional
        /// flags below. Inserting a parameter shifts every later index, both here and in those
        /// flags.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddGeometryParameter("InTSpline0", "TS0", "First Input T-Spline", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Edges0", "e0", "First set of input edges to bridge", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Faces0", "f0", "First set of input faces to bridge", GH_ParamAccess.list);

            pManager.AddGeometryParameter("InTSpline1", "TS1", "Second Input T-Spline if necessary", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Edges1", "e1", "Second set of input edges to bridge", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Faces1", "f1", "Second set of input faces to bridge", GH_ParamAccess.list);

            pManager.AddCurveParameter("InCurve", "C", "Bridge along this curve", GH_ParamAccess.item);
            pManager.AddNumberParameter("CurveRot", "Cr", "Curve rotation angle", GH_ParamAccess.item);

            pManager.AddIntegerParameter("Segs", "s", "Number of bridge segments", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Flip", "fa", "Flip alignment", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Rotations", "rot", "Number of complete rotations of the frames", GH_ParamAccess.item);

            pManager.AddIntegerParameter("AlignVert0", "av0", "First alignment vert", GH_ParamAccess.item);
            pManager.AddIntegerParameter("AlignVert1", "av1", "Secind alignment vert", GH_ParamAccess.item);

            // Only the first T-Spline is required. Every other input, up to AlignVert1 at index
            // 12, may be left empty, and SolveInstance then falls back to its local defaults.
            pManager[0].Optional = false;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;
            pManager[9].Optional = true;
            pManager[10].Optional = true;
            pManager[11].Optional = true;
            pManager[12].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGeometryParameter("OutputTSpline", "TS", "Output T-Spline", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            TSplineGoo goo1 = null;
            TSplineGoo goo2 = null;
            if (!DA.GetData("InTSpline0", ref goo1)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline 0");
                return;
            }
            // A null goo, or one whose surface fails isValid, ends the solve before anything is
            // copied or read further.
            if (goo1 == null || !goo1.IsValid) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
                return;
            }
            DA.GetData("InTSpline1", ref goo2);


            // Util.bridge is handed this duplicate and the output is built from it afterwards, so
            // the Surf held by the incoming goo is not the one passed as the first side.
            Surf surf1 = goo1.Value.duplicate();
            Surf surf2 = null;
            // A missing or invalid second input, or one holding the same surface, makes both sides refer
            // to the copy. The second set of edges and faces then indexes into that same surface.
            if (goo2 != null && goo2.IsValid && goo1.Value != goo2.Value) {
                surf2 = goo2.Value;
            }
            if (surf2 == null) {
                surf2 = surf1;
            }

            List<int> bridge_edges1 = new List<int>();
            List<int> bridge_faces1 = new List<int>();
            List<int> bridge_edges2 = new List<int>();
            List<int> bridge_faces2 = new List<int>();
            DA.GetDataList("Edges0", bridge_edges1);
            DA.GetDataList("Faces0", bridge_faces1);
            DA.GetDataList("Edges1", bridge_edges2);
            DA.GetDataList("Faces1", bridge_faces2);

            // Each side's edges are appended before its faces into one Topo list. Mixing both
            // kinds on one side is not filtered here; Util.bridge's failMultipleTypes result
            // reports that case.
            List<Topo> bridge_topos1 = new List<Topo>();
            List<Topo> bridge_topos2 = new List<Topo>();
            foreach (int e in bridge_edges1) {
                bridge_topos1.Add(new Topo(surf1, e, Topo.TopoType.T_EDGE));
            }
            foreach (int f in bridge_faces1) {
                bridge_topos1.Add(new Topo(surf1, f, Topo.TopoType.T_FACE));
            }
            foreach (int e in bridge_edges2) {
                bridge_topos2.Add(new Topo(surf2, e, Topo.TopoType.T_EDGE));
            }
            foreach (int f in bridge_faces2) {
                bridge_topos2.Add(new Topo(surf2, f, Topo.TopoType.T_FACE));
            }

            // Without a curve the pointer stays IntPtr.Zero, and that is what Util.bridge
            // receives.
            Curve inCrv = null;
            IntPtr nativeCrv = IntPtr.Zero;
            if (DA.GetData<Curve>("InCurve", ref inCrv)) {
                nativeCrv = Rhino.Runtime.Interop.NativeGeometryConstPointer(inCrv);
            }
            // The angle is entered in degrees and converted only when supplied, e.g. 90 becomes
            // about 1.5708 radians. Otherwise 0 is passed.
            double curveRot = 0.0;
            if (DA.GetData<double>("CurveRot", ref curveRot)) {
                curveRot = RhinoMath.ToRadians(curveRot);
            }

            // These defaults apply when the inputs are empty: 3 segments, no rotations and no
            // flip.
            int bridgeSegs = 3;
            double bridgeRots = 0.0;
            bool bridgeFlip = false;
            DA.GetData("Segs", ref bridgeSegs);
            DA.GetData("Flip", ref bridgeFlip);
            DA.GetData("Rotations", ref bridgeRots);

            // An alignment vert is kept only if its index is read and the Vert built on the
            // matching surface reports isValid. An index whose Vert fails isValid counts as not
            // given.
            Vert align1 = null;
            Vert align2 = null;
            int iAlign1 = -1;
            int iAlign2 = -1;
            if (DA.GetData<int>("AlignVert0", ref iAlign1)) {
                var v1 = new Vert(surf1, iAlign1);
                if (v1.isValid) {
                    align1 = v1;
                }
            }
            if (DA.GetData<int>("AlignVert1", ref iAlign2)) {
                var v2 = new Vert(surf2, iAlign2);
                if (v2.isValid) {
                    align2 = v2;
                }
            }
            // Alignment needs a pair. If exactly one side resolved, e.g. av0 valid but av1 missing
            // or failing isValid, both are cleared and the bridge runs unaligned.
            if (align1 == null && align2 != null || align2 == null && align1 != null) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Only one alignment vertex specified, ignoring.  You need two verts to be useful");
                align1 = null;
                align2 = null;
            }
                
            // Both surfaces (possibly the same object), both Topo lists and all options go through
            // in one call, and the outcome comes back only as this result code.
            Util.BridgeResult result = Util.bridge(surf1, bridge_topos1, surf2, bridge_topos2,
                nativeCrv, curveRot,
                bridgeSegs, bridgeRots, bridgeFlip, align1, align2);


            // Result codes not listed here fall into default and leave the output empty without a
            // message.
            switch (result) {
                default:
                    break;
                case Util.BridgeResult.failIntegrateResult:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error during bridge build");
                    break;
                case Util.BridgeResult.failInsufficientInput:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient input");
                    break;
                case Util.BridgeResult.failMismatchingSurfs:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Topos point to the wrong owning surf");
                    break;
                case Util.BridgeResult.failMultipleTypes:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Should have either edges or faces for each side of the bridge, not both for a single side");
                    break;
                case Util.BridgeResult.failOrientation:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Orientation information is unusable");
                    break;
                // TSplineGoo's Surf constructor duplicates once more, so the emitted goo holds its
                // own copy of surf1 when that surface is valid.
                case Util.BridgeResult.success:
                    TSplineGoo g = new TSplineGoo(surf1);
                    DA.SetData(0, g);
                    break;
            }
        }

        /// <summary>
        /// Grasshopper matches saved definitions to this component by this Guid, so it has to stay
        /// the same.
        /// </summary>
        public override Guid ComponentGuid {
            get { return new Guid("{79066679-A1D9-4B16-A641-4D47597E14C8}"); }
        }
        protected override System.Drawing.Bitmap Icon {
            get { return PriroTraGH.Properties.Resources.tsbridge; }
        }
    }
}
