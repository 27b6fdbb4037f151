/*
 * Grasshopper component that takes one T-spline, duplicates it, and calls compressIndices on the
 * copy so that face, edge and vertex indices have no gaps. The copy is emitted as the output. The
 * input object is never modified, because all work happens on the duplicate.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace PriroTraGH
{
  public class ComponentCompressIndices : GH_Component
  {
    public override Guid ComponentGuid
    {
      get { return new Guid("{7CB5E6C7-86B1-4EDF-B350-E13F11145551}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.tscompressindexes;
      }
    }

    public ComponentCompressIndices()
      : base("tsCompressIndices", "tsCompress", "Compresses the index space of the T-Spline, renumbering faces, edges, and verts so there are no gaps in the indices", "PriroTra", "Modify")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
      pManager[0].Optional = false;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("OutTSpline", "TS", "Output TSpline", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      TSplineGoo inObj = null;
      // GetData returns false when nothing is connected or the value cannot be cast to TSplineGoo.
      if (!DA.GetData<TSplineGoo>(0, ref inObj))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
        return;
      }
      if (!inObj.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid)");
        return;
      }

      // Compressing renumbers elements, so indices taken from the input no longer line up with the
      // output. Working on a duplicate keeps the upstream object and its numbering intact.
      PriroTra.Surf dupe = inObj.Value.duplicate();
      dupe.compressIndices();
      TSplineGoo outObj = new TSplineGoo(dupe);
      DA.SetData(0, outObj);
    }
  }
}
