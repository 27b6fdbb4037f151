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
    /// Grasshopper component that extrudes a copy of the input T-Spline along each curve in turn,
    /// starting from the face nearest each curve's start.
    /// </summary>
    public class ComponentExtrudeAlongCurve : GH_Component
    {
        public ComponentExtrudeAlongCurve() : base("tsExtrudeAlongCurve", "tsExAlongCurve", "PriroTra extrude along a curve", "PriroTra", "Modify") { }

        public override Guid ComponentGuid { get { return new Guid("{A39BF00D-46D9-4609-AE72-EEF35FB19626}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tsextrudealongcurve; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager){
            pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
            pManager.AddCurveParameter("InCurves","C","Input Curves",GH_ParamAccess.list);
            pManager.AddIntegerParameter("Segments", "segs", "Number of segments in extrusion", GH_ParamAccess.list);

            pManager[0].Optional = false;
            pManager[1].Optional = false;
            // All three inputs are list inputs, so a single solve handles any number of curves.
            pManager[2].Optional = false;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager){
            pManager.AddGeometryParameter("OutputTSpline", "TS", "Output T-Spline", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA){

            // Copy all the inputs
            TSplineGoo inputTSpline = new TSplineGoo();
            List< Curve> inputCurves = new List<Curve>();
            List< int> inputSegments = new List<int>();
            
            // Get the basic inputs
            if (!DA.GetData<TSplineGoo>(0,ref inputTSpline)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
                return;
            }

            // A goo that fails IsValid is rejected before it is duplicated.
            if (!inputTSpline.IsValid){
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
                return;
            }

            if(!DA.GetDataList<Curve>(1, inputCurves)){
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input curves");
                return;
            }

            if(!DA.GetDataList<int>(2, inputSegments)){
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input segments");
                return;
            }

            // Make sure the segments list is at least as long as the curves list
            if (inputSegments.Count == 0){ inputSegments.Add(1); }
            // Segment counts are padded with the last value. For example, curves {a,b,c} with
            // segments {3} become {3,3,3}, and an empty list becomes all 1.
            while (inputSegments.Count < inputCurves.Count){
                inputSegments.Add(inputSegments[inputSegments.Count - 1]);
            }


            // Create the output by duplicating the input and performing the extrusions
            Surf outputSurface = inputTSpline.Value.duplicate();
            List<Topo> firstTopo = new List<Topo>(); // To receive the face closest to the curve start
            for (int i = 0; i < inputCurves.Count; i++){
                 Curve currentCurve = inputCurves[i];
                 int currentSegment = inputSegments[i];

                // The closest face is searched again for every curve because earlier extrusions
                // change the surface and its faces.
                firstTopo.Clear();
                firstTopo.Add(new Topo(outputSurface, outputSurface.getClosestFace(Convert.toPoint4d(currentCurve.PointAtStart)).index, Topo.TopoType.T_FACE));

                // create a pointer to the native curve
                // This is a const pointer to the curve's native geometry; it is only used for the
                // call that follows and is not kept.
                IntPtr nativeCurvePointer = Rhino.Runtime.Interop.NativeGeometryConstPointer(currentCurve);

                    // Use extrudeAlongCurve
                    Util.extrudeAlongCurve(outputSurface, firstTopo, currentSegment, nativeCurvePointer);
            }

            // Wrap in goo
            TSplineGoo zOutputSurfaceGoo = new TSplineGoo(outputSurface);

            // Save to outputs
            DA.SetData(0, zOutputSurfaceGoo);
        }
    }
}
