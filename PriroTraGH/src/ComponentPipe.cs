/*
 * Pipes a set of Rhino curves into one T-spline through PriroTra.Util.pipeSurface and outputs it
 * as a TSplineGoo. Only the curves are required. The other inputs are optional and, when given,
 * are checked against the curve count. Segment counts need one value per curve, while end
 * rotations, radii and percentages need two values per curve, one for each end. A single value is
 * repeated to the needed length, a wrong count is dropped with a warning, and absent lists reach
 * pipeSurface as empty arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq; // to have access to .First on lists
using System.Runtime.InteropServices;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types; // has GH_Number, GH_Integer, GH_Boolean

using Rhino; // has doc for RhinoDoc
using Rhino.Geometry; // has Plane class

namespace PriroTraGH
{
    public class ComponentPipe : GH_Component
    {
        /// <summary>
        /// Names the input indices so SolveInstance can read parameters by meaning. Each member's
        /// value is its position, so the member order has to match the order of the Add calls in
        /// RegisterInputParams.
        /// </summary>
        private enum argidx
        {
            InCurves,
            DefaultRadius,
            JointSet,
            CurveSegments,
            EndRotations,
            EndRadii,
            EndPct
        }
        
        public ComponentPipe() 
            : base("tsPipe", "tpipe", "Uses PriroTra to pipe curves", "PriroTra", "Generate")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("InCurves", "Cs", "Input curves", GH_ParamAccess.list);
            pManager.AddNumberParameter("DefaultRadius", "R", "Default Radius of Pipe Meshes", GH_ParamAccess.item);
            pManager.AddTextParameter("JointSet", "JS", "Name of joint prototype set to use", GH_ParamAccess.item);
            pManager.AddIntegerParameter("CurveSegments", "S", "Curve Segments for each input curve", GH_ParamAccess.list);
            pManager.AddNumberParameter("EndRotations", "Rt", "Rotation offsets for each end of each input curve", GH_ParamAccess.list);
            pManager.AddNumberParameter("EndRadii", "Rd", "Radius for each end of each input curve", GH_ParamAccess.list);
            pManager.AddNumberParameter("EndPct", "Pct", "Percent from the end of each input curve to start the pipe mesh", GH_ParamAccess.list);
            pManager[0].Optional = false;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("OutputTSpline", "TS", "Output T-Spline", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Curve> inCurves = new List<Curve>();
            // An empty curve list is rejected the same way as a failed read, so pipeSurface is
            // never called with zero curves.
            if (!DA.GetDataList<Curve>((int) argidx.InCurves, inCurves) || inCurves.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to get input curves");
                return;
            }

            // curves[i] holds the native pointer of inCurves[i], so the per-curve lists below line
            // up with the input curve order.
            nint[] curves = new nint[inCurves.Count];
            int i = 0;

            foreach (var c in inCurves)
            {
                curves[i] = Rhino.Runtime.Interop.NativeGeometryConstPointer(c);
                i++;
            }

            // When an optional input supplies nothing, these starting values are what pipeSurface
            // receives: a radius of 1.0 and an empty joint set name.
            double def_rad = 1.0;
            DA.GetData<double>((int) argidx.DefaultRadius, ref def_rad);

            string def_jnt = "";
            DA.GetData<string>((int) argidx.JointSet, ref def_jnt);

            List<int> curveSegs = new List<int>();
            DA.GetDataList<int>((int) argidx.CurveSegments, curveSegs);
            // Segment counts are accepted with zero values, one value, or exactly inCurves.Count
            // values. A single value is broadcast: with 3 curves, the input [5] becomes [5, 5, 5].
            // Any other count, such as 2 values for 3 curves, is warned about and cleared, so
            // pipeSurface gets an empty array.
            if (curveSegs.Count != inCurves.Count && curveSegs.Count != 0) {
                if (curveSegs.Count == 1) {
                    int def_seg = curveSegs[0];
                    while (curveSegs.Count < inCurves.Count) curveSegs.Add(def_seg);
                } else {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Ignoring {0} due to size mismatch ({1} curves, {2} {0}, {3} or 1 expected)", "curve segments", inCurves.Count, curveSegs.Count, inCurves.Count));
                    curveSegs.Clear();
                }
            }

            List<double> endRots = new List<double>();
            List<double> endRads = new List<double>();
            List<double> endPcts = new List<double>();

            DA.GetDataList<double>((int) argidx.EndRotations, endRots);
            DA.GetDataList<double>((int) argidx.EndRadii, endRads);
            DA.GetDataList<double>((int) argidx.EndPct, endPcts);

            // End lists need two entries per curve, so the expected length is inCurves.Count*2.
            // With 3 curves, a single rotation is copied to 6 entries, while 4 rotations trigger
            // the warning and are cleared.
            if (endRots.Count != inCurves.Count*2 && endRots.Count != 0) {
                if (endRots.Count == 1) {
                    double def_rot = endRots[0];
                    while (endRots.Count < inCurves.Count*2) endRots.Add(def_rot);
                } else {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Ignoring {0} due to size mismatch ({1} curves, {2} {0}, {3} or 1 expected)", "end rotations", inCurves.Count, endRots.Count, inCurves.Count*2));
                    endRots.Clear();
                }
            }
            // End radii follow the same rule as the rotations: zero values, one value, or two
            // values per curve.
            if (endRads.Count != inCurves.Count*2 && endRads.Count != 0) {
                if (endRads.Count == 1) {
                    double def_end_rad = endRads[0];
                    while (endRads.Count < inCurves.Count*2) endRads.Add(def_end_rad);
                } else {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Ignoring {0} due to size mismatch ({1} curves, {2} {0}, {3} or 1 expected)", "end radii", inCurves.Count, endRads.Count, inCurves.Count*2));
                    endRads.Clear();
                }
            }
            // End percentages follow that same rule: zero values, one value, or two values per
            // curve.
            if (endPcts.Count != inCurves.Count*2 && endPcts.Count != 0) {
                if (endPcts.Count == 1) {
                    double def_pct = endPcts[0];
                    while (endPcts.Count < inCurves.Count*2) endPcts.Add(def_pct);
                } else {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Ignoring {0} due to size mismatch ({1} curves, {2} {0}, {3} or 1 expected)", "end pct", inCurves.Count, endPcts.Count, inCurves.Count*2));
                    endPcts.Clear();
                }
            }

            // Lists that stayed empty are passed as zero-length arrays, not null.
            PriroTra.Surf ret = PriroTra.Util.pipeSurface(curves, def_rad, 0.01, def_jnt, curveSegs.ToArray(), endRots.ToArray(), endRads.ToArray(), endPcts.ToArray());

            if (ret.isValid == false)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Piping error.  It might be an internal error, or it could be a licensing error.  Check the history window.");
                return;
            }

            TSplineGoo ghTSpline = new TSplineGoo(ret);
            DA.SetData(0, ghTSpline);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{0049E1B4-1405-447d-B83F-6D2F12B7DE86}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.tspipe; }
        }
    }
}
