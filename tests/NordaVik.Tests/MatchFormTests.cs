using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NordaVik;
using TSConnect;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// An octopus whose PumpMessages runs the test's user action on the open match form.
/// </summary>
class PumpOctopus : IUIOctopus
{
  public Action<tsMatchForm> user;
  public void PumpMessages()
  {
    Application.DoEvents();
    var f = Application.OpenForms.OfType<tsMatchForm>().LastOrDefault();
    if (f != null && f.Visible) user(f);
  }
  public void selectionSetSave(string name) { }
  public void selectionSetLoad(string name) { }
  public void selectionSetAdd(string name) { }
  public void selectionSetDelete(string name) { }
  public void selectionSetRename(string oldname, string newname) { }
  public List<string> selectionSetNames() { return new List<string>(); }
  public int selectionSetCount(string name) { return 0; }
  public void selectionSetAddDelegate(SelectionSetsUpdated func) { }
  public string getTranslatedString(string english) { return english; }
  public bool HUDEnabled { get; set; }
  public HUDStyles HUDStyle { get; set; }
  public HUDSelModes HUDSelMode { get; set; }
  public double HUDMultiplier { get; set; }
  public HUDDragModes HUDDragMode { get; set; }
  public bool HUDPaintEnabled { get; set; }
  public bool HUDSoftManipEnabled { get; set; }
  public double HUDSoftManipRadius { get; set; }
  public bool HUDRetopoSnapEnabled { get; set; }
  public bool HUDHotkeysEnabled { get; set; }
  public bool HUDShowFullHUD { get; set; }
  public HUDSpeedSettings HUDSpeedSetting { get; set; }
  public void HUDStatusAddDelegate(HUDStatusUpdated func) { }
  public void HUDFillSelInfo(ref List<string> names, ref List<int> counts, bool micro) { }
  public void HUDInteractiveGetMultiplier() { }
  public void HUDInteractiveGetSoftRadius() { }
  public void HUDInteractiveGetPivot() { }
  public void showHelpTopic(string topic) { }
}

public class MatchFormTests : IDisposable
{
  PumpOctopus oc = new PumpOctopus();
  tsMatchUI ui = new tsMatchUI {
    use_arclength = true, match_quality = 2, c_available_match_quality = 2, tangent_scale = 1.5,
    curv_param_weight = 1, use_propagation = true, width_of_propagation = 3.25, use_refinement = true,
    refinement_tolerance = 0.01, num_refinement_steps = 7 };

  public MatchFormTests() { Connect.s_Octopus = oc; }
  public void Dispose() { Connect.s_Octopus = null; }

  static T find<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true)[0]; }

  [Fact]
  public void UnparsableTextKeepsTheOldValueAndOddValuesAreNormalised()
  {
    ui.match_quality = 5;        // checks no radio, so stays as it is
    ui.curv_param_weight = 0.5;  // only 1.0 checks the box: comes back 0
    oc.user = f => {
      find<TextBox>(f, "maximum_refinements_textbox").Text = (2.5).ToString();
      find<TextBox>(f, "falloff_distance_textbox").Text = "abc";
      find<CheckBox>(f, "falloff_check").Checked = false;
      find<Button>(f, "OK_button").PerformClick();
    };
    ui.doGUI();
    Assert.Equal(5, ui.match_quality);
    Assert.Equal(0.0, ui.curv_param_weight);
    Assert.Equal(7, ui.num_refinement_steps);
    Assert.Equal(3.25, ui.width_of_propagation);
    Assert.False(ui.use_propagation);
  }
}
