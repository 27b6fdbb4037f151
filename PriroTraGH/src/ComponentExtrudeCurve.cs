using System;
using System.Collections.Generic;
using System.Linq;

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
    /// <summary>
    /// Grasshopper component that turns a single curve into a T-Spline and also returns the edge
    /// indices along the curve and along the new rim opposite it.
    /// </summary>
    public class ComponentExtrudeCurve : GH_Component
    {
        public ComponentExtrudeCurve() : base("tsExtrudeCurve", "tsExCurve", "Extrude a curve to a T-Spline", "PriroTra", "Generate") {}

        public override Guid ComponentGuid { get { return new Guid("{2E8FB507-EBF7-46E9-9E0E-EDE75C5BC27A}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tsextrudecurve; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager){
            pManager.AddCurveParameter("Curve","C","Input Curves",GH_ParamAccess.item);
            pManager[0].Optional = false;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager){
            pManager.AddGeometryParameter("OutputTSpline", "TS", "Output T-Spline", GH_ParamAccess.item);
            // The two edge lists hold integer edge indices of the output surface, not geometry, so
            // they only mean something together with output TS.
            pManager.AddIntegerParameter("CurveEdges","CE","Edges that correspond to the curve",GH_ParamAccess.list);
            pManager.AddIntegerParameter("NewRimEdges","NE","Edges that form the new rim of the surface, opposite the curve edges",GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA){

            // Copy all the inputs
            Curve inputCurve = null;

            // Get the basic inputs
            if (!DA.GetData<Curve>(0,ref inputCurve)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input curves");
                return;
            }

            // create a pointer to the native curve
            IntPtr nativeCurvePointer = Rhino.Runtime.Interop.NativeGeometryConstPointer(inputCurve);

            // Create ref parameters for extrudeCurve below
            Edge[] curveEdges = null;
            // Both arrays are filled by extrudeCurve through ref, and the loops below read them
            // without a null check.
            Edge[] nrimEdges = null;

            // Use extrudeCurve - always creates a surface from a single input curve
            Surf zOutputSurface = Util.extrudeCurve(nativeCurvePointer, ref curveEdges, ref nrimEdges);

            // Wrap in goo and build integer arrays
            TSplineGoo zOutputSurfaceGoo = new TSplineGoo(zOutputSurface);
            // The indices are copied out because Edge objects cannot be sent through an integer
            // output.
            List<int> curveEdgesIndices = new List<int>();
            List<int> nrimEdgesIndices = new List<int>();
            foreach (Edge e in curveEdges){
                curveEdgesIndices.Add(e.index);
            }
            foreach (Edge e in nrimEdges){
                nrimEdgesIndices.Add(e.index);
            }

            // Save to outputs
            DA.SetData(0, zOutputSurfaceGoo);
            // Each list keeps the order in which extrudeCurve returned its edges.
            DA.SetDataList(1, curveEdgesIndices);
            DA.SetDataList(2, nrimEdgesIndices);
        }
    }
}
