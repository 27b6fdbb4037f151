using System.Windows.Forms;
using NordaVik;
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
    foreach (var name in new[] { "trs_combo", "vef_combo", "surf_check", "paint_check", "multiplier_numeric",
      "volume_text", "speedopt_button" })
      Assert.False(hud.Controls.Find(name, true)[0].Enabled, name);
    Assert.NotNull(find<CheckBox>("surf_check").Image);

    find<Button>("trs_combo").Enabled = true;
    find<Button>("trs_combo").PerformClick(); // does nothing without an octopus
    find<Button>("settings_button").PerformClick();
    Assert.Equal("-_OptionsPage _NordaVik",
      RhUtil.RhinoApp().m_command_history[RhUtil.RhinoApp().m_command_history.Count - 1]);
    hud.updateVolume();
    Assert.Equal("Volume Disabled", find<Label>("volume_text").Text);
  }
}
