/*
 * Builds a torus T-spline from a base plane, an inner and an outer radius, and face counts around
 * the inner and outer circles, and outputs it wrapped in a TSplineGoo. SolveInstance reads inputs
 * 0 to 4 in registration order and passes them to PriroTra.Util.buildTorus. It stops without
 * output if a required input is missing or the result fails isValid.
 */
using System;
using System.Linq; // to have access to .First on lists
using System.Runtime.InteropServices;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types; // has GH_Number, GH_Integer, GH_Boolean

using Rhino; // has doc for RhinoDoc
using Rhino.Geometry; // has Plane class

namespace PriroTraGH
{
    public class ComponentTorus : GH_Component
    {
        public ComponentTorus()
            : base("tsTorus", "tsTorus", "Create a Torus", "PriroTra", "Generate")
        {
        }

        /// <summary>
        /// Saved Grasshopper definitions find this component by this GUID, so the value must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{DBFE0600-6FC9-459A-9F33-E29FD778C741}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.prim_torus; }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Base", "B", "Base Plane for Torus", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("InnerRadius", "Ri", "Inner Radius (usually smaller)", GH_ParamAccess.item, 0.2);
            pManager.AddNumberParameter("OuterRadius", "Ro", "Outer Radius (usually larger)", GH_ParamAccess.item, 1.0);
            pManager.AddIntegerParameter("InnerSpans", "Fi", "Number of faces around the inner circles", GH_ParamAccess.item, 4);
            pManager.AddIntegerParameter("OuterSpans", "Fo", "Number of faces around the outer circles", GH_ParamAccess.item, 8);
            // The plane and both radii are required. The span counts are optional, and
            // SolveInstance defaults them to 4 and 8.
            pManager[0].Optional = false;
            pManager[1].Optional = false;
            pManager[2].Optional = false;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("OutputTSpline", "TS", "Output T-Spline", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane basePlane = new Plane();
            if (!DA.GetData<Plane>(0, ref basePlane))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to get input base plane");
                return;
            }

            double inner = 0.2;
            double outer = 1.0;
            // Missing radii end the solve silently, with no runtime message. Only a missing base
            // plane or a failed build raises a warning.
            if (!DA.GetData<double>(1, ref inner)) { return; }
            if (!DA.GetData<double>(2, ref outer)) { return; }

            int innerSpans = 4;
            int outerSpans = 8;
            if (!DA.GetData<int>(3, ref innerSpans)) { innerSpans = 4; }
            if (!DA.GetData<int>(4, ref outerSpans)) { outerSpans = 8; }

            // Unlike the cone call, the span counts go in input order, innerSpans then outerSpans.
            // The literal flags and the 1 that follow are the same on every solve.
            PriroTra.Surf ret = PriroTra.Util.buildTorus(Convert.toTsPlane(basePlane), Convert.toPoint4d(new Point3d(0.0, 0.0, 0.0)), inner, outer, innerSpans, outerSpans, false, false, false, false, 1, false);

            // When isValid is false, ret is never set on the output, so downstream components
            // receive no T-spline.
            if (ret.isValid == false)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "buildTorus error.  It might be an internal error, or it could be a licensing error.  Check the history window.");
                return;
            }

            TSplineGoo ghTSpline = new TSplineGoo(ret);
            DA.SetData(0, ghTSpline);
        }
    }
}
