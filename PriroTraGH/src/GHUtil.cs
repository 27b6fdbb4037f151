/*
 * Helpers for moving T-spline control points (grips) with Rhino transforms. The two
 * transformComponents methods turn each element's transform into per-grip displacement vectors and
 * collect them by grip index. applyTranslationVectors then moves each grip by the average of its
 * vectors, so a grip shared by two elements moves by the mean of both displacements.
 * makeWorldTransform and makeRotationTransform compose translate, rotate and scale from scalar
 * inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using PriroTra;

namespace PriroTraGH
{
  public class GHUtil
  {
    public static Transform makeWorldTransform(double translate_x, double translate_y, double translate_z,
                                               double rotate_x, double rotate_y, double rotate_z,
                                               double scale_x, double scale_y, double scale_z)
    {
      Transform translate = Transform.Translation(translate_x, translate_y, translate_z);
      Transform rotate = makeRotationTransform(rotate_x, rotate_y, rotate_z);
      Transform scale = Transform.Scale(Rhino.Geometry.Plane.WorldXY, scale_x, scale_y, scale_z);
      // Rhino products apply the rightmost transform first. So points are scaled about the world
      // origin, then rotated, then translated.
      Transform transform = translate * rotate * scale;

      return transform;
    }

    public static bool transformComponentsWorld(PriroTra.Surf surf, List<PriroTra.Topo> topos, List<Transform> transforms)
    {
      // This map holds one displacement per element containing the grip, so a grip in two elements
      // collects two vectors.
      Dictionary<int, List<Vector3d>> grip_vecs = new Dictionary<int, List<Vector3d>>();

      if (surf == null || !surf.isValid) { return false; }
      // Topos and transforms are paired by position, so unequal counts are refused before anything
      // moves.
      if (topos.Count != transforms.Count) { return false; }

      for (int i = 0; i < topos.Count; i++) 
      {
        PriroTra.Topo topo = topos[i];
        Transform tf = transforms[i];

        PriroTra.Grip[] grips = topo.getAllGrips();
        foreach (PriroTra.Grip grip in grips)
        {
          Point3d start = Convert.toPoint3d(grip.getPoint());
          // Displacements are measured between Euclidean points, because toPoint3d divides by w.
          Point3d end = tf * start;
          Vector3d res = end - start;
          if (!grip_vecs.ContainsKey(grip.index))
          {
            grip_vecs.Add(grip.index, new List<Vector3d>());
          }
          grip_vecs[grip.index].Add(res);
        }
      }

      return applyTranslationVectors(surf, grip_vecs);
    }

    public static bool transformComponentsUVN(PriroTra.Surf surf, List<PriroTra.Topo> topos, List<Transform> transforms)
    {
      Dictionary<int, List<Vector3d>> grip_vecs = new Dictionary<int, List<Vector3d>>();

      if (surf == null || !surf.isValid) { return false; }
      if (topos.Count != transforms.Count) { return false; }

      PriroTra.UVNFrame[] uvns = surf.getUVNFrames(topos.ToArray());
      // One frame per topo is required, and any mismatch returns false before any grip moves.
      if (uvns.Length != topos.Count) { return false; }

      for (int i = 0; i < topos.Count; i++)
      {
        PriroTra.Topo topo = topos[i];
        PriroTra.UVNFrame f = uvns[i];
        Transform tf = transforms[i];

        Transform world2uvn = Transform.ChangeBasis(Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, Convert.toVector3d(f.U), Convert.toVector3d(f.V), Convert.toVector3d(f.N));
        // The two change-of-basis transforms are built with the same bases in swapped order, so
        // each undoes the other.
        Transform uvn2world = Transform.ChangeBasis(Convert.toVector3d(f.U), Convert.toVector3d(f.V), Convert.toVector3d(f.N), Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis);

        Transform toOrigin = Transform.Translation(Point3d.Origin - Convert.toPoint3d(f.P));
        Transform fromOrigin = Transform.Translation(Convert.toPoint3d(f.P) - Point3d.Origin);
        // Read right to left: move the frame point P to the origin, enter the frame basis, apply
        // tf, return to world axes, then move back. A rotation in tf therefore spins about P
        // around the U, V and N axes.
        Transform total = fromOrigin * uvn2world * tf * world2uvn * toOrigin;

        PriroTra.Grip[] grips = topo.getAllGrips();
        foreach (PriroTra.Grip grip in grips)
        {
          Point3d start = Convert.toPoint3d(grip.getPoint());
          Point3d end = total * start;
          Vector3d res = end - start;
          if (!grip_vecs.ContainsKey(grip.index))
          {
            grip_vecs.Add(grip.index, new List<Vector3d>());
          }
          grip_vecs[grip.index].Add(res);
        }
      }

      return applyTranslationVectors(surf, grip_vecs);
    }

    public static Transform makeRotationTransform(double rx, double ry, double rz)
    {
      // Angles arrive in degrees. With rotx * roty * rotz, the Z rotation is applied first and the
      // X rotation last.
      Transform rotx = Transform.Rotation(Rhino.RhinoMath.ToRadians(rx), Vector3d.XAxis, Point3d.Origin);
      Transform roty = Transform.Rotation(Rhino.RhinoMath.ToRadians(ry), Vector3d.YAxis, Point3d.Origin);
      Transform rotz = Transform.Rotation(Rhino.RhinoMath.ToRadians(rz), Vector3d.ZAxis, Point3d.Origin);
      return rotx * roty * rotz;
    }

    public static bool applyTranslationVectors(PriroTra.Surf surf, Dictionary<int, List<Vector3d>> grip_vecs)
    {
      if (surf == null || !surf.isValid) { return false; }

      foreach(int ind in grip_vecs.Keys)
      {
        // A grip is built for every collected index without checking that the index exists on
        // surf.
        PriroTra.Grip grip = new PriroTra.Grip(surf, ind);
        List<Vector3d> vecs = grip_vecs[grip.index];
        Vector3d avg = new Vector3d(0.0, 0.0, 0.0);
        foreach (Vector3d vec in vecs)
        {
          avg += vec;
        }
        PriroTra.Point4d pt = grip.getPoint();
        // A list is created only when a vector is added, so Count is never 0. For example, (1,0,0)
        // and (0,2,0) average to (0.5,1,0).
        avg = avg / vecs.Count;
        // Scaling by w moves the Euclidean point x/w by exactly avg. For example, with pt
        // (2,4,6,2), which is (1,2,3), and avg (1,0,0), the result is (4,4,6,2), which is (2,2,3).
        avg *= pt.w;
        grip.setPoint(new PriroTra.Point4d(pt.x + avg.X, pt.y + avg.Y, pt.z + avg.Z, pt.w));
      }
      return true;
    }
  }
}
