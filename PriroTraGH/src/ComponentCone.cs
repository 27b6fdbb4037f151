/*
 * Builds a cone T-spline from a base plane, a radius, a height and two face counts, and outputs it
 * wrapped in a TSplineGoo. SolveInstance reads the five inputs by index, passes them to
 * PriroTra.Util.buildCone, and ends with no output when a required input is missing or the build
 * fails. The indices 0 to 4 used there must keep matching the order of the Add calls in
 * RegisterInputParams.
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
    public class ComponentCone : GH_Component
    {
        public ComponentCone()
            : base("tsCone", "tsCone", "Create a Cone", "PriroTra", "Generate")
        {
        }

        /// <summary>
        /// Grasshopper finds this component in saved definitions by this GUID, so the value has to
        /// stay fixed.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{8065CA2D-B02C-448B-B5EF-6C562AC04BB0}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.prim_cone; }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Base", "B", "Base Plane for Cone", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("Radius", "R", "Radius", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Height", "H", "Height of cone", GH_ParamAccess.item, 1.0);
            pManager.AddIntegerParameter("VerticalFaces", "VF", "Number of vertical faces up the cone", GH_ParamAccess.item, 4);
            pManager.AddIntegerParameter("AroundFaces", "AF", "Number of faces around the cone", GH_ParamAccess.item, 8);
            // Base, radius and height are required. The two face counts may be left unconnected,
            // and SolveInstance then falls back to 4 and 8.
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

            double radius = 0.5;
            double height = 1.0;
            // A missing radius or height ends the solve with no output and no runtime message.
            // Only a missing base plane or a failed build raises a warning.
            if (!DA.GetData<double>(1, ref radius)) { return; }
            if (!DA.GetData<double>(2, ref height)) { return; }

            int vFaces = 4;
            int aroundFaces = 8;
            if (!DA.GetData<int>(3, ref vFaces)) { vFaces = 4; }
            if (!DA.GetData<int>(4, ref aroundFaces)) { aroundFaces = 8; }

            // Around faces are passed before vertical faces here, which is the reverse of the
            // input order, so keep this argument order when editing the call.
            PriroTra.Surf ret = PriroTra.Util.buildCone(Convert.toTsPlane(basePlane), Convert.toPoint4d(new Point3d(0.0, 0.0, 0.0)), radius, height, aroundFaces, vFaces, false, false, false, 1, false);

            // When isValid is false, ret is never set on the output, so downstream components get
            // no T-spline.
            if (ret.isValid == false)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "buildCone error.  It might be an internal error, or it could be a licensing error.  Check the history window.");
                return;
            }

            TSplineGoo ghTSpline = new TSplineGoo(ret);
            DA.SetData(0, ghTSpline);
        }
    }
}
