/*
 * A toolbar for Rhino that shows and edits HUD settings held by the IUIOctopus returned from
 * CSManagedGlue.octopus(). Click and value handlers write to octopus properties by toggling a
 * flag, cycling an enum or starting an interactive prompt; they do not redraw the toolbar. The
 * widgets show new state only when refreshHUDStatus or the public set and update methods run
 * again. Every octopus-dependent method returns early, or blanks its display, when the octopus is
 * null. On each layout of outerFlow, the control picks a horizontal or vertical orientation from
 * its own aspect ratio and reapplies per-option visibility.
 */
using System;

using System.Windows.Forms;
using System.Collections.Generic;

using TSConnect;
using RMA.Rhino;
using RMA.OpenNURBS;

using System.Linq;

namespace NordaVik {

  public partial class HUDControl : UserControl {
    /// <summary>
    /// Walks c and all of its descendants depth-first, passing each non-empty Text and HUDtooltip
    /// tip through CSManagedGlue.tr; empty strings are skipped. Tips on DynamicTooltip are not
    /// touched. Running this twice on the same tree would pass already-translated text through tr
    /// again.
    /// </summary>
    public void translateControlRecursive(Control c) {
      if (c.Text.Length > 0) {
        c.Text = CSManagedGlue.tr(c.Text);
      }
      string tt = HUDtooltip.GetToolTip(c);
      if (tt.Length > 0) {
        HUDtooltip.SetToolTip(c, CSManagedGlue.tr(tt));
      }
      foreach (Control subc in c.Controls) {
        translateControlRecursive(subc);
      }
    }

    /// <summary>
    /// Translates the designer's texts, then pulls the current state from the octopus, whose texts
    /// come translated already. With no octopus, everything but the enable and options buttons starts disabled.
    /// </summary>
    public HUDControl() {
      InitializeComponent();
      // Must follow InitializeComponent, because the texts and tips exist only after it, and
      // precede refreshHUDStatus, so that strings set there are not translated twice.
      translateControlRecursive(this);
      refreshHUDStatus();
    }

    /// <summary>
    /// Maps each HUDOptions value to the widget it shows or hides. The two _Radio options return
    /// whole flow panels, so every button inside them, including surf_check and the zero-size
    /// separators, hides together. Values not listed return null, which updateVisibility skips.
    /// </summary>
    public Control getHUDControl(HUDOptions e) {
      switch (e) {
        case HUDOptions.MEMEnabled:
          return enabled_check;
        case HUDOptions.TRS_Combined:
          return trs_combo;
        case HUDOptions.TRS_Radio:
          return trs_Flow;
        case HUDOptions.Pivot:
          return setpivot_button;
        case HUDOptions.VEF_Combined:
          return vef_combo;
        case HUDOptions.VEF_Radio:
          return vef_Flow;
        case HUDOptions.Paint_Toggle:
          return paint_check;
        case HUDOptions.DragMode_Combined:
          return dragmode_combo;
        case HUDOptions.Multiplier_Button:
          return multiplier_button;
        case HUDOptions.Multiplier_Edit:
          return multiplier_numeric;
        case HUDOptions.Soft_Toggle:
          return softmanip_check;
        case HUDOptions.SoftRadius_Button:
          return softmanip_radius_button;
        case HUDOptions.SoftRadius_Edit:
          return softmanip_radius_numeric;
        case HUDOptions.RetopoSnap_Toggle:
          return retopo_check;
        case HUDOptions.RetopoSnap_Settings_Button:
          return retopo_settings_button;
        case HUDOptions.Hotkey_Toggle:
          return hotkeys_check;
        case HUDOptions.Speed_Options:
          return speedopt_button;
        case HUDOptions.Options:
          return settings_button;
        case HUDOptions.Volume_Display:
          return volume_text;
        case HUDOptions.Selection_Display:
          return selinfo_text;
        case HUDOptions.MicroSelection_Display:
          return selmicro_Flow;
        default:
          return null;
      }
    }

    /// <summary>
    /// Sets the cycling button's image and makes the three checkboxes behave as a radio group.
    /// HUD_None clears all three and shows manip_hidden. Unknown values leave every widget
    /// unchanged.
    /// </summary>
    public void setHUDStyle(HUDStyles style) {
      switch (style) {
        case HUDStyles.HUD_None:
          trs_combo.Image = NordaVik.Properties.Resources.manip_hidden;
          translate_check.Checked = false;
          rotate_check.Checked = false;
          scale_check.Checked = false;
          break;
        case HUDStyles.HUD_Translate:
          trs_combo.Image = NordaVik.Properties.Resources.manip_translate;
          translate_check.Checked = true;
          rotate_check.Checked = false;
          scale_check.Checked = false;
          break;
        case HUDStyles.HUD_Rotate:
          trs_combo.Image = NordaVik.Properties.Resources.manip_rotate;
          translate_check.Checked = false;
          rotate_check.Checked = true;
          scale_check.Checked = false;
          break;
        case HUDStyles.HUD_Scale:
          trs_combo.Image = NordaVik.Properties.Resources.manip_scale;
          translate_check.Checked = false;
          rotate_check.Checked = false;
          scale_check.Checked = true;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Same pattern as setHUDStyle for the four selection modes. HUD_Surfs shows sel_surfs on
    /// vef_combo, an image the designer never assigns, and unknown values return without changes.
    /// </summary>
    public void setHUDSelMode(HUDSelModes mode) {
      switch (mode) {
        case HUDSelModes.HUD_Verts:
          vef_combo.Image = NordaVik.Properties.Resources.sel_verts;
          vert_check.Checked = true;
          edge_check.Checked = false;
          face_check.Checked = false;
          surf_check.Checked = false;
          break;
        case HUDSelModes.HUD_Edges:
          vef_combo.Image = NordaVik.Properties.Resources.sel_edges;
          vert_check.Checked = false;
          edge_check.Checked = true;
          face_check.Checked = false;
          surf_check.Checked = false;
          break;
        case HUDSelModes.HUD_Faces:
          vef_combo.Image = NordaVik.Properties.Resources.sel_faces;
          vert_check.Checked = false;
          edge_check.Checked = false;
          face_check.Checked = true;
          surf_check.Checked = false;
          break;
        case HUDSelModes.HUD_Surfs:
          vef_combo.Image = NordaVik.Properties.Resources.sel_surfs;
          vert_check.Checked = false;
          edge_check.Checked = false;
          face_check.Checked = false;
          surf_check.Checked = true;
          break;
        default:
          return;
      }
    }

    /// <summary>
    /// Only the image changes here; drag mode has no radio checkboxes.
    /// </summary>
    public void setHUDDragMode(HUDDragModes mode) {
      switch (mode) {
        case HUDDragModes.HUD_DragCPlane:
          dragmode_combo.Image = NordaVik.Properties.Resources.dm_cplane;
          break;
        case HUDDragModes.HUD_DragWorld:
          dragmode_combo.Image = NordaVik.Properties.Resources.dm_world;
          break;
        case HUDDragModes.HUD_DragView:
          dragmode_combo.Image = NordaVik.Properties.Resources.dm_view;
          break;
        case HUDDragModes.HUD_DragNSRF:
          dragmode_combo.Image = NordaVik.Properties.Resources.dm_uvn;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Asks the octopus for two parallel lists, with false as the flag, and formats one line per
    /// entry into selinfo_text. For example, types ["Faces","Edges"] with values [4,12] give "
    /// Faces:   4\r\n    Edges:   12\r\n" and a tooltip string of "Faces: 4\nEdges: 12\n". Type
    /// names are used untranslated here, unlike the micro labels. Lists of different lengths abort
    /// the update and leave the old text.
    /// </summary>
    public void updateSelectionInfo() {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        selinfo_text.Text = "";
        selmicro_Flow.Controls.Clear();
        DynamicTooltip.RemoveAll();
        return;
      }

      string newinfo = "";
      string newmicro = "";
      var infotypes = new List<string>();
      var infovalues = new List<int>();

      oc.HUDFillSelInfo(ref infotypes, ref infovalues, false);
      if (infotypes.Count != infovalues.Count) {
        return;
      }

      for (int i = 0; i < infotypes.Count; i++) {
        newinfo += string.Format("    {0}:   {1}\r\n", infotypes[i], infovalues[i]);
        newmicro += string.Format("{0}: {1}\n", infotypes[i], infovalues[i]);
      }

      // An empty list rebuilds the micro panel with an empty tooltip. When the label text also
      // differs, the block below calls updateMicroSelectionInfo a second time.
      if (newinfo.Length == 0) {
        newinfo = CSManagedGlue.tr("Selection empty");
        updateMicroSelectionInfo(newmicro);
      }

      // don't update this unless it's changed, because it screws with the RhinoUI events
      if (selinfo_text.Text != newinfo) {
        selinfo_text.Text = newinfo;
        updateMicroSelectionInfo(newmicro);
      }
    }

    /// <summary>
    /// Re-queries the octopus with the flag set to true, so the labels come from this second list,
    /// not from the tooltip text passed in. Each label reads "&lt;translated type&gt;
    /// &lt;value&gt;", and every label shares the same tooltip. A null octopus blanks selinfo_text
    /// but leaves the micro panel as it is.
    /// </summary>
    public void updateMicroSelectionInfo(string tooltip) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        selinfo_text.Text = "";
        return;
      }

      var infotypes = new List<string>();
      var infovalues = new List<int>();
      oc.HUDFillSelInfo(ref infotypes, ref infovalues, true);

      if (infotypes.Count != infovalues.Count) {
        return;
      }

      // Layout is suspended so the panel does not relayout after every disposal and insertion.
      SuspendLayout();

      // The children are copied into a list first, because disposing a WinForms control removes it
      // from its parent's Controls collection, which would change the collection while it is being
      // enumerated.
      foreach (Control old in selmicro_Flow.Controls.Cast<Control>().ToList()) {
        old.Dispose();
      }
      selmicro_Flow.Controls.Clear();
      // DynamicTooltip holds tips only for these labels, so clearing all tips drops the ones
      // attached to the disposed labels.
      DynamicTooltip.RemoveAll();
      for (int i = 0; i < infotypes.Count; i++) {
        var label = new System.Windows.Forms.Label();
        label.Text = CSManagedGlue.tr(infotypes[i]) + " " + infovalues[i].ToString();
        label.Margin = new Padding(0);
        label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        label.AutoSize = true;
        selmicro_Flow.Controls.Add(label);

        DynamicTooltip.SetToolTip(label, tooltip);
      }

      // New labels get their orientation-dependent MinimumSize only when
      // updateMicroSelectionDirection next runs.
      ResumeLayout();
    }

    /// <summary>
    /// Sums the volume of the selected objects. A selected grip counts as its owner, and the
    /// SortedDictionary serves as a set of ids, its values unused. For example, a selected surface
    /// plus two of its grips yield one id, so the volume is added once. Objects whose Brep() is
    /// null add nothing. Any exception shows "Volume: Error" instead of a number.
    /// </summary>
    public void updateVolume() {
      try {
        // volume_text is disabled whenever updateEnabled(false) runs, so a disabled HUD skips the
        // object scan entirely.
        if (volume_text.Visible == false || volume_text.Enabled == false) {
          volume_text.Text = CSManagedGlue.tr("Volume Disabled");
          return;
        }

        MRhinoObjectIterator it = new MRhinoObjectIterator();
        it.EnableSelectedFilter();
        it.IncludeGrips();

        var bset = new SortedDictionary<Guid, int>();
        foreach (MRhinoObject rob in it) {
          var grip = MRhinoGripObject.Cast(rob);
          if (grip == null) {
            Guid id = rob.Attributes().m_uuid;
            if (!bset.ContainsKey(id)) {
              bset.Add(id, 0);
            }
            continue;
          } else {
            Guid id = grip.Owner().Attributes().m_uuid;
            if (!bset.ContainsKey(id)) {
              bset.Add(id, 0);
            }
          }
        }
        double volume = 0;
        foreach (var kv in bset) {
          var orb = new MRhinoObjRef(kv.Key);
          var b = orb.Brep();
          if (b != null) {
            var massprops = new OnMassProperties();
            b.VolumeMassProperties(ref massprops);
            volume += massprops.Volume();
          }
        }
        // The format string is translated before formatting, so translations must keep the {0}
        // placeholder.
        volume_text.Text = string.Format(CSManagedGlue.tr("Volume: {0}"), volume);
      } catch (Exception) {
        volume_text.Text = string.Format(CSManagedGlue.tr("Volume: {0}"), CSManagedGlue.tr("Error"));
      }
    }

    /// <summary>
    /// enabled_check and settings_button are forced on, so the HUD can be re-enabled and its
    /// options opened in either state. retopo_settings_button and the trs_Flow, vef_Flow and
    /// outerFlow panels are not changed here. Only enabled_check's image reflects the state.
    /// </summary>
    public void updateEnabled(bool enabled) {
      enabled_check.Enabled = true;
      enabled_check.Checked = enabled;

      if (enabled) {
        enabled_check.Image = NordaVik.Properties.Resources.em_enabled;
      } else {
        enabled_check.Image = NordaVik.Properties.Resources.em_disabled;
      }

      // disable almost all controls if we're not enabled
      trs_combo.Enabled = enabled;
      translate_check.Enabled = enabled;
      rotate_check.Enabled = enabled;
      scale_check.Enabled = enabled;

      setpivot_button.Enabled = enabled;

      vef_combo.Enabled = enabled;
      vert_check.Enabled = enabled;
      edge_check.Enabled = enabled;
      face_check.Enabled = enabled;
      surf_check.Enabled = enabled;

      dragmode_combo.Enabled = enabled;

      hotkeys_check.Enabled = enabled;

      multiplier_button.Enabled = enabled;
      multiplier_numeric.Enabled = enabled;

      paint_check.Enabled = enabled;

      selinfo_text.Enabled = enabled;
      selmicro_Flow.Enabled = enabled;

      softmanip_check.Enabled = enabled;
      softmanip_radius_button.Enabled = enabled;
      softmanip_radius_numeric.Enabled = enabled;

      retopo_check.Enabled = enabled;

      speedopt_button.Enabled = enabled;

      volume_text.Enabled = enabled;

      settings_button.Enabled = true;
    }

    /// <summary>
    /// Pulls every HUD property from the octopus into the widgets. A null octopus disables
    /// everything through updateEnabled(false).
    /// </summary>
    public void refreshHUDStatus() {
      IUIOctopus oc = CSManagedGlue.octopus();

      if (oc == null) {
        updateEnabled(false);
        return;
      }

      setHUDStyle(oc.HUDStyle);
      setHUDSelMode(oc.HUDSelMode);

      // NumericUpDown throws when Value is set outside Minimum..Maximum, which is 0..100 for this
      // field by default and 0..1000 for the radius. Assigning a different value also raises
      // ValueChanged, which writes the same number back to the octopus.
      multiplier_numeric.Value = (decimal)oc.HUDMultiplier;

      paint_check.Checked = oc.HUDPaintEnabled;

      setHUDDragMode(oc.HUDDragMode);

      // Images of the soft, retopo and hotkey toggles are set only here, so a click changes the
      // octopus state but the image lags until the next refresh.
      softmanip_check.Checked = oc.HUDSoftManipEnabled;

      if (softmanip_check.Checked) {
        softmanip_check.Image = NordaVik.Properties.Resources.softmanip_on;
      } else {
        softmanip_check.Image = NordaVik.Properties.Resources.softmanip_off;
      }

      softmanip_radius_numeric.Value = (decimal)oc.HUDSoftManipRadius;

      retopo_check.Checked = oc.HUDRetopoSnapEnabled;
      if (retopo_check.Checked) {
        retopo_check.Image = NordaVik.Properties.Resources.retoposnap_on;
      } else {
        retopo_check.Image = NordaVik.Properties.Resources.retoposnap_off;
      }

      hotkeys_check.Checked = oc.HUDHotkeysEnabled;

      if (hotkeys_check.Checked) {
        hotkeys_check.Image = NordaVik.Properties.Resources.hotkeyOn;
      } else {
        hotkeys_check.Image = NordaVik.Properties.Resources.hotkeyOff;
      }

      // An unrecognised speed setting keeps the current image.
      switch (oc.HUDSpeedSetting) {
        case HUDSpeedSettings.HUD_Compatible:
          speedopt_button.Image = NordaVik.Properties.Resources.compatible;
          break;
        case HUDSpeedSettings.HUD_FastClicking:
          speedopt_button.Image = NordaVik.Properties.Resources.fast;
          break;
        case HUDSpeedSettings.HUD_FastestClicking:
          speedopt_button.Image = NordaVik.Properties.Resources.fastest;
          break;
        default:
          break;
      }

      // updateVolume runs last because it reads volume_text.Enabled, which updateEnabled has just
      // set.
      updateSelectionInfo();
      updateEnabled(oc.HUDEnabled);
      updateVolume();
    }

    /// <summary>
    /// Applies HUDOptionItem.isEnabled to every HUDOptions value that has a widget. It runs on
    /// every layout of outerFlow.
    /// </summary>
    public void updateVisibility() {
      foreach (HUDOptions option in Enum.GetValues(typeof(HUDOptions))) {
        Control c = getHUDControl(option);
        if (c != null) {
          c.Visible = HUDOptionItem.isEnabled(option);
        }
      }
    }

    /// <summary>
    /// A wider-than-tall control lays out as a horizontal strip; otherwise, including a square, it
    /// stacks vertically. For example, the designer's 32x408 size gives TopDown. The nested panels
    /// follow the outer direction so their buttons line up with the rest.
    /// </summary>
    private void outerFlow_Layout(object sender, LayoutEventArgs evt) {
      if (Width > Height) {
        outerFlow.FlowDirection = FlowDirection.LeftToRight;
        trs_Flow.FlowDirection = FlowDirection.LeftToRight;
        vef_Flow.FlowDirection = FlowDirection.LeftToRight;
      } else {
        outerFlow.FlowDirection = FlowDirection.TopDown;
        trs_Flow.FlowDirection = FlowDirection.TopDown;
        vef_Flow.FlowDirection = FlowDirection.TopDown;
      }
      updateMicroSelectionDirection();
      updateVisibility();
    }

    /// <summary>
    /// Gives each micro label a minimum extent of 30 across the strip, matching the 30x30 buttons:
    /// height 30 when horizontal, width 30 when vertical.
    /// </summary>
    public void updateMicroSelectionDirection() {
      if (Width > Height) {
        selmicro_Flow.FlowDirection = FlowDirection.LeftToRight;
        foreach (Control c in selmicro_Flow.Controls) {
          c.MinimumSize = new System.Drawing.Size(0, 30);
        }
      } else {
        selmicro_Flow.FlowDirection = FlowDirection.TopDown;
        foreach (Control c in selmicro_Flow.Controls) {
          c.MinimumSize = new System.Drawing.Size(30, 0);
        }
      }
    }

    /// <summary>
    /// When the HUD is disabled, the first click enables it and selects Translate. Otherwise,
    /// clicking toggles between Translate and None; from Rotate or Scale it switches to Translate.
    /// </summary>
    private void check_translate_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      if (!oc.HUDEnabled) {
        oc.HUDEnabled = true;
        oc.HUDStyle = HUDStyles.HUD_Translate;
        return;
      }

      if (oc.HUDStyle == HUDStyles.HUD_Translate) {
        oc.HUDStyle = HUDStyles.HUD_None;
      } else {
        oc.HUDStyle = HUDStyles.HUD_Translate;
      }
    }
    /// <summary>
    /// Same as the translate handler, for Rotate.
    /// </summary>
    private void check_rotate_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      if (!oc.HUDEnabled) {
        oc.HUDEnabled = true;
        oc.HUDStyle = HUDStyles.HUD_Rotate;
        return;
      }

      if (oc.HUDStyle == HUDStyles.HUD_Rotate) {
        oc.HUDStyle = HUDStyles.HUD_None;
      } else {
        oc.HUDStyle = HUDStyles.HUD_Rotate;
      }
    }
    /// <summary>
    /// Same as the translate handler, for Scale.
    /// </summary>
    private void check_scale_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      if (!oc.HUDEnabled) {
        oc.HUDEnabled = true;
        oc.HUDStyle = HUDStyles.HUD_Scale;
        return;
      }

      if (oc.HUDStyle == HUDStyles.HUD_Scale) {
        oc.HUDStyle = HUDStyles.HUD_None;
      } else {
        oc.HUDStyle = HUDStyles.HUD_Scale;
      }
    }
    /// <summary>
    /// Clicking the active mode falls back to HUD_Surfs, because selection mode has no "none" state
    /// here. A disabled HUD is enabled and set to Verts in one click.
    /// </summary>
    private void check_verts_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      if (!oc.HUDEnabled) {
        oc.HUDEnabled = true;
        oc.HUDSelMode = HUDSelModes.HUD_Verts;
        return;
      }

      if (oc.HUDSelMode == HUDSelModes.HUD_Verts) {
        oc.HUDSelMode = HUDSelModes.HUD_Surfs;
      } else {
        oc.HUDSelMode = HUDSelModes.HUD_Verts;
      }
    }
    /// <summary>
    /// Same as the vertex handler, for Edges.
    /// </summary>
    private void check_edges_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      if (!oc.HUDEnabled) {
        oc.HUDEnabled = true;
        oc.HUDSelMode = HUDSelModes.HUD_Edges;
        return;
      }

      if (oc.HUDSelMode == HUDSelModes.HUD_Edges) {
        oc.HUDSelMode = HUDSelModes.HUD_Surfs;
      } else {
        oc.HUDSelMode = HUDSelModes.HUD_Edges;
      }
    }
    /// <summary>
    /// Same as the vertex handler, for Faces.
    /// </summary>
    private void check_faces_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      if (!oc.HUDEnabled) {
        oc.HUDEnabled = true;
        oc.HUDSelMode = HUDSelModes.HUD_Faces;
        return;
      }

      if (oc.HUDSelMode == HUDSelModes.HUD_Faces) {
        oc.HUDSelMode = HUDSelModes.HUD_Surfs;
      } else {
        oc.HUDSelMode = HUDSelModes.HUD_Faces;
      }
    }
    /// <summary>
    /// Unlike the other radio handlers, enabling does not return early; the mode is set in the same
    /// click.
    /// </summary>
    private void surf_check_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      if (!oc.HUDEnabled) {
        oc.HUDEnabled = true;
      }
      // only one option for surfaces -- so this is always true
      oc.HUDSelMode = HUDSelModes.HUD_Surfs;
    }

    /// <summary>
    /// Needs no octopus, so it works even when the octopus is null, matching the button being kept
    /// enabled.
    /// </summary>
    private void settings_Click(object sender, EventArgs e) {
      RhUtil.RhinoApp().RunScript("-_OptionsPage _NordaVik");
    }

    /// <summary>
    /// Fires for user edits and for assignments made in refreshHUDStatus alike, and writes the
    /// value back as a double.
    /// </summary>
    private void numeric_multiplier_ValueChanged(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      oc.HUDMultiplier = (double)multiplier_numeric.Value;
    }

    private void numeric_softmanip_radius_ValueChanged(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      oc.HUDSoftManipRadius = (double)softmanip_radius_numeric.Value;
    }

    /// <summary>
    /// Only flips the flag; the checkbox image and the enabled state of the other widgets change
    /// through updateEnabled.
    /// </summary>
    private void enabled_check_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      oc.HUDEnabled = !oc.HUDEnabled;
    }

    /// <summary>
    /// Enables the HUD if needed, then advances in the same click, unlike the radio handlers:
    /// Translate, Rotate, Scale, None, then Translate again; unknown values go to Translate.
    /// </summary>
    private void trs_combo_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      if (!oc.HUDEnabled) {
        oc.HUDEnabled = true;
      }

      switch (oc.HUDStyle) {
        case HUDStyles.HUD_Translate:
          oc.HUDStyle = HUDStyles.HUD_Rotate;
          break;
        case HUDStyles.HUD_Rotate:
          oc.HUDStyle = HUDStyles.HUD_Scale;
          break;
        case HUDStyles.HUD_Scale:
          oc.HUDStyle = HUDStyles.HUD_None;
          break;
        case HUDStyles.HUD_None:
          oc.HUDStyle = HUDStyles.HUD_Translate;
          break;
        default:
          oc.HUDStyle = HUDStyles.HUD_Translate;
          break;
      }
    }

    /// <summary>
    /// Cycles Verts, Edges, Faces, Surfs, then Verts; unknown values go to Verts.
    /// </summary>
    private void vef_combo_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      if (!oc.HUDEnabled) {
        oc.HUDEnabled = true;
      }

      switch (oc.HUDSelMode) {
        case HUDSelModes.HUD_Verts:
          oc.HUDSelMode = HUDSelModes.HUD_Edges;
          break;
        case HUDSelModes.HUD_Edges:
          oc.HUDSelMode = HUDSelModes.HUD_Faces;
          break;
        case HUDSelModes.HUD_Faces:
          oc.HUDSelMode = HUDSelModes.HUD_Surfs;
          break;
        case HUDSelModes.HUD_Surfs:
          oc.HUDSelMode = HUDSelModes.HUD_Verts;
          break;
        default:
          oc.HUDSelMode = HUDSelModes.HUD_Verts;
          break;
      }
    }
    private void paint_check_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      oc.HUDPaintEnabled = !oc.HUDPaintEnabled;
    }
    /// <summary>
    /// The octopus runs the prompt; the numeric field shows the result only after a refresh.
    /// </summary>
    private void multiplier_button_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      oc.HUDInteractiveGetMultiplier();
    }
    /// <summary>
    /// Cycles World, CPlane, View, NSRF, then World; unknown values go to CPlane.
    /// </summary>
    private void dragmode_combo_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      if (!oc.HUDEnabled) {
        oc.HUDEnabled = true;
      }

      switch (oc.HUDDragMode) {
        case HUDDragModes.HUD_DragWorld:
          oc.HUDDragMode = HUDDragModes.HUD_DragCPlane;
          break;
        case HUDDragModes.HUD_DragCPlane:
          oc.HUDDragMode = HUDDragModes.HUD_DragView;
          break;
        case HUDDragModes.HUD_DragView:
          oc.HUDDragMode = HUDDragModes.HUD_DragNSRF;
          break;
        case HUDDragModes.HUD_DragNSRF:
          oc.HUDDragMode = HUDDragModes.HUD_DragWorld;
          break;
        default:
          oc.HUDDragMode = HUDDragModes.HUD_DragCPlane;
          break;
      }
    }

    private void softmanip_check_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      oc.HUDSoftManipEnabled = !oc.HUDSoftManipEnabled;
    }
    /// <summary>
    /// The octopus runs the prompt; the numeric field shows the result only after a refresh.
    /// </summary>
    private void softmanip_radius_button_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      oc.HUDInteractiveGetSoftRadius();
    }
    private void retopo_check_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      oc.HUDRetopoSnapEnabled = !oc.HUDRetopoSnapEnabled;
    }
    /// <summary>
    /// Runs a Rhino command directly, with no octopus check.
    /// </summary>
    private void retopo_settings_button_Click(object sender, EventArgs e) {
      RhUtil.RhinoApp().RunScript("-_tsEditMode _Retopo");
    }
    private void hotkeys_check_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      oc.HUDHotkeysEnabled = !oc.HUDHotkeysEnabled;
    }
    /// <summary>
    /// Does not enable the HUD. Cycles Compatible, FastClicking, FastestClicking, then Compatible;
    /// unknown values stay unchanged.
    /// </summary>
    private void speedopt_button_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      switch (oc.HUDSpeedSetting) {
        case HUDSpeedSettings.HUD_Compatible:
          oc.HUDSpeedSetting = HUDSpeedSettings.HUD_FastClicking;
          break;
        case HUDSpeedSettings.HUD_FastClicking:
          oc.HUDSpeedSetting = HUDSpeedSettings.HUD_FastestClicking;
          break;
        case HUDSpeedSettings.HUD_FastestClicking:
          oc.HUDSpeedSetting = HUDSpeedSettings.HUD_Compatible;
          break;
        default:
          break;
      }
    }

    private void setpivot_button_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc == null) {
        return;
      }

      oc.HUDInteractiveGetPivot();
    }

    /// <summary>
    /// Reading NumericUpDown.Value parses and commits pending typed text, raising ValueChanged, so
    /// Enter sends the typed radius to the octopus without leaving the field.
    /// </summary>
    private void softmanip_radius_numeric_KeyUp(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Return) {
        softmanip_radius_numeric.Value = softmanip_radius_numeric.Value;
      }
    }

    /// <summary>
    /// Same as the radius field: Enter commits the typed multiplier.
    /// </summary>
    private void multiplier_numeric_KeyUp(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Return) {
        multiplier_numeric.Value = multiplier_numeric.Value;
      }
    }
  }
}
