using System.Windows.Forms;
using NordaVik;
using RMA.OpenNURBS;
using RMA.Rhino;
using Xunit;

public class HudControlTests
{
  HUDControl hud;
  Form host = new Form();

  public HudControlTests()
  {
    TSConnect.Connect.s_Octopus = null;
    HUDOptionItem.resetToDefaults();
    hud = new HUDControl();
    host.Controls.Add(hud);
    host.Show();
  }

  T find<T>(string name) where T : Control { return (T)hud.Controls.Find(name, true)[0]; }

  [Fact]
  public void WithNoOctopusOnlyTheToggleAndOptionsStayUsable()
  {
    Assert.True(find<CheckBox>("enabled_check").Enabled);
    Assert.False(find<CheckBox>("enabled_check").Checked);
    Assert.True(find<Button>("settings_button").Enabled);
    foreach (var name in new[] { "trs_combo", "vef_combo", "surf_check", "paint_check", "multiplier_numeric", "volume_text", "speedopt_button" })
      Assert.False(hud.Controls.Find(name, true)[0].Enabled, name);
    Assert.NotNull(find<CheckBox>("surf_check").Image);

    find<Button>("trs_combo").Enabled = true;
    find<Button>("trs_combo").PerformClick(); // does nothing without an octopus
    find<Button>("settings_button").PerformClick();
    Assert.Equal("-_OptionsPage _NordaVik", RhUtil.RhinoApp().m_command_history[RhUtil.RhinoApp().m_command_history.Count - 1]);
    hud.updateVolume();
    Assert.Equal("Volume Disabled", find<Label>("volume_text").Text);
  }

  [Fact]
  public void VolumeCountsEachSelectedSolidOnceThroughItsGrips()
  {
    var box = new OnBrep();
    for (int i = 0; i < 8; i++) box.m_V.Add(new On3dPoint(2 * (i & 1), (i & 2), (i & 4) / 2));
    box.m_F.AddRange(new[] { new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 },
      new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 } });
    var solid = new MRhinoObject { m_geometry = box };
    var other = new MRhinoObject { m_geometry = box };
    MRhinoDoc.s_activeDoc.m_objects.Clear();
    MRhinoDoc.s_activeDoc.m_objects.AddRange(new[] { solid, other,
      new MRhinoGripObject(solid) { m_selected = true }, new MRhinoGripObject(solid) { m_selected = true } });
    HUDOptionItem.setEnabled(HUDOptions.Volume_Display, true);
    hud.updateVisibility();
    hud.updateEnabled(true);
    hud.updateVolume();
    Assert.Equal(string.Format("Volume: {0}", 8.0), find<Label>("volume_text").Text);
    solid.m_selected = true;
    other.m_selected = true;
    hud.updateVolume();
    Assert.Equal(string.Format("Volume: {0}", 16.0), find<Label>("volume_text").Text);
  }
}
