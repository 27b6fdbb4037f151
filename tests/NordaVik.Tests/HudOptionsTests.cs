using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NordaVik;
using RMA.Rhino;
using Xunit;

public class HudOptionsTests : IDisposable
{
  public HudOptionsTests()
  {
    TSConnect.Connect.s_Octopus = null;
    MRhinoProfileContext.s_path = Path.GetTempFileName();
    HUDOptionItem.resetToDefaults();
    HUDOptionItem.saveOptions();
  }
  public void Dispose() { File.Delete(MRhinoProfileContext.s_path); }

  static readonly HUDOptions[] on = { HUDOptions.MEMEnabled, HUDOptions.TRS_Radio, HUDOptions.Pivot,
    HUDOptions.VEF_Radio, HUDOptions.Paint_Toggle, HUDOptions.RetopoSnap_Toggle, HUDOptions.Hotkey_Toggle,
    HUDOptions.Options, HUDOptions.MicroSelection_Display };

  [Fact]
  public void DefaultsByOption()
  {
    HUDOptionItem.setEnabled(HUDOptions.DragMode_Combined, true);
    HUDOptionItem.OptAutohideHUD = true;
    new HUDOptionsControl().resetItems();
    foreach (HUDOptions e in Enum.GetValues(typeof(HUDOptions)))
      Assert.True(on.Contains(e) == HUDOptionItem.isEnabled(e), e.ToString());
    Assert.True(HUDOptionItem.OptAutoshowHUD);
    Assert.False(HUDOptionItem.OptAutohideHUD);
  }

  [Fact]
  public void CancelRevertsToTheLastApply()
  {
    var page = new HUDOptionsControl();
    var list = (CheckedListBox)page.Controls.Find("checkedListBox1", true)[0];
    var autoshow = (CheckBox)page.Controls.Find("opt_autoshow_hud", true)[0];
    list.SetItemChecked((int)HUDOptions.Speed_Options, true);
    autoshow.Checked = false;
    Assert.True(HUDOptionItem.isEnabled(HUDOptions.Speed_Options));
    page.revertChanges();
    Assert.False(HUDOptionItem.isEnabled(HUDOptions.Speed_Options));
    Assert.False(list.GetItemChecked((int)HUDOptions.Speed_Options));
    Assert.True(HUDOptionItem.OptAutoshowHUD && autoshow.Checked);

    list.SetItemChecked((int)HUDOptions.Speed_Options, true);
    page.applyItems();
    list.SetItemChecked((int)HUDOptions.Options, false);
    page.revertChanges();
    Assert.True(HUDOptionItem.isEnabled(HUDOptions.Speed_Options));
    Assert.True(HUDOptionItem.isEnabled(HUDOptions.Options));
  }

  [Fact]
  public void ProfileRoundTripBecomesTheRevertBaseline()
  {
    var plugin = new NordaVikPlugin();
    var pc = new MRhinoProfileContext();
    HUDOptionItem.setEnabled(HUDOptions.Volume_Display, true);
    HUDOptionItem.setEnabled(HUDOptions.Options, false);
    HUDOptionItem.OptShowV2ViewportHUD = true;
    plugin.SaveProfile("NordaVik", ref pc);

    HUDOptionItem.resetToDefaults();
    plugin.LoadProfile("NordaVik", ref pc);
    Assert.True(HUDOptionItem.isEnabled(HUDOptions.Volume_Display));
    Assert.False(HUDOptionItem.isEnabled(HUDOptions.Options));
    Assert.True(HUDOptionItem.OptShowV2ViewportHUD);
    Assert.True(HUDOptionItem.OptAutoshowHUD && !HUDOptionItem.OptAutohideHUD);

    HUDOptionItem.setEnabled(HUDOptions.Volume_Display, false);
    HUDOptionItem.loadSavedOptions();
    Assert.True(HUDOptionItem.isEnabled(HUDOptions.Volume_Display));
  }
}
