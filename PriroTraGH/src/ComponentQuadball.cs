/*
 * Grasshopper component that turns a spherical input surface into a T-spline quadball.
 * SolveInstance reads the surface and requires TryGetSphere to recognize it as a sphere. From that
 * sphere it keeps only the equatorial plane and the radius. These go, with the span count (4 by
 * default), and a zero origin point to Util.buildQuadball. The result is output only if it reports
 * itself valid.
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
    public class ComponentQuadball : GH_Component
    {
        public ComponentQuadball() : base("tsQuadball", "tsQuadball", "Create a quadball", "PriroTra", "Generate"){}

        public override Guid ComponentGuid { get { return new Guid("{7EF8A191-020F-4551-B92D-14413A6A24F0}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.prim_quadball; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager){
            // Any surface can be connected here; SolveInstance rejects a surface that does not
            // resolve to a sphere.
            pManager.AddSurfaceParameter("Quadball","S","Input quadball",GH_ParamAccess.item);
            pManager.AddIntegerParameter("Spans","F","Number of spans in each dimension",GH_ParamAccess.item,4);
            pManager[0].Optional = false;
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager){
            pManager.AddGeometryParameter("OutputTSpline", "TS", "Output T-Spline", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA){
            // Get the input sphere as a surface
            Surface inputSphereSurface = null;
            if (!DA.GetData<Surface>(0, ref inputSphereSurface)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input quadball surface");
                return;
            }

            Sphere inputSphere;
            // After this check only the sphere's equatorial plane and radius are used; nothing
            // else from the input surface reaches the builder.
            if (!inputSphereSurface.TryGetSphere(out inputSphere))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input surface was not recognized as a quadball");
                return;
            }

            int spans = 4;

            // A missing spans value leaves 4, the same as the registered default.
            if(!DA.GetData<int>(1, ref spans)){
                spans = 4 ; // Default value if you have optional inputs
            }

            // Build the quadball
            Surf zSphere = Util.buildQuadball(
                        Convert.toTsPlane(inputSphere.EquitorialPlane),
                        Convert.toPoint4d(new Point3d(0, 0, 0)),
                        inputSphere.Radius,
                        spans,
                        false, false, false, false,
                        1, false);

            // An invalid quadball produces an error and leaves the output unset; the message
            // points to the history window for the cause.
            if (!zSphere.isValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "buildQuadball error.  It might be an internal error, or it could be a licensing error.  Check the history window.");
                return;
            }

            // Set the tspline as the solution
            DA.SetData(0, new TSplineGoo(zSphere));
        }
    }
}
