/*
 * Moves chosen parts of a T-Spline by per-part transforms. SolveInstance reads the input surface
 * and collects grip, vertex, edge and face indices into one list of Topo targets. It then matches
 * the transform list to that target list and hands both to GHUtil, in either local UVN space or
 * world space. The surface is output even when the transform call reports failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PriroTraGH.Properties;

using Rhino.Geometry;
using Grasshopper.Kernel;

using PriroTra;

using Convert = PriroTraGH.Convert;

namespace PriroTraGH
{
    public class ComponentTransform : GH_Component
    {
        public ComponentTransform()
            : base("tsTransform", "tsX",
                "Transform PriroTra components",
                "PriroTra", "Modify")
        {
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{A1879C90-9AFE-4C6F-B036-B9FA97EA63C6}"); }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.tstransform; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("InTSpline", "TS",
               "Input T-Spline", GH_ParamAccess.item);

            pManager.AddBooleanParameter("UVN", "uvn",
               "Whether to apply the transform in local UVN space", GH_ParamAccess.item, true);

            pManager.AddIntegerParameter("Grips", "gs",
               "Grips indexes to transform", GH_ParamAccess.list);

            pManager.AddIntegerParameter("Verts", "vs",
               "Verts indexes to transform", GH_ParamAccess.list);

            pManager.AddIntegerParameter("Edges", "es",
               "Edges indexes to transform", GH_ParamAccess.list);

            pManager.AddIntegerParameter("Faces", "fs",
               "Faces indexes to transform", GH_ParamAccess.list);

            pManager.AddTransformParameter("Xforms", "Xs",
               "Transformation to apply", GH_ParamAccess.list);

            pManager[0].Optional = false;
            pManager[1].Optional = false;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = false;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("OutputTSpline", "TS",
               "Output T-Spline", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            TSplineGoo goo = new TSplineGoo();
            if (!DA.GetData("InTSpline", ref goo))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
                return;
            }
            if (!goo.IsValid) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
                return;
            }

            // Targets are built on, and transforms applied to, the surface returned by duplicate()
            // rather than goo.Value, and that same object is what gets output.
            Surf ts = goo.Value.duplicate();

            bool uvn = true;
            DA.GetData("UVN", ref uvn);

            // Targets are collected in a fixed order: all grips, then verts, then edges, then
            // faces, each group in input order. A transform list with several entries must follow
            // this same order.
            List<Topo> targets = new List<Topo>();
            List<int> indexList = new List<int>();

            // indexList is reused for each group, so it is cleared before every read; otherwise
            // earlier indices would be added again under the next type.
            indexList.Clear();
            if (DA.GetDataList("Grips", indexList))
            {
                foreach (int index in indexList)
                {
                    targets.Add(new Topo(ts, index, Topo.TopoType.T_GRIP));
                }
            }

            indexList.Clear();
            if (DA.GetDataList("Verts", indexList))
            {
                foreach (int index in indexList)
                {
                    targets.Add(new Topo(ts, index, Topo.TopoType.T_VERT));
                }
            }

            indexList.Clear();
            if (DA.GetDataList("Edges", indexList))
            {
                foreach (int index in indexList)
                {
                    targets.Add(new Topo(ts, index, Topo.TopoType.T_EDGE));
                }
            }

            indexList.Clear();
            if (DA.GetDataList("Faces", indexList))
            {
                foreach (int index in indexList)
                {
                    targets.Add(new Topo(ts, index, Topo.TopoType.T_FACE));

                }
            }

            List<Transform> transforms = new List<Transform>();
            // Transforms are read by position while the other inputs are read by name; both forms
            // must stay in step with RegisterInputParams.
            if (!DA.GetDataList(6, transforms))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get transforms");
                return;
            }

            bool success = false;
            // A single transform is copied to every target: with 3 targets and 1 transform the
            // list becomes 3 copies. With exactly one target nothing is copied. With no targets
            // the loop adds nothing, leaving 0 targets against 1 transform, which the next check
            // rejects.
            if (targets.Count != 1 && transforms.Count == 1)
            {
                Transform xform = transforms[0];
                while (transforms.Count < targets.Count)
                {
                    transforms.Add(xform);
                }
            }

            // After copying, target i receives transform i. Any other mismatch, such as 4 targets
            // and 2 transforms, stops the solve with an error and no output.
            if (targets.Count != transforms.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The number of transforms didn't match the number of items to transform");
                return;
            }

            // The UVN flag chooses between the two GHUtil calls. It defaults to true, so
            // transforms are applied in local space unless it is switched off.
            if (uvn)
            {
                success = GHUtil.transformComponentsUVN(ts, targets, transforms);
            }
            else
            {
                success = GHUtil.transformComponentsWorld(ts, targets, transforms);
            }

            // A failed transform only adds an error message; execution continues and the
            // duplicated surface is still output.
            if (!success)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error while transforming");
            }

            TSplineGoo outGoo = new TSplineGoo(ts);
            DA.SetData(0, outGoo);
        }
    }
}
