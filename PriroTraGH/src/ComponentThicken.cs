/*
 * Grasshopper component that thickens a T-spline. A copy of the input is offset by either a scalar
 * distance along control point normals or a single vector applied to all control points. The
 * creased flag picks the thicken edge type. The input is duplicated and only the copy is passed to
 * BaseUtil.thickenSurface.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace PriroTraGH
{
  public class ComponentThicken : GH_Component
  {
    public ComponentThicken()
      : base("tsThicken", "tsTh", "PriroTra thicken", "PriroTra", "Modify")
    {}

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("InTSpline", "TS", "Input T-Spline", GH_ParamAccess.item);
      // Creased has a default value but is not marked optional here, unlike Offset and
      // OffsetVector.
      pManager.AddBooleanParameter("Creased", "cr", "Whether to crease the thickened edge", GH_ParamAccess.item, false);
      pManager.AddNumberParameter("Offset", "off", "How far to move the control points along their normal", GH_ParamAccess.item, 1.0);
      pManager.AddVectorParameter("OffsetVector", "offv", "The single offset vector to move all control points", GH_ParamAccess.item);
      pManager[0].Optional = false;
      pManager[2].Optional = true;
      pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("OutputTSpline", "TS", "Output T-Spline", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      
      // Input
      TSplineGoo inObj = new TSplineGoo();
      if (!DA.GetData<TSplineGoo>(0, ref inObj))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to get input T-Spline");
        return;
      }
      if (!inObj.IsValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input mesh is not valid (failed .IsValid())");
        return;
      }
      
      bool creased = false;
      // An unread flag falls back to uncreased.
      if (!DA.GetData(1, ref creased)) { creased = false; }

      // useOff selects the scalar path. It becomes false only when a valid vector is read.
      bool useOff = true;
      double off = 1.0;
      if (!DA.GetData(2, ref off)) { off = 1.0; }

      Vector3d offv = new Vector3d(0.0, 0.0, 0.0);
      // Worked cases: a valid vector that is read uses the vector path and ignores Offset. With no
      // vector, the scalar path is used. A vector that is read but invalid leaves useOff at its
      // initial true, so the scalar path is used.
      if (DA.GetData(3, ref offv)) { if (offv.IsValid) { useOff = false; } }
      else { useOff = true; }

      // The T-spline is duplicated because thickenSurface modifies the surface it is given.
      PriroTra.Surf outSurf = inObj.Value.duplicate();

      PriroTra.BaseUtil.ThickenEdgeType edgeType = creased ? PriroTra.BaseUtil.ThickenEdgeType.CreasedThickenEdgeType : PriroTra.BaseUtil.ThickenEdgeType.UncreasedThickenEdgeType;
      if (useOff) { PriroTra.BaseUtil.thickenSurface(outSurf, off, edgeType); }
      else { PriroTra.BaseUtil.thickenSurface(outSurf, Convert.toPoint4d(offv), edgeType); }

      TSplineGoo outObj = new TSplineGoo(outSurf);
      DA.SetData(0, outObj);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{1695D2CD-AFE6-4DD6-80A3-B9F4DCEEF75B}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.tsthicken;
      }
    }
  }
}
