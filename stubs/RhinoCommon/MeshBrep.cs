// A plain stand-in for RhinoCommon: Mesh, Surface (a sphere RevSurface and a NurbsSurface on a
// grid of points) and Brep of Rhino.Geometry. A Brep is kept plain: vertex points
// with faces as loops of vertex indices, or one face on a Surface.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
  public struct MeshFace
  {
    public int A, B, C, D;
    public MeshFace(int a, int b, int c, int d)
    {
      A = a;
      B = b;
      C = c;
      D = d;
    }
    public bool IsTriangle { get { return C == D; } }
  }

  public class MeshVertexList
  {
    internal readonly List<Point3d> m_list = new List<Point3d>();
    public int Count { get { return m_list.Count; } }
    public int Add(double x, double y, double z) { return Add(new Point3d(x, y, z)); }
    public int Add(Point3d vertex)
    {
      m_list.Add(vertex);
      return m_list.Count - 1;
    }
  }

  public class MeshFaceList
  {
    internal readonly List<MeshFace> m_list = new List<MeshFace>();
    public int Count { get { return m_list.Count; } }
    public int AddFace(int vertex1, int vertex2, int vertex3, int vertex4)
    {
      return AddFace(new MeshFace(vertex1, vertex2, vertex3, vertex4));
    }
    public int AddFace(MeshFace face)
    {
      m_list.Add(face);
      return m_list.Count - 1;
    }
  }

  public class Mesh : GeometryBase
  {
    public MeshVertexList Vertices { get; } = new MeshVertexList();
    public MeshFaceList Faces { get; } = new MeshFaceList();
  }

  public abstract class Surface : GeometryBase
  {
    public virtual bool TryGetSphere(out Sphere sphere)
    {
      sphere = new Sphere();
      return false;
    }
    // The border of the surface as a brep sees it, each entry one edge.
    internal abstract List<Point3d[]> borders();
  }

  /// <summary>
  /// A sphere as a surface of revolution.
  /// </summary>
  public class RevSurface : Surface
  {
    readonly Sphere m_sphere;
    internal RevSurface(Sphere sphere) { m_sphere = sphere; }
    public override bool TryGetSphere(out Sphere sphere)
    {
      sphere = m_sphere;
      return true;
    }
    // The seam from the south pole to the north pole.
    internal override List<Point3d[]> borders()
    {
      return new List<Point3d[]>
      {
        Enumerable.Range(0, 17)
          .Select(i => m_sphere.PointAt(0, Math.PI * (i / 16.0 - 0.5)))
          .ToArray()
      };
    }
  }

  /// <summary>
  /// A uCount×vCount grid of points (index u·vCount + v).
  /// </summary>
  public class NurbsSurface : Surface
  {
    readonly int m_u, m_v;
    readonly Point3d[] m_pts;
    NurbsSurface(int u, int v, Point3d[] pts)
    {
      m_u = u;
      m_v = v;
      m_pts = pts;
    }
    /// <summary>
    /// Null unless both counts are at least 2 and there are uCount·vCount points.
    /// </summary>
    public static NurbsSurface Create(int uCount, int vCount, IList<Point3d> points)
    {
      if (uCount < 2 || vCount < 2 || points == null || points.Count != uCount * vCount) { return null; }
      return new NurbsSurface(uCount, vCount, points.ToArray());
    }
    Point3d cp(int u, int v) { return m_pts[u * m_v + v]; }
    // South (v = 0), east (u = max), north (v = max) and west (u = 0), around the grid.
    internal override List<Point3d[]> borders()
    {
      return new List<Point3d[]> {
        Enumerable.Range(0, m_u).Select(i => cp(i, 0)).ToArray(),
        Enumerable.Range(0, m_v).Select(j => cp(m_u - 1, j)).ToArray(),
        Enumerable.Range(0, m_u).Select(i => cp(m_u - 1 - i, m_v - 1)).ToArray(),
        Enumerable.Range(0, m_v).Select(j => cp(0, m_v - 1 - j)).ToArray() };
    }
  }

  /// <summary>
  /// A brep edge: a line between two brep vertices, or a surface's border polyline.
  /// </summary>
  public class BrepEdge : Curve
  {
    internal BrepEdge(Point3d[] pts) : base(pts, true) { }
  }

  public class BrepEdgeList
  {
    internal readonly List<BrepEdge> m_list = new List<BrepEdge>();
    public int Count { get { return m_list.Count; } }
    public BrepEdge this[int index] { get { return m_list[index]; } }
  }

  public class BrepFaceList
  {
    internal int m_count;
    public int Count { get { return m_count; } }
  }

  public class Brep : GeometryBase
  {
    readonly List<Point3d> m_verts = new List<Point3d>();
    readonly List<int[]> m_loops = new List<int[]>();
    readonly List<Surface> m_surfaces = new List<Surface>();
    public BrepEdgeList Edges { get; } = new BrepEdgeList();
    public BrepFaceList Faces { get; } = new BrepFaceList();
    /// <summary>
    /// The surface of a brep made from one (empty for a polygon brep).
    /// </summary>
    public IReadOnlyList<Surface> Surfaces { get { return m_surfaces; } }

    Brep(IEnumerable<Point3d> verts, IEnumerable<int[]> loops)
    {
      m_verts.AddRange(verts);
      m_loops.AddRange(loops);
      Faces.m_count = m_loops.Count;
      // One edge per vertex pair that some face loop joins, in the order first met.
      HashSet<long> seen = new HashSet<long>();
      foreach (int[] loop in m_loops)
      {
        for (int k = 0; k < loop.Length; k++)
        {
          int a = loop[k], b = loop[(k + 1) % loop.Length];
          if (a == b || !inRange(a) || !inRange(b) || !seen.Add((long)Math.Min(a, b) << 32 | (uint)Math.Max(a, b)))
          {
            continue;
          }
          Edges.m_list.Add(new BrepEdge(new[] { m_verts[a], m_verts[b] }));
        }
      }
    }
    Brep(Surface surface)
    {
      m_surfaces.Add(surface);
      Faces.m_count = 1;
      foreach (Point3d[] b in surface.borders()) { Edges.m_list.Add(new BrepEdge(b)); }
    }
    bool inRange(int i) { return i >= 0 && i < m_verts.Count; }

    /// <summary>
    /// A surface brep, or faces that each have three or more vertices, all in range.
    /// </summary>
    public bool IsValid
    {
      get { return m_surfaces.Count > 0 || (m_loops.Count > 0 && m_loops.All(l => l.Length >= 3 && l.All(inRange))); }
    }

    /// <summary>
    /// One face per mesh face (a triangle or a quad) on the mesh's vertices.
    /// </summary>
    public static Brep CreateFromMesh(Mesh mesh, bool trimmedTriangles)
    {
      if (mesh == null) { return null; }
      return new Brep(mesh.Vertices.m_list,
                      mesh.Faces.m_list
                        .Select(f => f.IsTriangle ? new[] { f.A, f.B, f.C } : new[] { f.A, f.B, f.C, f.D }));
    }
    /// <summary>
    /// Six faces on the box's eight corners, turned outwards for a box of increasing intervals.
    /// </summary>
    public static Brep CreateFromBox(Box box)
    {
      return new Brep(box.GetCorners(), new[] {
        new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 },
        new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } });
    }
    /// <summary>
    /// A brep itself, a surface as a one-face brep, anything else null.
    /// </summary>
    public static Brep TryConvertBrep(GeometryBase geometry)
    {
      if (geometry is Brep b) { return b; }
      if (geometry is Surface s) { return new Brep(s); }
      return null;
    }
  }
}
