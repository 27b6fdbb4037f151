/*
 * Extrudes the T-spline faces picked by input curves and moves each extruded face along its curve.
 * Each curve's start point selects the closest face of a duplicated surface. The selected faces
 * are then extruded together or one at a time, according to the Combined flag. After that, each
 * face is translated by the vector from its curve's start to its end, and the result is output as
 * a new TSplineGoo.
 */
using System;
using System.Collections.Generic;
using System.Linq; // to have access to .First on lists
using System.Runtime.InteropServices;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types; // has GH_Number, GH_Integer, GH_Boolean

using Rhino; // has doc for RhinoDoc
using Rhino.Geometry; // has Plane class

namespace PriroTraGH
{
    public class ComponentExtrude : GH_Component
    {
        public ComponentExtrude()
            : base("tsExtrude", "tsEx", "PriroTra extrude", "PriroTra", "Modify")
        {
        }
				
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
            pManager.AddCurveParameter("InCurves", "C", "Input Curves", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Combined", "cmb", "Whether to extrude the faces together or one at a time", GH_ParamAccess.item, true);
            pManager[0].Optional = false;
            pManager[1].Optional = false;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("OutputTSpline", "TS", "Output T-Spline", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
			TSplineGoo ghTSpline = new TSplineGoo();
			if (!DA.GetData<TSplineGoo>(0, ref ghTSpline))
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to get input T-Spline");
				return;
			}

			if (!ghTSpline.IsValid)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input mesh is not valid (failed .IsValid())");
				return;
			}

			List<Curve> curves = new List<Curve>();
			if (!DA.GetDataList<Curve>(1, curves))
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to get input curves");
				return;
			}

			bool combined = true;
			if (!DA.GetData<bool>(2, ref combined)) { combined = true; }

			// The extrusion and the moves below act on this duplicate rather than directly on
			// ghTSpline.Value.
			PriroTra.Surf TSobj = ghTSpline.Value.duplicate();

			// build list of faces to extrude
			List<PriroTra.Face> faces = new List<PriroTra.Face>();
			// faces[i] belongs to curves[i], and the move loop below relies on that alignment. If
			// two curves start nearest the same face, that face is listed twice.
			foreach (Curve c in curves)
			{
				PriroTra.Face newFace = TSobj.getClosestFace(Convert.toPoint4d(c.PointAtStart));
				faces.Add(newFace);
			}
			PriroTra.BaseUtil.extrudeFaces(TSobj, faces, combined);

			// move faces
			List<PriroTra.Topo> extrudedTopo = new List<PriroTra.Topo>();
			List<Transform> xforms = new List<Transform>();
			for (int i = 0; i < curves.Count; i++)
			{
				Curve cur = curves[i];
				// This is the translation vector. For example, a curve from (0,0,0) to (0,0,2)
				// gives diff (0,0,2), which moves its face 2 units along world Z.
				Vector3d diff = cur.PointAtEnd - cur.PointAtStart;
				PriroTra.Face curFace = faces[i];
				extrudedTopo.Add(new PriroTra.Topo(TSobj, curFace.index, PriroTra.Topo.TopoType.T_FACE));
				// This builds a translation only; zero rotations and scale factors of 1 leave
				// rotation and scale unchanged.
				xforms.Add(GHUtil.makeWorldTransform(diff.X, diff.Y, diff.Z, 0, 0, 0, 1, 1, 1));
			}
			
			// All faces are moved in one call after the loop, with extrudedTopo[i] paired to
			// xforms[i].
			GHUtil.transformComponentsWorld(TSobj, extrudedTopo, xforms);

			TSplineGoo outTSpline = new TSplineGoo(TSobj);
			DA.SetData(0, outTSpline);
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("{BF7A69DA-5741-4a39-B211-C59D1E8B070B}"); }
		}

		protected override System.Drawing.Bitmap Icon
		{
			get { return Properties.Resources.tsextrude; }
		}
    }
}
