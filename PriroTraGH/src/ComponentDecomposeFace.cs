/*
 * Grasshopper component that classifies every face of an input T-spline in two ways, by its number
 * of sides and by whether it touches the border, and returns five lists of indices. SolveInstance
 * unwraps and validates the TSplineGoo, then visits each face from getAllFaces once. A face with
 * exactly four sides is regular, and any other side count makes it an n-gon. A face with at least
 * one border edge is a border face; otherwise it is inner. Each pair of categories splits the full
 * list, so every index appears in output A and in exactly one list of each pair.
 */
using System;
using System.Collections.Generic;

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
    public class ComponentDecomposeFace : GH_Component
    {
        public ComponentDecomposeFace() : base("tsDecomposeFace", "tsdface", "PriroTra split faces into categories.", "PriroTra", "Decompose") {}

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
            pManager[0].Optional = false;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("OutputAll", "A", "All face indices", GH_ParamAccess.list);
            pManager.AddIntegerParameter("OutputRegular", "R", "Regular face indices", GH_ParamAccess.list);
            pManager.AddIntegerParameter("OutputNGon", "N", "N-gon face indices", GH_ParamAccess.list);
            pManager.AddIntegerParameter("OutputBorder", "B", "Border face indices", GH_ParamAccess.list);
            pManager.AddIntegerParameter("OutputInner", "I", "Inner face indices", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            TSplineGoo tsIn = new TSplineGoo();
            if (!DA.GetData<TSplineGoo>(0, ref tsIn))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
                return;
            }

            // An invalid T-spline ends the solve before any face is read.
            if (!tsIn.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
                return;
            }

            Surf input = tsIn.Value;
            Face[] allFaces = input.getAllFaces();

            // Create outputs
            List<int> outputAll = new List<int>();
            List<int> outputReg = new List<int>();
            List<int> outputNgon = new List<int>();
            List<int> outputBrd = new List<int>();
            List<int> outputInner = new List<int>();

            // For example, a triangle that touches the border goes into A, N and B, while a
            // four-sided face with no border edge goes into A, R and I.
            foreach (Face f in allFaces)
            {
                // Set all faces output
                outputAll.Add(f.index);

                // Split into regular / ngon
                if (f.getSideCount() == 4)
                {
                    outputReg.Add(f.index);
                }
                else
                {
                    outputNgon.Add(f.index);
                }

                // Check border / inner
                Boolean hadBorderEdges = false;
                // The scan stops at the first border edge, because one is enough to mark the face
                // as a border face.
                foreach (Edge e in f.getAllEdges())
                {
                    if (e.isOnBorder) { 
                        hadBorderEdges = true; 
                        break; 
                    }
                }
                if(hadBorderEdges){
                    outputBrd.Add(f.index);
                }
                else
                {
                    outputInner.Add(f.index);
                }
            }

            // Set the outputs
            DA.SetDataList(0, outputAll);
            // These output indices follow RegisterOutputParams: 0 all, 1 regular, 2 n-gon, 3
            // border, 4 inner.
            DA.SetDataList(1, outputReg);
            DA.SetDataList(2, outputNgon);
            DA.SetDataList(3, outputBrd);
            DA.SetDataList(4, outputInner);
        }

        public override Guid ComponentGuid { get { return new Guid("{39245D3F-ECEB-4E16-BDFC-075A7B51ECAE}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tsfacedecomp; } }

    }
}
