/*
 * Sorts every vertex of an input T-spline into index lists: all vertices, regular ones, star
 * points, T-points, non-manifold ones, and border or inner ones. SolveInstance walks the array
 * from getAllVerts once and appends each vertex's index to every list whose test it passes. It
 * then writes the seven lists to outputs 0 to 6, in the order RegisterOutputParams declares them.
 * A missing or invalid input gives a warning and no output.
 */
using System;
using System.Collections.Generic;
using System.Linq; // to have access to .First on lists

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types; // has GH_Number, GH_Integer, GH_Boolean

using Rhino; // has doc for RhinoDoc

namespace PriroTraGH
{
	public class ComponentDecomposeVert : GH_Component
	{
		public ComponentDecomposeVert()
			: base("tsDecomposeVert", "tsdvert", "PriroTra split verts into categories.", "PriroTra", "Decompose")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
			pManager[0].Optional = false;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			// Every output is a list, so a T-spline with no vertices yields seven empty lists.
			pManager.AddIntegerParameter("OutputAll", "A", "All vert indices", GH_ParamAccess.list);
			pManager.AddIntegerParameter("OutputRegular", "R", "Regular vert indices", GH_ParamAccess.list);
			pManager.AddIntegerParameter("OutputStars", "S", "Star point vert indices", GH_ParamAccess.list);
			pManager.AddIntegerParameter("OutputT", "T", "T-point vert indices", GH_ParamAccess.list);
			pManager.AddIntegerParameter("OutputNonmanifold", "N", "Nonmanifold vert indices", GH_ParamAccess.list);
			pManager.AddIntegerParameter("OutputBorder", "B", "Border vert indices", GH_ParamAccess.list);
			pManager.AddIntegerParameter("OutputInner", "I", "Inner vert indices", GH_ParamAccess.list);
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

			PriroTra.Surf TSobj = ghTSpline.Value;
			PriroTra.Vert[] allVerts = TSobj.getAllVerts();

			List<int> allIdxs = new List<int>();
			List<int> regIdxs = new List<int>();
			List<int> starIdxs = new List<int>();
			List<int> tIdxs = new List<int>();
			List<int> nonManIdxs = new List<int>();
			List<int> borderIdxs = new List<int>();
			List<int> innerIdxs = new List<int>();

			bool regular;
			foreach (PriroTra.Vert v in allVerts)
			{
				// The star, T-point and non-manifold tests are independent, so one vertex can land
				// in several of those lists. It counts as regular only if it passes none of them.
				// For example, a vertex that is both a star and non-manifold goes to S and N but
				// not to R.
				regular = true;
				allIdxs.Add(v.index);

				if (v.isStar)
				{
					regular = false;
					starIdxs.Add(v.index);
				}

				if (v.isTPoint)
				{
					regular = false;
					tIdxs.Add(v.index);
				}

				if (!v.isManifold)
				{
					regular = false;
					nonManIdxs.Add(v.index);
				}

				if (regular)
				{
					regIdxs.Add(v.index);
				}

				bool isBorder = false;
				// One border edge is enough to mark the vertex as border, so the loop stops at the
				// first one. Every vertex ends up in exactly one of the border and inner lists.
				foreach (PriroTra.Edge e in v.getAllEdges())
				{
					if (e.isOnBorder == true)
					{
						isBorder = true;
						break;
					}
				}
				
				if (isBorder) { borderIdxs.Add(v.index); }
				else { innerIdxs.Add(v.index); }
			}

			// set outputs

			DA.SetDataList(0, allIdxs);
			DA.SetDataList(1, regIdxs);
			DA.SetDataList(2, starIdxs);
			DA.SetDataList(3, tIdxs);
			DA.SetDataList(4, nonManIdxs);
			DA.SetDataList(5, borderIdxs);
			DA.SetDataList(6, innerIdxs);
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("{9D178008-102E-4518-8929-E747D929319D}"); }
		}

		protected override System.Drawing.Bitmap Icon
		{
			get { return Properties.Resources.tsvertdecomp; }
		}
	}
}
