/*
 * Grasshopper component that reports geometry and classification data for verts of a T-Spline.
 * SolveInstance turns the given indices, or every vert when none are given, into Vert objects. It
 * then asks the surface for all their UVN frames in one call and fills one list per output in step
 * with the vert list. Item i of each output therefore describes the same vert, in input order.
 */
namespace PriroTraGH {
    using Rhino.Geometry;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;

    using PriroTra;

    public class ComponentVertInformation : GH_Component {
        public ComponentVertInformation()
            : base("tsVertInfo", "tsvinfo",
            "PriroTra vert information.",
            "PriroTra", "Info") {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Verts", "vs", "T-Spline vert indexes", GH_ParamAccess.list);

            pManager[0].Optional = false;
            pManager[1].Optional = true;
        }
        /// <summary>
        /// SolveInstance writes the outputs by position, so this registration order has to match
        /// the indices passed to SetDataList.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddPointParameter("VertPoint", "P", "Vert point", GH_ParamAccess.list);
            pManager.AddVectorParameter("U", "U", "Vert U vector", GH_ParamAccess.list);
            pManager.AddVectorParameter("V", "V", "Vert V vector", GH_ParamAccess.list);
            pManager.AddVectorParameter("N", "N", "Vert normal vector", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Index", "idx", "Output vert indices", GH_ParamAccess.list);
            pManager.AddBooleanParameter("IsStar", "star", "Whether the vert is a star point", GH_ParamAccess.list);
            pManager.AddBooleanParameter("IsT", "t", "Whether the vert is a T-point", GH_ParamAccess.list);
            pManager.AddBooleanParameter("IsStar", "star", "Whether the vert is a star point", GH_ParamAccess.list);
            pManager.AddBooleanParameter("IsManifold", "man", "Whether the vert is manifold", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Valence", "val", "The number of edges or faces on the vert", GH_ParamAccess.list);
            pManager.AddIntegerParameter("FunctionalValence", "fval", "The functional valence of the face, taking T-points into account", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            var goo = new TSplineGoo();
            if (!DA.GetData(0, ref goo)) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
                return;
            }
            if (!goo.IsValid) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
                return;
            }
            Surf surf = goo.Value;

            List<Vert> verts = new List<Vert>();
            var inVerts = new List<int>();
            // GetDataList returns false when the optional list has no data, and only then are all
            // verts of the surface used. Given indices are wrapped as they are, with no isValid
            // check and with duplicates kept.
            if (DA.GetDataList(1, inVerts)) {
                foreach (int v in inVerts) {
                    verts.Add(new Vert(surf, v));
                }
            }
            else {
                verts = new List<Vert>(surf.getAllVerts());
            }

            var dataPoints = new List<Point3d>();
            var dataUVecs = new List<Vector3d>();
            var dataVVecs = new List<Vector3d>();
            var dataNVecs = new List<Vector3d>();

            var dataIdxs = new List<int>();
            var dataStars = new List<bool>();
            var dataTs = new List<bool>();
            var dataManifolds = new List<bool>();
            var dataValences = new List<int>();
            var dataFValences = new List<int>();
            // The frames come back as an array parallel to verts, so frames[ix] belongs to
            // verts[ix]. The P, U, V and N of that frame feed the first four outputs.
            UVNFrame[] frames = surf.getUVNFrames(verts.ToArray());

            for (int ix = 0; ix < verts.Count; ++ix) {
                Vert v = verts[ix];
                UVNFrame f = frames[ix];
                dataPoints.Add(Convert.toPoint3d(f.P));
                dataUVecs.Add(Convert.toVector3d(f.U));
                dataVVecs.Add(Convert.toVector3d(f.V));
                dataNVecs.Add(Convert.toVector3d(f.N));

                // The remaining values come straight from the Vert's own properties, not from the
                // frame.
                dataIdxs.Add(v.index);
                dataStars.Add(v.isStar);
                dataTs.Add(v.isTPoint);
                dataManifolds.Add(v.isManifold);
                dataValences.Add(v.valence);
                dataFValences.Add(v.functionalValence);

            }

            // Each SetDataList index is the position of an output registered above.
            DA.SetDataList(0, dataPoints);
            DA.SetDataList(1, dataUVecs);
            DA.SetDataList(2, dataVVecs);
            DA.SetDataList(3, dataNVecs);
            DA.SetDataList(4, dataIdxs);
            DA.SetDataList(5, dataStars);
            DA.SetDataList(6, dataTs);
            DA.SetDataList(7, dataStars);
            DA.SetDataList(8, dataManifolds);
            DA.SetDataList(9, dataValences);
            DA.SetDataList(10, dataFValences);
            
        }

        public override Guid ComponentGuid {
            get { return new Guid("{FA1000DE-8CA3-43D8-8727-F982357D57D1}"); }
        }
        protected override System.Drawing.Bitmap Icon {
            get { return PriroTraGH.Properties.Resources.tsvertinfo; }
        }
    }
}
