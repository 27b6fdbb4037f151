// A plain stand-in for RhinoCommon: Rhino.Runtime.Interop (a table of handles in place of native
// pointers), Rhino.RhinoDoc with its object table, Rhino.DocObjects and Rhino.Display (a pipeline
// that keeps what was drawn).
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Runtime
{
  public static class Interop
  {
    static readonly Dictionary<GeometryBase, IntPtr> s_handles = new Dictionary<GeometryBase, IntPtr>();
    static readonly Dictionary<IntPtr, GeometryBase> s_geometry = new Dictionary<IntPtr, GeometryBase>();

    /// <summary>
    /// The object's handle, the same each time for the same object; IntPtr.Zero for null.
    /// </summary>
    public static IntPtr NativeGeometryConstPointer(GeometryBase geometry)
    {
      if (geometry == null) { return IntPtr.Zero; }
      lock (s_handles)
      {
        IntPtr h;
        if (!s_handles.TryGetValue(geometry, out h))
        {
          h = new IntPtr(s_handles.Count + 1);
          s_handles.Add(geometry, h);
          s_geometry.Add(h, geometry);
        }
        return h;
      }
    }
    /// <summary>
    /// The object behind a handle; null for zero or an unknown handle.
    /// </summary>
    public static GeometryBase CreateFromNativePointer(IntPtr pGeometry)
    {
      lock (s_handles)
      {
        GeometryBase g;
        return s_geometry.TryGetValue(pGeometry, out g) ? g : null;
      }
    }
  }
}

namespace Rhino
{
  public class RhinoDoc
  {
    /// <summary>
    /// Null until the host sets one.
    /// </summary>
    public static RhinoDoc ActiveDoc { get; set; }
    public DocObjects.ObjectTable Objects { get; } = new DocObjects.ObjectTable();
  }
}

namespace Rhino.DocObjects
{
  public class ObjectAttributes { }

  public class RhinoObject
  {
    internal RhinoObject(Guid id, GeometryBase geometry)
    {
      Id = id;
      Geometry = geometry;
      Attributes = new ObjectAttributes();
    }
    public Guid Id { get; }
    public GeometryBase Geometry { get; }
    public ObjectAttributes Attributes { get; internal set; }
  }

  public class ObjectTable
  {
    readonly List<RhinoObject> m_objects = new List<RhinoObject>();
    public int Count { get { return m_objects.Count; } }
    /// <summary>
    /// A new object's id; Guid.Empty for no geometry.
    /// </summary>
    public Guid Add(GeometryBase geometry)
    {
      if (geometry == null) { return Guid.Empty; }
      RhinoObject o = new RhinoObject(Guid.NewGuid(), geometry);
      m_objects.Add(o);
      return o.Id;
    }
    public RhinoObject Find(Guid id) { return m_objects.Find(o => o.Id == id); }
    /// <summary>
    /// False when no object has that id or there are no attributes.
    /// </summary>
    public bool ModifyAttributes(Guid objectId, ObjectAttributes newAttributes, bool quiet)
    {
      RhinoObject o = Find(objectId);
      if (o == null || newAttributes == null) { return false; }
      o.Attributes = newAttributes;
      return true;
    }
  }
}

namespace Rhino.Display
{
  public class DisplayMaterial { }

  /// <summary>
  /// Draws nothing on screen: it keeps each mesh, line and dot drawn, in order.
  /// </summary>
  public class DisplayPipeline
  {
    public List<Mesh> DrawnMeshes { get; } = new List<Mesh>();
    public List<Line> DrawnLines { get; } = new List<Line>();
    public List<TextDot> DrawnDots { get; } = new List<TextDot>();
    public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) { DrawnMeshes.Add(mesh); }
    public void DrawLine(Point3d from, Point3d to, Color color, int thickness) { DrawnLines.Add(new Line(from, to)); }
    public void DrawDot(Point3d worldPosition, string text, Color dotColor, Color textColor)
    {
      DrawnDots.Add(new TextDot(text, worldPosition));
    }
  }
}
