// Stand-in for the Rhino 4 .NET SDK's geometry kernel wrappers: object attributes, a polyhedral
// brep and its mass properties.
using System;
using System.Collections.Generic;

namespace RMA.OpenNURBS
{
  public class On3dmObjectAttributes
  {
    public Guid m_uuid = Guid.NewGuid();
  }

  public struct On3dPoint
  {
    public double x, y, z;
    public On3dPoint(double x, double y, double z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }
  }

  public class OnMassProperties
  {
    public double m_mass;
    public double Volume() { return m_mass; }
  }

  public interface IOnBrep
  {
    bool VolumeMassProperties(ref OnMassProperties mp);
  }

  /// <summary>
  /// A brep with planar faces: m_V holds the corners and each m_F entry one face as a loop of
  /// corner indices, counter-clockwise seen from outside.
  /// </summary>
  public class OnBrep : IOnBrep
  {
    public List<On3dPoint> m_V = new List<On3dPoint>();
    public List<int[]> m_F = new List<int[]>();

    /// <summary>
    /// Sets mp's volume, by the divergence theorem. Returns false, leaving mp alone, unless the
    /// brep is closed: each edge a-b of a face met once as b-a in another.
    /// </summary>
    public bool VolumeMassProperties(ref OnMassProperties mp)
    {
      var edges = new HashSet<long>();
      foreach (int[] f in m_F)
        for (int i = 0; i < f.Length; i++)
          if (!edges.Add(((long)f[i] << 32) | (uint)f[(i + 1) % f.Length])) return false;
      foreach (long e in edges)
        if (!edges.Contains((e << 32) | (e >> 32))) return false;

      double v = 0;
      foreach (int[] f in m_F)
      {
        On3dPoint a = m_V[f[0]];
        for (int i = 1; i + 1 < f.Length; i++)
        {
          On3dPoint b = m_V[f[i]], c = m_V[f[i + 1]];
          v += a.x * (b.y * c.z - b.z * c.y) + a.y * (b.z * c.x - b.x * c.z) + a.z * (b.x * c.y - b.y * c.x);
        }
      }
      if (mp == null) mp = new OnMassProperties();
      mp.m_mass = v / 6.0;
      return true;
    }
  }
}
