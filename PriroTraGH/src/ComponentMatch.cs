/*
 * Grasshopper component that reshapes chosen edges of a T-spline so they match target geometry.
 * The targets are either curves or edges of a brep, matched at a requested continuity. The input
 * T-spline is duplicated, edge indices are bound to the copy, and the Rhino targets are turned
 * into native geometry pointers. The remaining inputs fill a PriroTra.Util.MatchOptions.
 * Util.match then modifies the copy in place, and the copy is emitted only when match returns
 * true.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace PriroTraGH
{
  public class ComponentMatch : GH_Component
  {
    public ComponentMatch() : base("tsMatch", "tsMatch", "Create a Match", "PriroTra", "Modify") { }

    public override Guid ComponentGuid
    {
      get { return new Guid("{BF4CFE05-D870-4BB8-9F35-099484120715}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.tsmatch;
      }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
      // ModifyEdges is required and list-valued, so a single solve matches a whole set of edges.
      pManager.AddIntegerParameter("ModifyEdges", "TE", "T-Spline edge indices to modify", GH_ParamAccess.list);
      // Curves, brep and brep edge indices are all optional, and any of them may be absent when
      // match is called.
      pManager.AddCurveParameter("MatchCurves", "C", "Curves to match to", GH_ParamAccess.list);
      pManager.AddBrepParameter("Brep", "B", "BRep that contains the brep edges to match to", GH_ParamAccess.item);
      pManager.AddIntegerParameter("BrepEdges", "BE", "Edges on the brep to match to", GH_ParamAccess.list);
      // Continuity is an integer level whose default is 1. The description lists G0, G1 or G2, but
      // no range check is made here.
      pManager.AddIntegerParameter("MatchContinuity", "Cont", "Geometry continuity to attempt to match (G0, G1, or G2)", GH_ParamAccess.item, 1);
      pManager.AddBooleanParameter("Refine", "Ref", "Whether to refine the geometry to meet a tolerance", GH_ParamAccess.item, false);
      pManager.AddIntegerParameter("RefineSteps", "RStp", "Max number of refinement steps to take", GH_ParamAccess.item, 1);
      pManager.AddNumberParameter("RefineTolerance", "RTol", "Tolerance to hit", GH_ParamAccess.item, 0.001);
      pManager.AddNumberParameter("TangentScale", "TScale", "Scale the surface tangents in G1 match", GH_ParamAccess.item, 1.0);
      pManager.AddBooleanParameter("FlipMatchDirection", "Flip", "Flip the match direction", GH_ParamAccess.item, false);
      pManager[0].Optional = false;
      pManager[1].Optional = false;
      pManager[2].Optional = true;
      pManager[3].Optional = true;
      pManager[4].Optional = true;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("OutputTSpline", "TS", "Output T-Spline", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      
      // Input
      TSplineGoo inObj = new TSplineGoo();
      // Inputs are looked up by parameter name, so renaming a parameter in RegisterInputParams
      // breaks these reads.
      if (!DA.GetData<TSplineGoo>("InTSpline", ref inObj))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
        return;
      }
      if (!inObj.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
        return;
      }

      // The TS we're interested in
      PriroTra.Surf outSurf = inObj.Value.duplicate();

      // Index and element lists are kept separately. Edge objects carry their parent surface,
      // while brep edges stay plain indices.
      List<int> edgeinds = new List<int>();
      List<PriroTra.Edge> edges = new List<PriroTra.Edge>();
      List<Curve> curves = new List<Curve>();
      List<IntPtr> curvePtrs = new List<IntPtr>();
      Brep brep = null;
      IntPtr brepPtr = System.IntPtr.Zero;
      List<int> brepEdgeInds = new List<int>();
      
      // Each option field is passed by ref to GetData below, and every one of those inputs has a
      // persistent default.
      PriroTra.Util.MatchOptions options = new PriroTra.Util.MatchOptions();

      // Missing edge indices end the solve silently, with no runtime message.
      if (!DA.GetDataList<int>("ModifyEdges", edgeinds)) { return; }
      // Each Edge is bound to outSurf, the duplicate, so the match changes the copy and never the
      // input.
      foreach(int i in edgeinds) { edges.Add(new PriroTra.Edge(outSurf, i)); }

      if (DA.GetDataList<Curve>("MatchCurves", curves))
      {
        foreach (Curve c in curves)
        {
          // NativeGeometryConstPointer exposes the unmanaged geometry behind each curve. The
          // managed curves list keeps those objects referenced until match has run.
          curvePtrs.Add(Rhino.Runtime.Interop.NativeGeometryConstPointer(c));
        }
      }
      // When no brep is connected, brepPtr stays IntPtr.Zero, and that is what match receives.
      if (DA.GetData<Brep>("Brep", ref brep)) { brepPtr = Rhino.Runtime.Interop.NativeGeometryConstPointer(brep); }

      // The result is ignored. When nothing is connected, brepEdgeInds simply stays empty.
      DA.GetDataList<int>("BrepEdges", brepEdgeInds);

      DA.GetData<int>("MatchContinuity", ref options.desired_match_continuity);
      DA.GetData<bool>("Refine", ref options.use_refinement);
      DA.GetData<int>("RefineSteps", ref options.num_refinement_steps);
      DA.GetData<double>("RefineTolerance", ref options.refinement_tolerance);
      DA.GetData<double>("TangentScale", ref options.tangent_scale);
      DA.GetData<bool>("FlipMatchDirection", ref options.flip_source_target_alignment);

      // match edits outSurf in place and reports failure through its return value. On failure no
      // output is set.
      if (!PriroTra.Util.match(outSurf, edges, curvePtrs, brepPtr, brepEdgeInds, options))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error while computing the match");
        return;
      }

      // Output
      TSplineGoo outObj = new TSplineGoo(outSurf);
      DA.SetData(0, outObj);
    }
  }
}
