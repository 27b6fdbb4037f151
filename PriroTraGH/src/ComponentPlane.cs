/*
 * Creates a planar T-Spline on a given Rhino plane. SolveInstance reads the plane, the X and Y
 * extents as intervals and optional face counts for each direction. It converts the plane with
 * Convert.toTsPlane and passes the interval bounds and counts to buildPlane. The surface is output
 * only when it reports itself valid.
 */
using System;
using System.Linq;

using PriroTraGH.Properties;

using Rhino.Geometry;
using Grasshopper.Kernel;

using PriroTra;

using Convert = PriroTraGH.Convert;

namespace PriroTraGH
{
    public class ComponentPlane : GH_Component
    {
        public ComponentPlane()
            : base("tsPlane", "tsPlane",
                "Create a Plane",
                "PriroTra", "Generate")
        {
        }
        
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{1B8A6B59-D2D8-428F-BA5C-333DB82D87BF}"); }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.prim_plane; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // With nothing connected, the plane defaults to WorldXY and each extent to -10..10,
            // giving a 20 by 20 square centred on the plane's origin.
            pManager.AddPlaneParameter("Plane", "P",
                "Input Plane", GH_ParamAccess.item, Rhino.Geometry.Plane.WorldXY);

            pManager.AddIntervalParameter("X Size", "X",
                "Size in X direction", GH_ParamAccess.item, new Interval(-10, 10));

            pManager.AddIntervalParameter("Y Size", "Y",
                "Size in Y direction", GH_ParamAccess.item, new Interval(-10, 10));

            pManager.AddIntegerParameter("XFaces", "XF",
                "Number of faces in the X direction", GH_ParamAccess.item, 2);

            pManager.AddIntegerParameter("YFaces", "YF",
                "Number of faces in the Y direction", GH_ParamAccess.item, 2);

            pManager[0].Optional = false;
            pManager[1].Optional = false;
            pManager[2].Optional = false;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("OutputTSpline", "TS",
                "Output T-Spline", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Plane plane = new Rhino.Geometry.Plane();
            // If any required input can't be read, the solve returns without adding a runtime
            // message and without setting the output.
            if (!DA.GetData(0, ref plane))
            {
                return;
            }

            Interval xInterval = new Interval();
            Interval yInterval = new Interval();
            if (!DA.GetData(1, ref xInterval))
            {
                return;
            }
            if (!DA.GetData(2, ref yInterval))
            {
                return;
            }

            // Face counts fall back to 2 whenever the read fails, matching the registered
            // defaults; values that were read are passed on without any range check here.
            int xDivisions = 2;
            int yDivisions = 2;
            if (!DA.GetData(3, ref xDivisions))
            {
                xDivisions = 2;
            }
            if (!DA.GetData(4, ref yDivisions))
            {
                yDivisions = 2;
            }

            // Interval.Min and Max return the smaller and larger bound whatever the interval's
            // direction, so an extent entered as 10..-10 produces the same plane as -10..10.
            Surf plane2 = PriroTra.Util.buildPlane(Convert.toTsPlane(plane), xInterval.Min, xInterval.Max, yInterval.Min, yInterval.Max, xDivisions, yDivisions, false, false);
            if (!plane2.isValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "buildPlane error.  It might be an internal error, or it could be a licensing error.  Check the history window.");
                return;
            }
            DA.SetData(0, new TSplineGoo(plane2));
        }
    }
}
