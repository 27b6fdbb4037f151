/*
 * Builds a T-Spline from a list of line segments. SolveInstance flattens each line into its two
 * endpoints and reads an optional maximum face valence and an optional snapping tolerance. It
 * passes all three to buildFromLines and outputs the result only when the returned surface reports
 * itself valid.
 */
using System;
using System.Collections.Generic;

using PriroTraGH;

using Rhino.Geometry;
using Grasshopper.Kernel;

using System.Drawing;
using TSSurf = PriroTra.Surf;

using Convert = PriroTraGH.Convert;

using PriroTra;

namespace PriroTraGH
{
    public class ComponentFromLines : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the ComponentFromLines class.
        /// </summary>
        public ComponentFromLines()
            : base("tsFromLines", "tsFromLines",
                "Converts a set of lines into a mesh",
                "PriroTra", "Generate")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L",
               "Input lines", GH_ParamAccess.list);

            // The defaults of 5 and 0.0001 registered here are repeated as the local starting
            // values in SolveInstance, so the two places need to stay in step.
            pManager.AddIntegerParameter("MaxFaceValence", "val",
                "Max Face Valence (number of edges on a face)",
                GH_ParamAccess.item, 5);

            pManager.AddNumberParameter("Tol", "tol",
                "Endpoint snapping tolerance",
                GH_ParamAccess.item, 0.0001);

            pManager[0].Optional = false;
            pManager[1].Optional = true;
            pManager[2].Optional = true;

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("OutputTSpline", "TS",
              "Output T-Spline", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> lineList = new List<Line>();
            // An empty line list is treated the same as a failed read, because no endpoints could
            // be built from it.
            if (!DA.GetDataList(0, lineList) || lineList.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input curves");
                return;
            }

            List<PriroTra.Point4d> points = new List<PriroTra.Point4d>();
            // Endpoints are appended in pairs, From then To, so line i occupies points 2i and
            // 2i+1; three lines give six points.
            for (int i = 0; i < lineList.Count; i++)
            {
                Line line = lineList[i];
                points.Add(Convert.toPoint4d(line.From));
                points.Add(Convert.toPoint4d(line.To));
            }

            int val = 5;
            double tol = .0001;
            // The return values are ignored, so when a read fails the local defaults above stay in
            // place.
            DA.GetData(1, ref val);
            DA.GetData(2, ref tol);
            TSSurf surf = PriroTra.Util.buildFromLines(points, val, tol);
            // The surface's isValid flag is the only failure signal checked here; an invalid
            // result gives an error and leaves the output unset.
            if (!surf.isValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "FromLines error.  It might be an internal error, or it could be a licensing error.  Check the history window.");
                return;
            }
            DA.SetData(0, new TSplineGoo(surf));
        }
        
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.tsfromlines;
            }
        }


        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{9DD7BE44-1464-4AAF-A992-9F432C351DFC}"); }
        }
    }
}
