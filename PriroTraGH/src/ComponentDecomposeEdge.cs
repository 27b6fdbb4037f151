/*
 * Grasshopper component that sorts every edge of an input T-spline into four lists of indices: all
 * edges, non-manifold edges, border edges and inner edges. SolveInstance unwraps the TSplineGoo
 * and stops with an error if it is missing or invalid. It then walks getAllEdges once and adds
 * each edge's index to every list that edge belongs to. Border and inner do not overlap and
 * together cover all edges, while the non-manifold list can overlap both.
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
    public class ComponentDecomposeEdge : GH_Component
    {
        public ComponentDecomposeEdge() : base("tsDecomposeEdge", "tsdedge", "PriroTra split edges into categories.", "PriroTra", "Decompose") {}

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
            // A required input; if no value can be read, the solve ends with an error before any
            // edge is visited.
            pManager[0].Optional = false;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("OutputAll", "A", "All edge indices", GH_ParamAccess.list);
            pManager.AddIntegerParameter("OutputNonmanifold", "N", "Nonmanifold edge indices", GH_ParamAccess.list);
            pManager.AddIntegerParameter("OutputBorder", "B", "Border edge indices", GH_ParamAccess.list);
            pManager.AddIntegerParameter("OutputInner", "I", "Inner edge indices", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            TSplineGoo tsIn = new TSplineGoo();
            if (!DA.GetData<TSplineGoo>(0, ref tsIn))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
                return;
            }

            if (!tsIn.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
                return;
            }

            Surf input = tsIn.Value;
            Edge[] allEdges = input.getAllEdges();

            // Create outputs
            List<int> outputAll = new List<int>();
            List<int> outputNonman = new List<int>();
            List<int> outputBrd = new List<int>();
            List<int> outputInner = new List<int>();

            // All lists are filled in getAllEdges order, so output A keeps that order and the
            // other three are subsequences of it.
            foreach (Edge e in allEdges)
            {
                // Set all edges output
                outputAll.Add(e.index);

                // Check manifoldity
                if (!(e.isManifold))
                {
                    outputNonman.Add(e.index);
                }

                // Check border / inner
                if(e.isOnBorder){
                    // Each edge goes to exactly one of border or inner; for example, 12 edges with
                    // 8 on the border give 8 indices in B and 4 in I.
                    outputBrd.Add(e.index);
                }
                else
                {
                    outputInner.Add(e.index);
                }
            }

            // Set the outputs
            DA.SetDataList(0, outputAll);
            // These output indices match RegisterOutputParams: 0 all, 1 non-manifold, 2 border, 3
            // inner.
            DA.SetDataList(1, outputNonman);
            DA.SetDataList(2, outputBrd);
            DA.SetDataList(3, outputInner);
        }

        public override Guid ComponentGuid { get { return new Guid("{4098156D-8E56-447A-96F3-0F822C36A20B}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tsedgedecomp; } }
        
    }
}
