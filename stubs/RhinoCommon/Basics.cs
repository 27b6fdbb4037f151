// A plain stand-in for RhinoCommon: the value types of Rhino.Geometry (points, vectors, intervals,
// boxes, planes, spheres, transforms) and Rhino.RhinoMath, with RhinoCommon's conventions.
using System;

namespace Rhino
{
  public static class RhinoMath
  {
    public static double ToRadians(double degrees) { return degrees * Math.PI / 180.0; }
  }
}

namespace Rhino.Geometry
{
  public struct Point3d
  {
    public double X, Y, Z;
    public Point3d(double x, double y, double z)
    {
      X = x;
      Y = y;
      Z = z;
    }
    /// <summary>
    /// Divides x, y, z by w (a w of 0 or 1 leaves them as they are).
    /// </summary>
    public Point3d(Point4d p)
    {
      double w = (p.W != 0.0 && p.W != 1.0) ? 1.0 / p.W : 1.0;
      X = p.X * w; Y = p.Y * w; Z = p.Z * w;
    }
    public static Point3d Origin { get { return new Point3d(0, 0, 0); } }
    internal static bool IsFinite(double d) { return !double.IsNaN(d) && !double.IsInfinity(d); }
    public double DistanceTo(Point3d other) { return (this - other).Length; }
    public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
    public static Point3d operator +(Point3d a, Point3d b) { return new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
    public static Point3d operator +(Point3d a, Vector3d b) { return new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
    public static Point3d operator *(Point3d a, double s) { return new Point3d(a.X * s, a.Y * s, a.Z * s); }
    public static Point3d operator *(double s, Point3d a) { return a * s; }
    public static Point3d operator /(Point3d a, double s) { return new Point3d(a.X / s, a.Y / s, a.Z / s); }
  }

  public struct Vector3d
  {
    public double X, Y, Z;
    public Vector3d(double x, double y, double z)
    {
      X = x;
      Y = y;
      Z = z;
    }
    public static Vector3d Zero { get { return new Vector3d(0, 0, 0); } }
    public static Vector3d XAxis { get { return new Vector3d(1, 0, 0); } }
    public static Vector3d YAxis { get { return new Vector3d(0, 1, 0); } }
    public static Vector3d ZAxis { get { return new Vector3d(0, 0, 1); } }
    public double Length { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }
    public bool IsValid { get { return Point3d.IsFinite(X) && Point3d.IsFinite(Y) && Point3d.IsFinite(Z); } }
    /// <summary>
    /// Makes the vector unit length; false (and unchanged) for a zero vector.
    /// </summary>
    public bool Unitize()
    {
      double l = Length;
      if (!(l > 0.0) || !IsValid) { return false; }
      X /= l; Y /= l; Z /= l;
      return true;
    }
    public static Vector3d CrossProduct(Vector3d a, Vector3d b)
    {
      return new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
    }
    public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
    public static Vector3d operator -(Vector3d a, Vector3d b) { return new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
    public static Vector3d operator *(Vector3d a, double s) { return new Vector3d(a.X * s, a.Y * s, a.Z * s); }
    /// <summary>
    /// The dot product.
    /// </summary>
    public static double operator *(Vector3d a, Vector3d b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
    public static Vector3d operator /(Vector3d a, double s) { return new Vector3d(a.X / s, a.Y / s, a.Z / s); }
  }

  public struct Point4d
  {
    public double X, Y, Z, W;
    public Point4d(double x, double y, double z, double w)
    {
      X = x;
      Y = y;
      Z = z;
      W = w;
    }
  }

  public struct Interval
  {
    public double T0, T1;
    public Interval(double t0, double t1)
    {
      T0 = t0;
      T1 = t1;
    }
    public double Min { get { return Math.Min(T0, T1); } }
    public double Max { get { return Math.Max(T0, T1); } }
    /// <summary>
    /// The parameter at a normalized position: 0 gives T0, 1 gives T1.
    /// </summary>
    public double ParameterAt(double normalized) { return (1.0 - normalized) * T0 + normalized * T1; }
  }

  public struct BoundingBox
  {
    public Point3d Min, Max;
    /// <summary>
    /// The box of no points: its Min lies beyond its Max.
    /// </summary>
    public static readonly BoundingBox Empty = new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
    public BoundingBox(Point3d min, Point3d max)
    {
      Min = min;
      Max = max;
    }
  }

  public struct Line
  {
    public Point3d From, To;
    public Line(Point3d from, Point3d to)
    {
      From = from;
      To = to;
    }
    public Point3d PointAt(double t) { return From + (To - From) * t; }
  }

  public struct Plane
  {
    public Point3d Origin;
    public Vector3d XAxis, YAxis, ZAxis;
    /// <summary>
    /// X along xDirection, Z = X × yDirection, Y = Z × X, all unit length.
    /// </summary>
    public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
    {
      Origin = origin;
      XAxis = xDirection; XAxis.Unitize();
      ZAxis = Vector3d.CrossProduct(XAxis, yDirection); ZAxis.Unitize();
      YAxis = Vector3d.CrossProduct(ZAxis, XAxis); YAxis.Unitize();
    }
    public static Plane WorldXY { get { return new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis); } }
    public Point3d PointAt(double u, double v, double w) { return Origin + XAxis * u + YAxis * v + ZAxis * w; }
    /// <summary>
    /// The point's coordinates along the plane's axes, measured from its origin.
    /// </summary>
    public bool RemapToPlaneSpace(Point3d ptSample, out Point3d ptPlane)
    {
      Vector3d d = ptSample - Origin;
      ptPlane = new Point3d(d * XAxis, d * YAxis, d * ZAxis);
      return true;
    }
  }

  public struct Box
  {
    public Plane Plane;
    public Interval X, Y, Z;
    public Box(Plane basePlane, Interval xSize, Interval ySize, Interval zSize)
    {
      Plane = basePlane; X = xSize; Y = ySize; Z = zSize;
    }
    /// <summary>
    /// Normalized parameters: 0 is the start of each interval, 1 its end.
    /// </summary>
    public Point3d PointAt(double x, double y, double z)
    {
      return Plane.PointAt(X.ParameterAt(x), Y.ParameterAt(y), Z.ParameterAt(z));
    }
    /// <summary>
    /// Four corners at Z's start counter-clockwise from (X0, Y0), then the four above them.
    /// </summary>
    public Point3d[] GetCorners()
    {
      Point3d[] c = new Point3d[8];
      for (int k = 0; k < 2; k++)
      {
        c[4 * k + 0] = PointAt(0, 0, k); c[4 * k + 1] = PointAt(1, 0, k);
        c[4 * k + 2] = PointAt(1, 1, k); c[4 * k + 3] = PointAt(0, 1, k);
      }
      return c;
    }
  }

  public struct Sphere
  {
    public Plane EquitorialPlane;
    public double Radius;
    public Sphere(Point3d center, double radius)
    {
      EquitorialPlane = Plane.WorldXY; EquitorialPlane.Origin = center; Radius = radius;
    }
    /// <summary>
    /// Longitude about the plane's Z from its X axis, latitude from its XY plane (radians).
    /// </summary>
    public Point3d PointAt(double longitudeRadians, double latitudeRadians)
    {
      double c = Math.Cos(latitudeRadians);
      return EquitorialPlane.PointAt(Radius * c * Math.Cos(longitudeRadians), Radius * c * Math.Sin(longitudeRadians),
                                     Radius * Math.Sin(latitudeRadians));
    }
    public RevSurface ToRevSurface() { return Radius > 0.0 ? new RevSurface(this) : null; }
  }

  /// <summary>
  /// A 4×4 matrix M[row, column] acting on column vectors.
  /// </summary>
  public struct Transform
  {
    public double M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33;
    public Transform(double diagonal) : this() { M00 = M11 = M22 = M33 = diagonal; }
    public double this[int row, int column]
    {
      get
      {
        switch (4 * row + column)
        {
          case 0: return M00;
          case 1: return M01;
          case 2: return M02;
          case 3: return M03;
          case 4: return M10;
          case 5: return M11;
          case 6: return M12;
          case 7: return M13;
          case 8: return M20;
          case 9: return M21;
          case 10: return M22;
          case 11: return M23;
          case 12: return M30;
          case 13: return M31;
          case 14: return M32;
          case 15: return M33;
          default: throw new IndexOutOfRangeException();
        }
      }
      set
      {
        switch (4 * row + column)
        {
          case 0: M00 = value; break;
          case 1: M01 = value; break;
          case 2: M02 = value; break;
          case 3: M03 = value; break;
          case 4: M10 = value; break;
          case 5: M11 = value; break;
          case 6: M12 = value; break;
          case 7: M13 = value; break;
          case 8: M20 = value; break;
          case 9: M21 = value; break;
          case 10: M22 = value; break;
          case 11: M23 = value; break;
          case 12: M30 = value; break;
          case 13: M31 = value; break;
          case 14: M32 = value; break;
          case 15: M33 = value; break;
          default: throw new IndexOutOfRangeException();
        }
      }
    }

    public static Transform Identity { get { return new Transform(1.0); } }
    public static Transform Translation(Vector3d motion) { return Translation(motion.X, motion.Y, motion.Z); }
    public static Transform Translation(double dx, double dy, double dz)
    {
      Transform t = Identity; t.M03 = dx; t.M13 = dy; t.M23 = dz;
      return t;
    }
    // A 3×3 linear part L (rows of x, y, z) with a fixed point c: p -> c + L (p - c).
    static Transform Linear(double[,] l, Point3d c)
    {
      Transform t = Identity;
      double[] cc = { c.X, c.Y, c.Z };
      for (int r = 0; r < 3; r++)
      {
        double off = cc[r];
        for (int k = 0; k < 3; k++) { t[r, k] = l[r, k]; off -= l[r, k] * cc[k]; }
        t[r, 3] = off;
      }
      return t;
    }
    /// <summary>
    /// Right-handed rotation by angleRadians about the axis through rotationCenter.
    /// </summary>
    public static Transform Rotation(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter)
    {
      Vector3d a = rotationAxis;
      if (!a.Unitize()) { return Identity; }
      double c = Math.Cos(angleRadians), s = Math.Sin(angleRadians), t = 1.0 - c;
      double[,] l = {
        { t * a.X * a.X + c, t * a.X * a.Y - s * a.Z, t * a.X * a.Z + s * a.Y },
        { t * a.X * a.Y + s * a.Z, t * a.Y * a.Y + c, t * a.Y * a.Z - s * a.X },
        { t * a.X * a.Z - s * a.Y, t * a.Y * a.Z + s * a.X, t * a.Z * a.Z + c } };
      return Linear(l, rotationCenter);
    }
    /// <summary>
    /// Scales by x, y, z along the plane's axes, about its origin.
    /// </summary>
    public static Transform Scale(Plane plane, double xScaleFactor, double yScaleFactor, double zScaleFactor)
    {
      Vector3d[] ax = { plane.XAxis, plane.YAxis, plane.ZAxis };
      double[] f = { xScaleFactor, yScaleFactor, zScaleFactor };
      double[,] l = new double[3, 3];
      for (int i = 0; i < 3; i++)
      {
        double[] a = { ax[i].X, ax[i].Y, ax[i].Z };
        for (int r = 0; r < 3; r++) { for (int k = 0; k < 3; k++) { l[r, k] += f[i] * a[r] * a[k]; } }
      }
      return Linear(l, plane.Origin);
    }
    /// <summary>
    /// Maps coordinates (a, b, c) relative to the initial basis to (a', b', c') relative to the final
    /// one, so that a X0 + b Y0 + c Z0 = a' X1 + b' Y1 + c' Z1. A zero matrix when the final basis is
    /// singular.
    /// </summary>
    public static Transform ChangeBasis(Vector3d initialBasisX, Vector3d initialBasisY, Vector3d initialBasisZ,
                                        Vector3d finalBasisX, Vector3d finalBasisY, Vector3d finalBasisZ)
    {
      Vector3d x = finalBasisX, y = finalBasisY, z = finalBasisZ;
      double det = x * Vector3d.CrossProduct(y, z);
      if (det == 0.0 || double.IsNaN(det)) { return new Transform(); }
      // The rows of the inverse of [x y z] are (y × z, z × x, x × y) / det.
      Vector3d[] inv = { Vector3d.CrossProduct(y, z) / det, Vector3d.CrossProduct(z, x) / det,
        Vector3d.CrossProduct(x, y) / det };
      Vector3d[] b0 = { initialBasisX, initialBasisY, initialBasisZ };
      Transform t = Identity;
      for (int r = 0; r < 3; r++) { for (int k = 0; k < 3; k++) { t[r, k] = inv[r] * b0[k]; } }
      return t;
    }
    public static Transform operator *(Transform a, Transform b)
    {
      Transform t = new Transform();
      for (int r = 0; r < 4; r++)
      {
        for (int k = 0; k < 4; k++)
        {
          double s = 0.0;
          for (int j = 0; j < 4; j++) { s += a[r, j] * b[j, k]; }
          t[r, k] = s;
        }
      }
      return t;
    }
    /// <summary>
    /// The point as (x, y, z, 1); the result is divided by its w unless that is 0 or 1.
    /// </summary>
    public static Point3d operator *(Transform t, Point3d p)
    {
      double[] v = new double[4];
      for (int r = 0; r < 4; r++) { v[r] = t[r, 0] * p.X + t[r, 1] * p.Y + t[r, 2] * p.Z + t[r, 3]; }
      return new Point3d(new Point4d(v[0], v[1], v[2], v[3]));
    }
  }
}
