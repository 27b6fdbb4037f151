// Stand-in for the Rhino 4 .NET SDK: dock bars and the dock-bar manager, which keeps each bar by
// its Guid and shows or hides the bar's control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RMA.Rhino;

namespace RMA.UI
{
  public class MRhinoUiDockBar
  {
    public enum DockLocation { DOCK_LEFT, dockLocationFloating }
    [Flags] public enum control_bar_flags { cdockAllowNoDocked = 1 }
    [Flags] public enum caption_button { caption_button_docked = 1 }

    public readonly Guid m_id;
    public readonly string m_name;
    public readonly Control m_control;
    public Size m_size_docked_horz, m_size_docked_vert, m_size_floating;
    public DockLocation m_location = DockLocation.dockLocationFloating;
    public bool m_visible;
    /// <summary>
    /// The host's window around the control, shown and hidden with it; null until the host makes one.
    /// </summary>
    public Control m_frame;

    public MRhinoUiDockBar(Guid id, string name, Control control)
    {
      m_id = id;
      m_name = name;
      m_control = control;
    }

    public void SetInitialSizeDockedHorz(Size s) { m_size_docked_horz = s; }
    public void SetInitialSizeDockedVert(Size s) { m_size_docked_vert = s; }
    public void SetInitialSizeFloating(Size s) { m_size_floating = s; }

    // The host's frames have no gripper, dock flags or caption buttons, so these set nothing.
    public void UseSmallGripper(bool b) { }
    public void SetDockBarFlag(control_bar_flags flag, bool on) { }
    public void ShowCaptionButton(caption_button button, bool show) { }

    /// <summary>
    /// Asked before the user closes the bar; false keeps it open.
    /// </summary>
    public virtual bool CanClose() { return true; }

    /// <summary>
    /// Told after the bar was docked elsewhere or floated.
    /// </summary>
    public virtual void OnDockBarPositionChanged(DockLocation dwNewLocation) { m_location = dwNewLocation; }
  }

  public static class MRhinoDockBarManager
  {
    static readonly Dictionary<Guid, MRhinoUiDockBar> s_bars = new Dictionary<Guid, MRhinoUiDockBar>();

    /// <summary>
    /// Registers the bar floating; a bar with the same Guid is replaced.
    /// </summary>
    public static bool CreateRhinoDockBar(MRhinoUtilityPlugIn plugin, MRhinoUiDockBar bar, bool bShow)
    {
      return CreateRhinoDockBar(plugin, bar, bShow, MRhinoUiDockBar.DockLocation.dockLocationFloating);
    }

    public static bool CreateRhinoDockBar(MRhinoUtilityPlugIn plugin, MRhinoUiDockBar bar, bool bShow,
      MRhinoUiDockBar.DockLocation location)
    {
      s_bars[bar.m_id] = bar;
      bar.m_location = location;
      return ShowDockBar(bar.m_id, bShow, false);
    }

    /// <summary>
    /// False for a Guid no bar was created with.
    /// </summary>
    public static bool ShowDockBar(Guid id, bool bShow, bool bDelay)
    {
      MRhinoUiDockBar bar;
      if (!s_bars.TryGetValue(id, out bar)) return false;
      bar.m_visible = bShow;
      bar.m_control.Visible = bShow;
      if (bar.m_frame != null) bar.m_frame.Visible = bShow;
      return true;
    }

    /// <summary>
    /// Every bar created, for the host to frame.
    /// </summary>
    public static List<MRhinoUiDockBar> DockBars() { return new List<MRhinoUiDockBar>(s_bars.Values); }

    public static bool IsDockBarVisible(Guid id)
    {
      MRhinoUiDockBar bar;
      return s_bars.TryGetValue(id, out bar) && bar.m_visible;
    }
  }
}
