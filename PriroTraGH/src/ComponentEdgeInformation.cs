/*
 * Grasshopper component that reports, for chosen edges of a T-spline, the following: a frame point
 * with U, V and N vectors, the edge index, the border and manifold flags, and a straight line
 * between the edge's two vertices. SolveInstance validates the input. It then uses the supplied
 * edge indices or, when none are given, every edge of the surface. All frames come from one
 * getUVNFrames call and are paired with the edges by position. So the eight output lists run in
 * parallel, and item i of each describes the same edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// Grasshopper Components
using Grasshopper.Kernel;
using Rhino.Geometry;
using PriroTra;

namespace PriroTraGH
{
    public class ComponentEdgeInformation : GH_Component
    {
        public ComponentEdgeInformation() : base("tsEdgeInfo", "tseinfo", "PriroTra edge information.", "PriroTra", "Info") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager){
            pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
            // An optional list; leaving it unconnected selects every edge of the surface.
            pManager.AddIntegerParameter("Edges", "es", "T-Spline edge indexes", GH_ParamAccess.list);

            pManager[0].Optional = false;
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager){
            pManager.AddPointParameter("EdgePoint", "P", "Edge point", GH_ParamAccess.list);
            pManager.AddVectorParameter("U", "U", "Edge U vector", GH_ParamAccess.list);
            pManager.AddVectorParameter("V", "V", "Edge V vector", GH_ParamAccess.list);
            pManager.AddVectorParameter("N", "N", "Edge normal vector", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Index", "idx", "Output edge indices", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Border", "brd", "Whether the edge is on the border", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Manifold", "man", "Whether the edge is manifold", GH_ParamAccess.list);
            pManager.AddLineParameter("Line", "line", "The edge as a line", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA){
            TSplineGoo tsGoo = new TSplineGoo();
            if (!DA.GetData<TSplineGoo>(0, ref tsGoo)){
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
                return;
            }

            if (!tsGoo.IsValid){
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
                return;
            }

            Surf sInput = tsGoo.Value;
            List<Edge> es = new List<Edge>();
            List<int> edgeindices = new List<int>();

            // Get the edges
            if (DA.GetDataList<int>(1,edgeindices)){
                // Each index becomes an Edge on the input surface in the order given, and
                // duplicates are kept, so an index listed twice gives two identical rows in every
                // output.
                foreach (int edgeindex in edgeindices){
                    es.Add(new Edge(sInput, edgeindex));
                }
            }
            else{
                // Without an index list, the edges come from getAllEdges and keep that order.
                es = new List<Edge>(sInput.getAllEdges());
            }

            // Add information for each edge
            List<Point3d> eps = new List<Point3d>();
            List<Vector3d> epu = new List<Vector3d>();
            List<Vector3d> epv = new List<Vector3d>();
            List<Vector3d> epn = new List<Vector3d>();
            List<int> eindex = new List<int>();
            List<bool> ebrd = new List<bool>();
            List<bool> eman = new List<bool>();
            List<Line> eline = new List<Line>();
            // One batched call returns the frames, and the loop below reads uvn[i] for es[i], so
            // it relies on the result having the same length and order as es.
            UVNFrame[] uvn = sInput.getUVNFrames(es.ToArray());
            for (int i = 0; i < es.Count; i++){
                Edge e = es[i];
                UVNFrame frame = uvn[i];
                eps.Add(Convert.toPoint3d(frame.P));
                epu.Add(Convert.toVector3d(frame.U));
                epv.Add(Convert.toVector3d(frame.V));
                epn.Add(Convert.toVector3d(frame.N));
                eindex.Add(e.index);
                ebrd.Add(e.isOnBorder);
                eman.Add(e.isManifold);
                // The line is a straight segment from the getVert(true) vertex point to the
                // getVert(false) vertex point.
                eline.Add(new Line(Convert.toPoint3d(e.getVert(true).getVertPoint()),Convert.toPoint3d(e.getVert(false).getVertPoint())));
            }
            
            // These output indices match RegisterOutputParams: 0 point, 1 U, 2 V, 3 N, 4 index, 5
            // border, 6 manifold, 7 line.
            DA.SetDataList(0, eps);
            DA.SetDataList(1, epu);
            DA.SetDataList(2, epv);
            DA.SetDataList(3, epn);
            DA.SetDataList(4, eindex);
            DA.SetDataList(5, ebrd);
            DA.SetDataList(6, eman);
            DA.SetDataList(7, eline);
        }

        public override Guid ComponentGuid { get { return new Guid("{C8D97E6D-AA14-44BC-9B6B-60C3D5F10C63}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tsedgeinfo; } }

    }
}
