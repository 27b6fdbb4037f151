/*
 * The conversions copy fields one by one. Points get w = 1 and vectors w = 0 going into PriroTra,
 * and coming back, points are divided by w while vectors drop it. The list helpers build Grip,
 * Edge or Face objects against a parent surface from integer indices, and extract the indices
 * back, preserving order and duplicates.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using PriroTra;

namespace PriroTraGH
{
  /// <summary>
  /// Static converters between PriroTra and RhinoCommon types, and between element objects and
  /// their index lists.
  /// </summary>
  public class Convert
  {
    static public Rhino.Geometry.Point4d toPoint4d(PriroTra.Point4d pt)
    {
      return new Rhino.Geometry.Point4d(pt.x, pt.y, pt.z, pt.w);
    }

    static public Rhino.Geometry.Point3d toPoint3d(PriroTra.Point4d pt)
    {
      // RhinoCommon's Point3d(Point4d) constructor divides x, y and z by w, so a weighted
      // (2,4,6,2) becomes (1,2,3).
      return new Point3d(toPoint4d(pt));
    }

    static public Rhino.Geometry.Vector3d toVector3d(PriroTra.Point4d pt)
    {
      // Unlike toPoint3d, w is discarded without dividing, which suits direction vectors whose w
      // is 0.
      return new Vector3d(pt.x, pt.y, pt.z);
    }

    static public PriroTra.Point4d toPoint4d(Rhino.Geometry.Point4d pt)
    {
      return new PriroTra.Point4d(pt.X, pt.Y, pt.Z, pt.W);
    }

    static public PriroTra.Point4d toPoint4d(Point3d pt)
    {
      // A w of 1 makes the weighted and Euclidean coordinates equal.
      return new PriroTra.Point4d(pt.X, pt.Y, pt.Z, 1.0);
    }

    static public PriroTra.Point4d toPoint4d(Vector3d v)
    {
      // A w of 0 keeps translations from moving the vector, as befits a direction.
      return new PriroTra.Point4d(v.X, v.Y, v.Z, 0.0);
    }

            static public PriroTra.Plane toTsPlane(Rhino.Geometry.Plane p)
            {
                // The origin goes through the point overload (w = 1) and the axes through the
                // vector overload (w = 0). No normal is passed.
                return new PriroTra.Plane(toPoint4d(p.Origin), toPoint4d(p.XAxis), toPoint4d(p.YAxis));
            }

            static public Rhino.Geometry.Plane toRhPlane(PriroTra.Plane p)
            {
                // The origin is divided by w via toPoint3d, while the axes keep x, y and z as
                // stored.
                return new Rhino.Geometry.Plane(toPoint3d(p.origin), toVector3d(p.xaxis), toVector3d(p.yaxis));
            }

    static public BoundingBox toBoundingBox(PriroTra.BBox bbox)
    {
      return new BoundingBox(toPoint3d(bbox.min), toPoint3d(bbox.max));
    }

    static public Transform toTransform(PriroTra.Xform xform)
    {
      // mXform[row, col] maps to M{row}{col}, keeping the same row-major layout. toXform is the
      // exact inverse copy.
      return new Transform()
      {
        M00 = xform.mXform[0, 0], M01 = xform.mXform[0, 1], M02 = xform.mXform[0, 2], M03 = xform.mXform[0, 3],
        M10 = xform.mXform[1, 0], M11 = xform.mXform[1, 1], M12 = xform.mXform[1, 2], M13 = xform.mXform[1, 3],
        M20 = xform.mXform[2, 0], M21 = xform.mXform[2, 1], M22 = xform.mXform[2, 2], M23 = xform.mXform[2, 3],
        M30 = xform.mXform[3, 0], M31 = xform.mXform[3, 1], M32 = xform.mXform[3, 2], M33 = xform.mXform[3, 3]
      };
    }

    static public Xform toXform(Transform t)
    {
      PriroTra.Xform txf = new PriroTra.Xform();
      txf.mXform[0, 0] = t.M00;
      txf.mXform[0, 1] = t.M01;
      txf.mXform[0, 2] = t.M02;
      txf.mXform[0, 3] = t.M03;
      txf.mXform[1, 0] = t.M10;
      txf.mXform[1, 1] = t.M11;
      txf.mXform[1, 2] = t.M12;
      txf.mXform[1, 3] = t.M13;
      txf.mXform[2, 0] = t.M20;
      txf.mXform[2, 1] = t.M21;
      txf.mXform[2, 2] = t.M22;
      txf.mXform[2, 3] = t.M23;
      txf.mXform[3, 0] = t.M30;
      txf.mXform[3, 1] = t.M31;
      txf.mXform[3, 2] = t.M32;
      txf.mXform[3, 3] = t.M33;
      return txf;
    }

    static public List<Grip> toGripList(BaseSurf parent, IEnumerable<int> indexes)
    {
      List<Grip> grips = new List<Grip>();
      // A null parent or null index sequence yields an empty list. The indices themselves are not
      // checked.
      if (parent == null || indexes == null) { return grips; }
      foreach (int i in indexes)
      {
        grips.Add(new Grip(parent, i));
      }
      return grips;
    }

    static public List<Edge> toEdgeList(BaseSurf parent, IEnumerable<int> indexes)
    {
      List<Edge> edges = new List<Edge>();
      if (parent == null || indexes == null) { return edges; }
      foreach (int i in indexes)
      {
        edges.Add(new Edge(parent, i));
      }
      return edges;
    }

    static public List<Face> toFaceList(BaseSurf parent, IEnumerable<int> indexes)
    {
      List<Face> faces = new List<Face>();
      if (parent == null || indexes == null) { return faces; }
      foreach (int i in indexes)
      {
        faces.Add(new Face(parent, i));
      }
      return faces;
    }

    static public List<int> toIntList(IEnumerable<Grip> grips)
    {
      List<int> inds = new List<int>();
      // The output order follows the input, and repeated grips give repeated indices.
      foreach (Grip t in grips)
      {
        inds.Add(t.index);
      }
      return inds;
    }


    static public List<int> toIntList(IEnumerable<Edge> edges)
    {
      List<int> inds = new List<int>();
      foreach (Edge e in edges)
      {
        inds.Add(e.index);
      }
      return inds;
    }


    static public List<int> toIntList(IEnumerable<Face> faces)
    {
      List<int> inds = new List<int>();
      foreach (Face f in faces)
      {
        inds.Add(f.index);
      }
      return inds;
    }
  }
}
