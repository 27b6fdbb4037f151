/*
 * Grasshopper component that rebuilds a spherical input surface as a T-spline sphere.
 * SolveInstance reads the surface, requires TryGetSphere to recognize it, and takes its equatorial
 * plane and radius. The optional vertical and around face counts default to 4 and 8. They are
 * passed to Util.buildSphere with the around count first, the reverse of their input order. The
 * result is output only when it reports itself valid.
 */
using System;

// Grasshopper Components
using Grasshopper.Kernel;

// Rhino Objects
using Rhino.DocObjects;
using Rhino.Geometry;

// PriroTra
using PriroTra;

/* A complete list of PriroTra API commands can be found in:
 * "C:\Program Files (x86)\PriroTra\PriroTra for Rhino v3.0 for Rhinoceros\SDKs\C#\man\index.html"
 */

namespace PriroTraGH
{
    public class ComponentSphere : GH_Component
    {
        public ComponentSphere() : base("tsSphere", "tsSphere", "Create a sphere", "PriroTra", "Generate"){}

        public override Guid ComponentGuid { get { return new Guid("{98C7CEDE-7906-4858-837B-7F1065E9724B}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.prim_sphere; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager){
            pManager.AddSurfaceParameter("Sphere","S","Input sphere",GH_ParamAccess.item);
            // Vertical faces are input 1 and around faces input 2, and SolveInstance reads them by
            // those same indices, so reordering them here needs the matching change there.
            pManager.AddIntegerParameter("VerticalFaces","VF","Number of vertical faces up the sphere",GH_ParamAccess.item,4);
            pManager.AddIntegerParameter("AroundFaces","AF","Number of faces around the sphere",GH_ParamAccess.item,8);

            pManager[0].Optional = false;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager){
            pManager.AddGeometryParameter("OutputTSpline", "TS", "Output T-Spline", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA){
            // Get the input sphere as a surface
            Surface inputSphereSurface = null;
            if (!DA.GetData<Surface>(0, ref inputSphereSurface)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input sphere surface");
                return;
            }

            Sphere inputSphere;
            // A surface that is not recognized as a sphere ends the solve with an error before the
            // face counts are read.
            if (!inputSphereSurface.TryGetSphere(out inputSphere))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input surface was not recognized as a sphere");
                return;
            }

            int vFaces = 4;
            int aFaces = 8;

            // The fallback assignments restore the values set above, so a count from the input is
            // used only when GetData succeeds.
            if(!DA.GetData<int>(1, ref vFaces)){
                vFaces = 4 ; // Default value if you have optional inputs
            }
            if (!DA.GetData<int>(2, ref aFaces))
            {
                aFaces = 8 ; // Default value if you have optional inputs
            }

            // Build the sphere
            Surf zSphere = Util.buildSphere(
                        Convert.toTsPlane(inputSphere.EquitorialPlane),
                        Convert.toPoint4d(new Point3d(0, 0, 0)),
                        inputSphere.Radius,
                        aFaces,
                        vFaces,
                        false, false, false, false,
                        1, false);

            // An invalid sphere produces an error and no output; the message points to the history
            // window for the cause.
            if (!zSphere.isValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "buildSphere error.  It might be an internal error, or it could be a licensing error.  Check the history window.");
                return;
            }

            // Set the tspline as the solution
            DA.SetData(0, new TSplineGoo(zSphere));
        }
    }
}
