/*
 * Grasshopper component that builds a T-spline cylinder from a base plane, a radius, a height and
 * two face counts, and outputs it as a single TSplineGoo. SolveInstance reads the five inputs by
 * index in the order they were registered. When the optional counts are missing it uses 4 vertical
 * faces and 8 faces around. The plane is converted to the library's plane type and passed with a
 * zero origin point to Util.buildCylinder, with the around count before the vertical count, and
 * the result is output only if it reports itself valid.
 */
using System;

// Grasshopper Components
using Grasshopper.Kernel;

// Rhino Objects
using Rhino.DocObjects;
using Rhino.Geometry;

// PriroTra
using PriroTra;
using Plane = Rhino.Geometry.Plane;

/* A complete list of PriroTra API commands can be found in:
 * "C:\Program Files (x86)\PriroTra\PriroTra for Rhino v3.0 for Rhinoceros\SDKs\C#\man\index.html"
 */

namespace PriroTraGH
{
    public class ComponentCylinder : GH_Component
    {
        public ComponentCylinder() : base("tsCylinder", "tsCylinder", "Create a Cylinder", "PriroTra", "Generate"){}

        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this fixed GUID, so it has
        /// to stay the same and differ from every other component's GUID.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{A66B3494-E945-49E1-B46F-EB713BE9F15E}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.prim_cyl; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager){
            // Plane.WorldXY is what the component uses when the Base input is left unconnected.
            pManager.AddPlaneParameter("Base","B","Base Plane for Cylinder",GH_ParamAccess.item,Plane.WorldXY);
            pManager.AddNumberParameter("Radius","R","Radius",GH_ParamAccess.item,0.5);
            pManager.AddNumberParameter("Height","H","Height of cylinder", GH_ParamAccess.item,1);
            pManager.AddIntegerParameter("VerticalFaces","VF","Number of vertical faces up the cylinder",GH_ParamAccess.item,4);
            pManager.AddIntegerParameter("AroundFaces","AF","Number of faces around the cylinder",GH_ParamAccess.item,8);
            // Inputs 0 to 4 here are read by the same indices in SolveInstance, so adding or
            // reordering an input needs the matching change there.
            pManager[0].Optional = false;
            pManager[1].Optional = false;
            pManager[2].Optional = false;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager){
            pManager.AddGeometryParameter("OutputTSpline","TS","Output T-Spline",GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get the base plane
            Plane basePlane = Plane.WorldXY;
            if(!DA.GetData<Plane>(0, ref basePlane)){
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input base plane");
                return;
            }

            double radius = 0.5;
            double height = 1;
            // If the radius or height cannot be read, the solve stops with no runtime message and
            // no output.
            if (!DA.GetData<double>(1, ref radius)) { return; }
            if (!DA.GetData<double>(2, ref height)) {  return; }

            int vFaces = 4;
            int aFaces = 8;

            if (!DA.GetData<int>(3, ref vFaces))
            {
                // This assignment restores the value set above, so a count from the input is used
                // only when GetData succeeds.
                vFaces = 4; // Default value if you have optional inputs
            }
            if (!DA.GetData<int>(4, ref aFaces))
            {
                aFaces = 8; // Default value if you have optional inputs
            }

            // Build the cylinder
            Surf zCylinder = Util.buildCylinder(
                        Convert.toTsPlane(basePlane),
                        Convert.toPoint4d(new Point3d(0, 0, 0)),
                        radius, height,
                        aFaces, vFaces,
                        false, false, false, false,
                        1, false);

            // An invalid cylinder produces an error and leaves the output unset.
            if (!zCylinder.isValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "buildCylinder error.  It might be an internal error, or it could be a licensing error.  Check the history window.");
                return;
            }

            // Set the tspline as the solution
            DA.SetData(0, new TSplineGoo(zCylinder));
        }
    }
}
