/*
 * Reports, for a T-Spline and an optional list of face indices, each face's UVN frame (point plus
 * U, V and N vectors), its index, its edge count and its side count. These come out as seven
 * parallel output lists. SolveInstance reads and checks the input surface, then builds the face
 * list either from the given indices or from every face of the surface. It asks the surface for
 * all frames in one call and walks faces and frames together, so entry i of every output describes
 * the same face.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PriroTra;
using Rhino.Geometry;

using Grasshopper;
using Grasshopper.Kernel;
using Convert = PriroTraGH.Convert;

using TSFace = PriroTra.Face;

namespace PriroTraGH
{
    public class ComponentFaceInformation : GH_Component
    {
        public ComponentFaceInformation()
            : base("tsFaceInfo", "tsfinfo",
              "PriroTra face information.",
              "PriroTra", "Info")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("InTSpline", "TS",
               "Input T-Spline", GH_ParamAccess.item);

            pManager.AddIntegerParameter("Faces", "fs",
               "T-Spline face indexes", GH_ParamAccess.list);

            // The T-Spline is required; the face list may be left empty, in which case every face
            // of the surface is reported.
            pManager[0].Optional = false;
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("FacePoint", "P", "Face point", GH_ParamAccess.list);
            pManager.AddVectorParameter("U", "U", "Face U vector", GH_ParamAccess.list);
            pManager.AddVectorParameter("V", "V", "Face V vector", GH_ParamAccess.list);
            pManager.AddVectorParameter("N", "N", "Face normal vector", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Index", "idx", "Output face indices", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Valence", "val", "The number of edges or verts on the face", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Sides", "sides", "The number of parametric sides on the face", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            TSplineGoo goo = new TSplineGoo();
            if (!DA.GetData(0, ref goo))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
                return;
            }
            // A goo that was read but fails IsValid stops the solve with an error, so none of the
            // outputs are set.
            if (!goo.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
                return;
            }

            PriroTra.Surf ts = goo.Value;

            List<TSFace> faces = new List<TSFace>();
            List<int> indexList = new List<int>();
            // Indices are wrapped as given, keeping their input order and any repeats: input 3, 3,
            // 0 yields three entries in every output, face 3 twice and then face 0. When
            // GetDataList reports failure, as with nothing connected, every face from getAllFaces
            // is used instead.
            if (DA.GetDataList(1, indexList))
            {
                foreach (int val in indexList)
                {
                    faces.Add(new TSFace(ts, val));
                }
            }
            else
            {
                faces = new List<TSFace>(ts.getAllFaces());
            }

            List<Rhino.Geometry.Point3d> facePointList = new List<Rhino.Geometry.Point3d>();
            List<Rhino.Geometry.Vector3d> uList = new List<Rhino.Geometry.Vector3d>();
            List<Rhino.Geometry.Vector3d> vList = new List<Rhino.Geometry.Vector3d>();
            List<Rhino.Geometry.Vector3d> nList = new List<Rhino.Geometry.Vector3d>();
            List<int> faceIndexList = new List<int>();
            List<int> faceValenceList = new List<int>();
            List<int> faceSideCount = new List<int>();

            // Frames are requested once for the whole array and then indexed by i, so the loop
            // relies on frames[i] belonging to faces[i].
            UVNFrame[] frames = ts.getUVNFrames(faces.ToArray());
            for (int i = 0; i < faces.Count; i++)
            {
                TSFace face = faces[i];
                UVNFrame frame = frames[i];
                
                facePointList.Add(Convert.toPoint3d(frame.P));
                uList.Add(Convert.toVector3d(frame.U));
                vList.Add(Convert.toVector3d(frame.V));
                nList.Add(Convert.toVector3d(frame.N));
                faceIndexList.Add(face.index);
                // Valence is the length of the face's edge array, so a face bordered by four edges
                // reports 4.
                faceValenceList.Add(face.getAllEdges().Length);
                // The side count comes from getSideCount and is output separately from valence,
                // matching the distinction the output descriptions draw between edges and
                // parametric sides.
                faceSideCount.Add(face.getSideCount());
            }

            // Output indices 0 to 6 follow the order of the RegisterOutputParams calls, so the two
            // must be changed together.
            DA.SetDataList(0, facePointList);
            DA.SetDataList(1, uList);
            DA.SetDataList(2, vList);
            DA.SetDataList(3, nList);
            DA.SetDataList(4, faceIndexList);
            DA.SetDataList(5, faceValenceList);
            DA.SetDataList(6, faceSideCount);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.tsfaceinfo;
            }
        }
        

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{04EC1054-DDC3-4710-A4D9-2224AC988197}"); }
        }
    }
}
