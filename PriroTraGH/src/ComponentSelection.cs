/*
 * Applies a named selection operation to lists of grip, edge and face indices on a T-Spline.
 * SolveInstance converts the three index lists into grip, edge and face objects of the input
 * surface and applies the chosen Selection method the requested number of times. It then turns the
 * results back into index lists. Each pass works on the previous pass's result, so growing twice
 * grows from the once-grown selection. The operation is chosen by exact, case-sensitive string
 * comparison against the names listed in the error message.
 */
using System;
using System.Collections.Generic;

using PriroTraGH.Properties;

using Grasshopper.Kernel;

using PriroTra;

using Convert = PriroTraGH.Convert;

namespace PriroTraGH
{
    public class ComponentSelection : GH_Component
    {
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{E17B5047-2F9B-4604-A10D-3D97D001B7B0}"); }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.tsselection; }
        }

        public ComponentSelection()
            : base("tsSelection", "tsSelection",
                "Modifies the selection in various ways",
                "PriroTra", "Decompose")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("InTSpline", "TS",
               "Input T-Spline", GH_ParamAccess.item);

            pManager.AddTextParameter("Operation", "Op",
               "Selection operation to perform", GH_ParamAccess.item);

            pManager.AddIntegerParameter("Iterations", "N",
               "Number of times to apply the operation", GH_ParamAccess.item, 1);

            // Empty default lists let any of the three selections be left unconnected; the
            // operation then runs on an empty list for that kind.
            pManager.AddIntegerParameter("Grips", "Gs",
               "Input grip selections", GH_ParamAccess.list, new List<int>());

            pManager.AddIntegerParameter("Edges", "Es",
               "Input edge selections", GH_ParamAccess.list, new List<int>());

            pManager.AddIntegerParameter("Faces", "Fs",
               "Input face selections", GH_ParamAccess.list, new List<int>());

            pManager[0].Optional = false;
            pManager[1].Optional = false;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }



        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Grips", "Gs",
               "Output Grips", GH_ParamAccess.item);

            pManager.AddIntegerParameter("Edges", "Es",
               "Output Edges", GH_ParamAccess.item);

            pManager.AddIntegerParameter("Faces", "Fs",
               "Output Faces", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            TSplineGoo goo = null;
            // A failed read returns here, before goo is dereferenced for IsValid.
            if (!DA.GetData(0, ref goo))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
                return;
            }
            if (!goo.IsValid) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid)");
                return;
            }

            string operation = "";
            // Inputs in this method are looked up by name, so these strings must stay equal to the
            // names registered above. When the operation can't be read, the solve carries on with
            // the empty string, which matches none of the branches below.
            if (!DA.GetData<string>("Operation", ref operation))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input operation not valid");
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please try one of the valid functions: grow, shrink, selectLoop, loopGrow, loopShrink, selectRange, selectRing, ringGrow, ringShrink, translateSelectionNorth, translateSelectionSouth, translateSelectionEast, translateSelectionWest, convertSelection");
            }

            Surf ts = goo.Value;


            int iterations = 1;
            // Iterations stays 1 if unread. With 0 or a negative count the loop body never runs,
            // and the input selections are output unchanged after the round trip through objects
            // and back to indices.
            DA.GetData<int>("Iterations", ref iterations);

            List<int> gripIndices = new List<int>();
            List<int> edgeIndices = new List<int>();
            List<int> faceIndices = new List<int>();
            DA.GetDataList<int>("Grips", gripIndices);
            DA.GetDataList<int>("Edges", edgeIndices);
            DA.GetDataList<int>("Faces", faceIndices);

            List<Grip> grips = Convert.toGripList(ts, gripIndices);
            List<Edge> edges = Convert.toEdgeList(ts, edgeIndices);
            List<Face> faces = Convert.toFaceList(ts, faceIndices);

            // Records whether the unknown-operation error has already been added, so it appears
            // once rather than once per iteration.
            bool first = true;
            for (int i = 0; i < iterations; i++)
            {
                if (operation == "grow")
                {
                    grips = Selection.grow(grips);
                    edges = Selection.grow(edges);
                    faces = Selection.grow(faces);
                }
                else if (operation == "shrink")
                {
                    grips = Selection.shrink(grips);
                    edges = Selection.shrink(edges);
                    faces = Selection.shrink(faces);
                }
                else if (operation == "selectLoop")
                {
                    grips = Selection.selectLoop(grips);
                    edges = Selection.selectLoop(edges);
                    faces = Selection.selectLoop(faces);
                }
                else if (operation == "loopGrow")
                {
                    grips = Selection.loopGrow(grips);
                    edges = Selection.loopGrow(edges);
                    faces = Selection.loopGrow(faces);
                }
                else if (operation == "loopShrink")
                {
                    grips = Selection.loopShrink(grips);
                    edges = Selection.loopShrink(edges);
                    faces = Selection.loopShrink(faces);
                }
                else if (operation == "selectRange")
                {
                    grips = Selection.selectRange(grips);
                    edges = Selection.selectRange(edges);
                    faces = Selection.selectRange(faces);
                }
                else if (operation == "selectRing")
                {
                    // The ring operations only change edges; grips and faces pass through each
                    // iteration untouched.
                    edges = Selection.selectRing(edges);
                }
                else if (operation == "ringGrow")
                {
                    edges = Selection.ringGrow(edges);
                }
                else if (operation == "ringShrink")
                {
                    edges = Selection.ringShrink(edges);

                }else if (operation == "translateSelectionNorth"){
                    // Directions map to the codes North 0, East 1, South 2 and West 3, and the
                    // same code is applied to all three kinds.
                    grips = Selection.translateSelection(0, grips);
                    edges = Selection.translateSelection(0, edges);
                    faces = Selection.translateSelection(0, faces);

                }
                else if (operation == "translateSelectionSouth")
                {
                    grips = Selection.translateSelection(2, grips);
                    edges = Selection.translateSelection(2, edges);
                    faces = Selection.translateSelection(2, faces);

                }
                else if (operation == "translateSelectionEast")
                {
                    grips = Selection.translateSelection(1, grips);
                    edges = Selection.translateSelection(1, edges);
                    faces = Selection.translateSelection(1, faces);
                }
                else if (operation == "translateSelectionWest")
                {
                    grips = Selection.translateSelection(3, grips);
                    edges = Selection.translateSelection(3, edges);
                    faces = Selection.translateSelection(3, faces);

                }
                else if (operation == "convertSelection")
                {
                    // These conversions run in sequence, and each one sees the lists as already
                    // updated. Edges are computed from the new grips, and faces from the new grips
                    // and new edges, so reordering these lines changes the result.
                    grips = Selection.convertSelectionToGrips(grips, edges, faces);
                    edges = Selection.convertSelectionToEdges(grips, edges, faces);
                    faces = Selection.convertSelectionToFaces(grips, edges, faces);

                }
                else
                {
                    if (first)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input operation not valid");
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please try one of the valid functions: grow, shrink, selectLoop, loopGrow, loopShrink, selectRange, selectRing, ringGrow, ringShrink, translateSelectionNorth, translateSelectionSouth, translateSelectionEast, translateSelectionWest, convertSelection");
                        first = false;
                    }
                }
            }

            // Results leave as integer index lists in the same grip, edge and face order as the
            // inputs.
            DA.SetDataList(0, Convert.toIntList(grips));
            DA.SetDataList(1, Convert.toIntList(edges));
            DA.SetDataList(2, Convert.toIntList(faces));

        }
    }
}
