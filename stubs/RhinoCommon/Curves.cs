// A plain stand-in for RhinoCommon: GeometryBase, SpaceMorph, TextDot and the curves of
// Rhino.Geometry. Every curve here is a polyline: its points and one parameter per point.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
  public abstract class GeometryBase { }

  public abstract class SpaceMorph
  {
    public abstract Point3d MorphPoint(Point3d point);
  }

  public class TextDot : GeometryBase
  {
    public TextDot(string text, Point3d location)
    {
      Text = text;
      Point = location;
    }
    public string Text { get; set; }
    public Point3d Point { get; set; }
  }

  /// <summary>
  /// Points joined by straight spans; span i runs over [t[i], t[i+1]].
  /// </summary>
  public abstract class Curve : GeometryBase
  {
    internal readonly Point3d[] m_pts;
    internal readonly double[] m_t;
    // byLength: parameters [0, length] for a line (one span of some length), else 0, 1, ..., n.
    internal Curve(Point3d[] pts, bool byLength)
    {
      m_pts = pts;
      m_t = new double[pts.Length];
      double len = pts.Length == 2 ? pts[0].DistanceTo(pts[1]) : 0.0;
      for (int i = 1; i < pts.Length; i++) { m_t[i] = byLength && len > 0.0 ? len : i; }
    }

    public int SpanCount { get { return m_pts.Length - 1; } }
    public Interval SpanDomain(int spanIndex) { return new Interval(m_t[spanIndex], m_t[spanIndex + 1]); }
    public Point3d PointAtStart { get { return m_pts[0]; } }
    public Point3d PointAtEnd { get { return m_pts[m_pts.Length - 1]; } }
    /// <summary>
    /// At least three spans whose end meets their start.
    /// </summary>
    public bool IsClosed { get { return SpanCount >= 3 && PointAtStart.DistanceTo(PointAtEnd) <= 1e-12; } }

    int spanAt(double t)
    {
      int i = 0;
      while (i < SpanCount - 1 && t >= m_t[i + 1]) { i++; }
      return i;
    }
    public Point3d PointAt(double t)
    {
      int i = spanAt(t);
      double d = m_t[i + 1] - m_t[i];
      return new Line(m_pts[i], m_pts[i + 1]).PointAt(d == 0.0 ? 0.0 : (t - m_t[i]) / d);
    }
    public double GetLength()
    {
      double l = 0.0;
      for (int i = 0; i < SpanCount; i++) { l += m_pts[i].DistanceTo(m_pts[i + 1]); }
      return l;
    }
    /// <summary>
    /// The length of the part over the subdomain.
    /// </summary>
    public double GetLength(Interval subdomain) { return lengthTo(subdomain.T1) - lengthTo(subdomain.T0); }
    double lengthTo(double t)
    {
      int i = spanAt(t);
      double l = m_pts[i].DistanceTo(PointAt(t));
      for (int k = 0; k < i; k++) { l += m_pts[k].DistanceTo(m_pts[k + 1]); }
      return l;
    }
    /// <summary>
    /// The point at that arc length from the start, the length clamped to the curve's.
    /// </summary>
    public Point3d PointAtLength(double length)
    {
      double left = Math.Max(0.0, length);
      for (int i = 0; i < SpanCount; i++)
      {
        double l = m_pts[i].DistanceTo(m_pts[i + 1]);
        if (left <= l && l > 0.0) { return new Line(m_pts[i], m_pts[i + 1]).PointAt(left / l); }
        left -= l;
      }
      return PointAtEnd;
    }
    public Point3d PointAtNormalizedLength(double length) { return PointAtLength(length * GetLength()); }
  }

  /// <summary>
  /// One span from the line's From to its To, over [0, length].
  /// </summary>
  public class LineCurve : Curve
  {
    public LineCurve(Line line) : base(new[] { line.From, line.To }, true) { }
  }

  /// <summary>
  /// One span per segment; PointAt(i) is vertex i.
  /// </summary>
  public class PolylineCurve : Curve
  {
    public PolylineCurve(IEnumerable<Point3d> points) : base(points.ToArray(), false) { }
  }
}
