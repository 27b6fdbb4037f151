/*
 * Grasshopper component that builds a box-shaped T-spline from a box and three per-axis face
 * counts. The box's extreme corners are re-expressed in the box's own plane coordinates, and that
 * plane and those corners are passed to PriroTra.Util.buildBox. The result is wrapped in
 * TSplineGoo as the single output. If no box arrives, the solve ends with no output. If the built
 * surface fails isValid, an error message is raised instead.
 */
using System;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace PriroTraGH
{
  public class ComponentBox : GH_Component
  {
    public ComponentBox()
      : base("tsBox", "tsBox", "Create a Box", "PriroTra", "Generate")
    {
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{775C2B25-719F-47D5-931A-B69388F83B91}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.prim_box; }
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // The persistent default is a unit cube on the world XY plane, spanning 0 to 1 on each axis.
      pManager.AddBoxParameter("Box", "B", "Input Box", GH_ParamAccess.item, new Box(Plane.WorldXY, new Interval(0, 1), new Interval(0, 1), new Interval(0, 1)));
      pManager.AddIntegerParameter("XFaces", "XF", "Number of faces in the X direction", GH_ParamAccess.item, 2);
      pManager.AddIntegerParameter("YFaces", "YF", "Number of faces in the Y direction", GH_ParamAccess.item, 2);
      pManager.AddIntegerParameter("ZFaces", "ZF", "Number of faces in the Z direction", GH_ParamAccess.item, 2);
      pManager[0].Optional = false;
      pManager[1].Optional = true;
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
      Box bx = new Box();
      if (!DA.GetData(0, ref bx)) { return; }

      int xfaces = 2, yfaces = 2, zfaces = 2;
      // A failed read falls back to 2 faces per axis. No range check follows, so zero or negative
      // counts reach buildBox unchanged.
      if (!DA.GetData(1, ref xfaces)) { xfaces = 2; }
      if (!DA.GetData(2, ref yfaces)) { yfaces = 2; }
      if (!DA.GetData(3, ref zfaces)) { zfaces = 2; }

      Point3d mincorner, maxcorner;

      // PointAt takes normalized box parameters, so (0,0,0) and (1,1,1) are opposite corners.
      // RemapToPlaneSpace rewrites them in plane-local coordinates. For a WorldXY box with
      // intervals [0,2], [0,3] and [0,1], this gives mincorner (0,0,0) and maxcorner (2,3,1).
      bx.Plane.RemapToPlaneSpace(bx.PointAt(0, 0, 0), out mincorner);
      bx.Plane.RemapToPlaneSpace(bx.PointAt(1, 1, 1), out maxcorner);

      // The corners go through the Point3d overload of toPoint4d, so they reach buildBox with w =
      // 1.
      PriroTra.Surf surf = PriroTra.Util.buildBox(Convert.toTsPlane(bx.Plane), Convert.toPoint4d(mincorner), Convert.toPoint4d(maxcorner), xfaces, yfaces, zfaces, false, false, false);
      if (!surf.isValid)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "buildBox error.  It might be an internal error, or it could be a licensing error.  Check the history window.");
        return;
      }

      DA.SetData(0, new TSplineGoo(surf));
    }

  }

}
