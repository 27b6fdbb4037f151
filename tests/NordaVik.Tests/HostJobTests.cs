using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NordaVik;
using RhinoHost;
using RMA.Rhino;
using RMA.UI;
using TSConnect;
using tsImplementationDetails;
using Xunit;

/// <summary>
/// Starts the host runner afresh, as a user starts it, with the plug-ins beside it.
/// </summary>
static class Start
{
  public static void Reset()
  {
    Connect.s_Octopus = null;
    Connect.s_Squid = null;
    // The core's glue as a new process has it: no resolver, no octopus.
    foreach (string f in new[] { "sResolverInstalled", "sOctopusProvided" })
      typeof(PriroTraPlugIn).Assembly.GetType("Glue").GetField(f, BindingFlags.NonPublic | BindingFlags.Static)
        .SetValue(null, false);
    TSUIOctopus.sSelectionSetsUpdatedFuncs = null;
    TSUIOctopus.sHUDStatusUpdatedFuncs = null;
    ((IList)typeof(MRhinoEventWatcher).GetField("s_watchers", BindingFlags.NonPublic | BindingFlags.Static)
      .GetValue(null)).Clear();
    HUDOptionItem.resetToDefaults();
    HUDOptionItem.saveOptions();
    // The history and the queued answers live on the shared App, not on the host, so they must be
    // emptied here.
    HostForm.App.m_command_history.Clear();
    HostForm.App.m_answers.Clear();
  }

  public static HostForm Host()
  {
    var h = new HostForm();
    h.Show();
    // The constructor sets the host's Prompt, which loops on DoEvents until someone types.
    // Clearing it after construction keeps a test from blocking.
    HostForm.App.m_prompter = null; // no answer waiting cancels
    return h;
  }

  public static TSUIOctopus Oc { get { return (TSUIOctopus)Connect.octopus(); } }
  public static HUDControl Hud { get { return NordaVikPlugin.thePlugin.m_hud_control; } }
  /// <summary>
  /// Throws IndexOutOfRangeException when no control has that name, and InvalidCastException when
  /// the type is wrong.
  /// </summary>
  public static T Find<T>(Control c, string name) where T : Control { return (T)c.Controls.Find(name, true)[0]; }
  public static T Field<T>(object o, string name)
  {
    // Finds only fields declared on o's own runtime type, not private fields of its base classes.
    return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
  }
  /// <summary>
  /// A user's click on a button or check, shown or not.
  /// </summary>
  public static void Click(Control c)
  {
    // OnClick is protected, so it is reached by reflection. It runs even for hidden or disabled
    // controls, and a CheckBox with AutoCheck flips its state in it.
    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
      .Invoke(c, new object[] { EventArgs.Empty });
  }
  public static void Click(string hudName) { Click(Hud.Controls.Find(hudName, true)[0]); }
  public static string Last(int back = 0)
  {
    var h = HostForm.App.m_command_history;
    // 0 is the newest line, 1 the one before it. Throws when the history is shorter than that.
    return h[h.Count - 1 - back];
  }

  /// <summary>
  /// Runs the actions in turn, each on the next form that shows and passes which.
  /// </summary>
  public static Timer OnForms(Func<Form, bool> which, params Action<Form>[] acts)
  {
    var q = new Queue<Action<Form>>(acts);
    var done = new HashSet<Form>();
    // A WinForms timer still ticks while ShowDialog runs its modal loop, so it can drive dialogs
    // that block the test thread. The caller must dispose it.
    var t = new Timer { Interval = 30 };
    t.Tick += (s, e) => {
      Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && which(x) && !done.Contains(x));
      if (f == null || q.Count == 0) return;
      // Each form gets at most one action, so a dialog still open on the next tick is not handled
      // twice. A dialog shown again must therefore be a new form.
      done.Add(f);
      q.Dequeue()(f);
    };
    t.Start();
    return t;
  }
}

[Collection("glue")]
public class HostJobTests : IDisposable
{
  /// <summary>
  /// Each test gets its own profile file, so settings the host saves never reach other tests or the
  /// user's profile.
  /// </summary>
  string profile = Path.GetTempFileName();
  HostForm host;

  public HostJobTests()
  {
    // Set before the host is made, because loading the plug-ins reads their profiles from this
    // path.
    MRhinoProfileContext.s_path = profile;
    Start.Reset();
    host = Start.Host();
  }
  public void Dispose()
  {
    // Disposing the host clears its commands, prompter and watcher from the shared App.
    host.Dispose();
    File.Delete(profile);
  }

  [Fact]
  public void HudButtonsChangeTheOctopusAndShowItsState()
  {
    var oc = Start.Oc;
    var hud = Start.Hud;
    Start.Click("translate_check"); // off: turns it on with translate
    Assert.True(oc.HUDEnabled && oc.HUDStyle == HUDStyles.HUD_Translate);
    Assert.True(Start.Find<CheckBox>(hud, "enabled_check").Checked &&
      Start.Find<CheckBox>(hud, "translate_check").Checked);
    Start.Click("rotate_check");
    Start.Click("trs_combo");
    Assert.Equal(HUDStyles.HUD_Scale, oc.HUDStyle);
    Assert.True(Start.Find<CheckBox>(hud, "scale_check").Checked && !Start.Find<CheckBox>(hud, "rotate_check").Checked);
    Start.Click("edge_check");
    Start.Click("vef_combo");
    Assert.Equal(HUDSelModes.HUD_Faces, oc.HUDSelMode);
    Start.Click("surf_check");
    Assert.True(Start.Find<CheckBox>(hud, "surf_check").Checked);
    Start.Click("dragmode_combo");
    Assert.Equal(HUDDragModes.HUD_DragCPlane, oc.HUDDragMode);
    foreach (string c in new[] { "paint_check", "softmanip_check", "retopo_check", "hotkeys_check", "speedopt_button" })
      Start.Click(c);
    Assert.True(oc.HUDPaintEnabled && oc.HUDSoftManipEnabled && oc.HUDRetopoSnapEnabled && oc.HUDHotkeysEnabled);
    Assert.Equal(HUDSpeedSettings.HUD_FastClicking, oc.HUDSpeedSetting);
    Assert.True(Start.Find<CheckBox>(hud, "retopo_check").Checked);

    Start.Click("retopo_settings_button");
    Assert.Equal("Retopology snap: on", Start.Last());
    // Setting Value raises ValueChanged, which the HUD passes on to the octopus (checked below).
    Start.Find<NumericUpDown>(hud, "softmanip_radius_numeric").Value = 7.5m;
    Start.Find<NumericUpDown>(hud, "multiplier_numeric").Value = 3m;
    Assert.Equal(7.5, oc.HUDSoftManipRadius);
    Assert.Equal(3.0, oc.HUDMultiplier);
    // Answers are queued before the click because, with no prompter, a prompt reads only from this
    // queue.
    HostForm.App.m_answers.Enqueue("0.25");
    Start.Click("multiplier_button");
    HostForm.App.m_answers.Enqueue("x"); // asked again
    HostForm.App.m_answers.Enqueue("12");
    Start.Click("softmanip_radius_button");
    // A point is typed as x,y,z.
    HostForm.App.m_answers.Enqueue("1,2.5,-3");
    Start.Click("setpivot_button");
    Assert.Equal(0.25m, Start.Find<NumericUpDown>(hud, "multiplier_numeric").Value);
    Assert.Equal(12m, Start.Find<NumericUpDown>(hud, "softmanip_radius_numeric").Value);
    Assert.Equal(new RMA.OpenNURBS.On3dPoint(1, 2.5, -3), oc.mPivot);
    // No answer waits and no prompt is given: cancelled, nothing changes.
    Start.Click("multiplier_button");
    Start.Click("setpivot_button");
    Assert.Equal(0.25, oc.HUDMultiplier);
    Assert.Equal(new RMA.OpenNURBS.On3dPoint(1, 2.5, -3), oc.mPivot);

    // Turning the HUD off greys out its tools but leaves the settings button usable.
    Start.Click("enabled_check");
    Assert.False(oc.HUDEnabled);
    Assert.False(Start.Find<Control>(hud, "paint_check").Enabled);
    Assert.True(Start.Find<Control>(hud, "settings_button").Enabled);
  }

  [Fact]
  public void HudStartsInStepWithTheCore()
  {
    // 1 and 2 are the core's multiplier and soft-manipulation radius after Reset.
    Assert.Equal(1m, Start.Find<NumericUpDown>(Start.Hud, "multiplier_numeric").Value);
    Assert.Equal(2m, Start.Find<NumericUpDown>(Start.Hud, "softmanip_radius_numeric").Value);
    Assert.Equal("Selection empty", Start.Find<Label>(Start.Hud, "selinfo_text").Text);
  }

  [Fact]
  public void HudPromptsKeepOnlyNumbersInTheBoxesRanges()
  {
    HostForm.App.m_answers.Enqueue("500");
    Start.Click("multiplier_button");
    HostForm.App.m_answers.Enqueue("-1");
    Start.Click("softmanip_radius_button");
    // 500 and -1 fall outside the boxes' ranges and are refused. The queue is then empty, so the
    // repeated prompt cancels and the values stay at 1 and 2.
    Assert.Equal(1.0, Start.Oc.HUDMultiplier);
    Assert.Equal(2.0, Start.Oc.HUDSoftManipRadius);
  }

  [Fact]
  public void SelectionAndVolumeDisplaysFollowTheSelection()
  {
    HUDOptionItem.setEnabled(HUDOptions.Volume_Display, true);
    HUDOptionItem.setEnabled(HUDOptions.Selection_Display, true);
    Start.Hud.updateVisibility();
    Start.Oc.HUDEnabled = true;
    // Each box is added before its eight grips, so the boxes sit at indices 0, 9 and 18 and their
    // grips at 1-8, 10-17 and 19-26.
    host.Pick(0, false); // the 2x2x2 box
    host.Pick(1, true);  // two of its grips
    host.Pick(2, true);
    // Only breps add volume: 2*2*2 = 8. string.Format makes the expected text follow the current
    // culture, as the label's does.
    Assert.Equal(string.Format("Volume: {0}", 8.0), Start.Find<Label>(Start.Hud, "volume_text").Text);
    Assert.Equal("    Breps:   1\r\n    Grips:   2\r\n", Start.Find<Label>(Start.Hud, "selinfo_text").Text);
    Assert.Equal(new[] { "B 1", "G 2" },
      Start.Find<Control>(Start.Hud, "selmicro_Flow").Controls.Cast<Control>().Select(c => c.Text));
    Control old = Start.Find<Control>(Start.Hud, "selmicro_Flow").Controls[0];
    host.Pick(9, true);  // the 1x2x3 box
    // 8 + 1*2*3 = 14.
    Assert.Equal(string.Format("Volume: {0}", 14.0), Start.Find<Label>(Start.Hud, "volume_text").Text);
    Assert.True(old.IsDisposed); // the strip's old labels are let go
    host.Pick(18, false); // the 3x3x1 box alone
    // 3*3*1 = 9.
    Assert.Equal(string.Format("Volume: {0}", 9.0), Start.Find<Label>(Start.Hud, "volume_text").Text);
    host.Pick(-1, false);
    Assert.Equal("Selection empty", Start.Find<Label>(Start.Hud, "selinfo_text").Text);
  }

  [Fact]
  public void HudTogglesAndShowsOrHidesItselfAsTheOptionsSay()
  {
    Guid hud = HUDDockBar.ID();
    HUDOptionItem.OptAutohideHUD = true;
    Assert.True(MRhinoDockBarManager.IsDockBarVisible(hud));
    host.RunCommandLine("_tsEditMode _Enter");
    Assert.False(MRhinoDockBarManager.IsDockBarVisible(hud));
    host.RunCommandLine("_tsEditMode _Enter");
    host.Pick(0, false);         // shown with auto-hide on: enabled, so it stays
    Assert.True(Start.Hud.Visible && Start.Oc.HUDEnabled);
    Start.Oc.HUDEnabled = false; // auto-hide
    Assert.False(MRhinoDockBarManager.IsDockBarVisible(hud));
    Start.Oc.HUDEnabled = true;  // auto-show
    Assert.True(MRhinoDockBarManager.IsDockBarVisible(hud));
    host.CloseBar(hud);          // auto-show on: closing clears HUDEnabled
    Assert.False(Start.Oc.HUDEnabled || MRhinoDockBarManager.IsDockBarVisible(hud));

    // With both options off, the HUD's visibility no longer follows HUDEnabled.
    HUDOptionItem.OptAutoshowHUD = HUDOptionItem.OptAutohideHUD = false;
    host.RunCommandLine("tsEditMode _Enter");
    Start.Oc.HUDEnabled = true;
    host.CloseBar(hud);
    Assert.True(Start.Oc.HUDEnabled);
    Assert.False(MRhinoDockBarManager.IsDockBarVisible(hud));
    Start.Oc.HUDEnabled = false; // neither option: stays hidden
    Start.Oc.HUDEnabled = true;
    Assert.False(MRhinoDockBarManager.IsDockBarVisible(hud));
  }

  [Fact]
  public void SelectionSetsPanelSavesAddsLoadsRenamesAndDeletes()
  {
    host.RunCommandLine("tsSelectionSets");
    Assert.True(MRhinoDockBarManager.IsDockBarVisible(SelectionSetsDockBar.ID()));
    var panel = NordaVikPlugin.thePlugin.m_selset_control;
    var name = Start.Field<TextBox>(panel, "name_text");
    var list = Start.Field<ListBox>(panel, "sets_list");
    Control[] b = Start.Field<FlowLayoutPanel>(panel, "button_Flow").Controls
      .Cast<Control>()
      .ToArray(); // save add load delete rename
    var doc = HostForm.Doc.m_objects;
    // The first box and one of its grips give "first (2)". The box at index 9 alone gives "second
    // (1)".
    host.Pick(0, false);
    host.Pick(1, true);
    name.Text = "first";
    Start.Click(b[0]);
    host.Pick(9, false);
    name.Text = "second";
    Start.Click(b[0]);
    Assert.Equal(new[] { "first (2)", "second (1)" }, list.Items.Cast<string>());
    list.SelectedIndex = 0;
    Start.Click(b[1]); // add the 1x2x3 box to first
    Assert.Equal("first (3)", list.Items[0]);
    host.Pick(-1, false);
    // Removing index 1 moves the 1x2x3 box from 9 to 8. The set still counts 3, but loading
    // selects only the objects still in the document: indices 0 and 8.
    doc.RemoveAt(1);   // a grip of first goes
    Start.Click(b[2]);
    Assert.Equal(new[] { doc[0], doc[8] }, doc.Where(o => o.m_selected));
    name.Text = "second"; // in use: refused
    Start.Click(b[4]);
    name.Text = "renamed";
    Start.Click(b[4]);
    Assert.Equal(new[] { "renamed (3)", "second (1)" }, list.Items.Cast<string>());
    list.SelectedIndex = 0;
    Start.Click(b[3]);
    Assert.Equal(new[] { "second (1)" }, list.Items.Cast<string>());
    Assert.Equal(0, Start.Oc.selectionSetCount("renamed"));
  }

  [Fact]
  public void OptionsPageShowsHidesItemsAndAppliesCancelsOrRestoresDefaults()
  {
    // The host names its Options dialog "Options". The three actions below run on its next three
    // showings, in order.
    Func<Form, bool> options = f => f.Name == "Options";
    Action<Form, string> press = (f, n) => Start.Find<Button>(f, n).PerformClick();
    // Set away from its default so the effect of the Defaults button shows in the check further
    // down.
    Start.Oc.HUDMultiplier = 5;
    bool defaultsShown = false;
    using (Start.OnForms(options,
      f => { // hide Pivot, show Speed, keep auto-hide off and the text viewport HUD: OK
        var l = Start.Find<CheckedListBox>(f, "checkedListBox1");
        l.SetItemChecked((int)HUDOptions.Pivot, false);
        l.SetItemChecked((int)HUDOptions.Speed_Options, true);
        Start.Find<CheckBox>(f, "opt_autohide_hud").Checked = false;
        Start.Find<CheckBox>(f, "opt_show_text_viewport_HUD").Checked = true;
        press(f, "ok");
      },
      f => {
        Start.Find<CheckedListBox>(f, "checkedListBox1").SetItemChecked((int)HUDOptions.Options, false);
        press(f, "cancel");
      },
      f => { defaultsShown = Start.Find<Button>(f, "defaults").Visible; press(f, "defaults"); press(f, "ok"); })) {
      Start.Click("settings_button"); // runs "-_OptionsPage _NordaVik"
      Assert.False(Start.Find<Control>(Start.Hud, "setpivot_button").Visible);
      Assert.True(Start.Find<Control>(Start.Hud, "speedopt_button").Visible);
      Assert.False(HUDOptionItem.OptAutohideHUD);
      Assert.True(Start.Oc.HUDShowFullHUD);
      // The second dialog unchecks Options and then cancels, so nothing is applied and the
      // settings button stays visible.
      host.RunCommandLine("OptionsPage NordaVik");
      Assert.True(Start.Find<Control>(Start.Hud, "settings_button").Visible);
      Assert.True(HUDOptionItem.isEnabled(HUDOptions.Options));
      // The third dialog presses Defaults and then OK. This restores Pivot, hides Speed, turns the
      // full HUD off and puts the multiplier back from 5 to 1.
      host.RunCommandLine("OptionsPage NordaVik");
    }
    Assert.True(Start.Find<Control>(Start.Hud, "setpivot_button").Visible);
    Assert.False(Start.Find<Control>(Start.Hud, "speedopt_button").Visible);
    Assert.True(defaultsShown);
    Assert.False(Start.Oc.HUDShowFullHUD);
    Assert.Equal(1.0, Start.Oc.HUDMultiplier);
    host.RunCommandLine("OptionsPage PriroTra"); // it adds no pages
    Assert.Equal("PriroTra has no options pages.", Start.Last());
  }

  [Fact]
  public void MatchDialogReturnsEachResultWithTheSettingsItEdited()
  {
    Func<Form, bool> match = f => f is tsMatchForm;
    Action<Form, string> press = (f, n) => Start.Find<Button>(f, n).PerformClick();
    string shown = "";
    Action<Form> see = f =>
      shown += Start.Find<RadioButton>(f, "G2_radio").Enabled + " " +
        Start.Find<TextBox>(f, "tangent_scale_textbox").Text + "; ";
    // Preview and manual alignment end the dialog and tsMatch shows a new one. The first run
    // therefore takes three forms and each later run one.
    using (Start.OnForms(match,
      f => { see(f); Start.Find<TextBox>(f, "tangent_scale_textbox").Text = "1.5"; press(f, "preview_button"); },
      f => { Start.Find<CheckBox>(f, "arclength_check").Checked = true; press(f, "manual_alignment_button"); },
      f => { see(f); press(f, "OK_button"); },
      f => { Start.Find<TextBox>(f, "maximum_refinements_textbox").Text = "9"; press(f, "cancel_button"); },
      f => { Start.Find<TextBox>(f, "maximum_refinements_textbox").Text = "4"; f.Close(); })) {
      host.RunCommandLine("tsMatch");
      Assert.Equal("Match: OK", Start.Last(1));
      Assert.Equal("True 1; True 1.5; ", shown); // G2 offered; the match's default, then the edit
      Assert.Contains("quality G1, arc length True, tangent scale 1.5", Start.Last());
      Assert.Contains("(tolerance 0.001, doc tolerance False, steps 1)", Start.Last());
      host.RunCommandLine("tsMatch");
      Assert.Equal("Match: Cancel", Start.Last(1));
      // The 9 typed before Cancel is not kept.
      Assert.Contains("steps 1)", Start.Last()); // cancel copies nothing back
      host.RunCommandLine("tsMatch");
      Assert.Equal("Match: Cancel", Start.Last(1));
      Assert.Contains("steps 1)", Start.Last()); // nor does the close box
    }
  }
}
