/*
 * Grasshopper component that accepts any geometry and returns it as a TSplineGoo. Any conversion
 * happens while GetData casts the incoming value to TSplineGoo. Inputs that cannot be cast, or
 * that fail IsValid, produce an error message and no output.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;
using PriroTra;

namespace PriroTraGH
{
  public class ComponentConvert : GH_Component
  {
    public override Guid ComponentGuid
    {
      get { return new Guid("{2265BC2E-F854-4cc8-BCE8-A7617B672464}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.tsconvert;
      }
    }

    public ComponentConvert()
      : base("tsConvert", "tsConv", "Converts PriroTra", "PriroTra", "Generate")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("InGeometry", "G", "Input Geometry", GH_ParamAccess.item);
      pManager[0].Optional = false;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("OutTSpline", "TS", "Output TSpline", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      TSplineGoo inObj = new TSplineGoo();
      // The freshly constructed goo is replaced by whatever the cast yields, and a failed cast
      // ends the solve here.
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

      // The output is the same goo object that was read, not a duplicate.
      DA.SetData(0, inObj);
    }
  }
}
