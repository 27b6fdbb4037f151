using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TSConnect;

namespace NordaVik {

  /// <summary>
  /// The selection-sets panel: the octopus's sets, each with its count, a name box, and buttons
  /// that save the selection as a set of that name, add it to the chosen set, and load, delete or
  /// rename the chosen set. With no octopus the list is empty and the buttons do nothing.
  /// </summary>
  public class SelectionSetsControl : UserControl {
    private TextBox name_text = new TextBox();
    private FlowLayoutPanel button_Flow = new FlowLayoutPanel();
    private ListBox sets_list = new ListBox();
    private ToolTip SetsTooltip = new ToolTip();
    // The set names in list order; the list shows each with its count.
    private List<string> m_names = new List<string>();

    public SelectionSetsControl() {
      addButton(NordaVik.Properties.Resources.SaveSelectionSet, null, "Save the selection as a set named in the box", save_Click);
      addButton(null, "Add", "Add the selection to the chosen set", add_Click);
      addButton(NordaVik.Properties.Resources.LoadSelectionSet, null, "Select the chosen set", load_Click);
      addButton(NordaVik.Properties.Resources.DeleteSelectionSet, null, "Delete the chosen set", delete_Click);
      addButton(null, "Rename", "Rename the chosen set to the name in the box", rename_Click);
      button_Flow.AutoSize = true;
      button_Flow.Dock = DockStyle.Top;
      name_text.Dock = DockStyle.Top;
      sets_list.Dock = DockStyle.Fill;
      sets_list.IntegralHeight = false;
      // Docking starts from the control added last: the name box on top, the buttons under it,
      // and the list fills the rest.
      Controls.Add(sets_list);
      Controls.Add(button_Flow);
      Controls.Add(name_text);
      Size = new Size(200, 300);
      refresh();
    }

    private void addButton(Image image, string text, string tooltip, EventHandler click) {
      var b = new Button();
      if (image != null) {
        b.Image = image;
        b.Size = new Size(30, 30);
      } else {
        b.Text = CSManagedGlue.tr(text);
        b.AutoSize = true;
      }
      SetsTooltip.SetToolTip(b, CSManagedGlue.tr(tooltip));
      b.Click += click;
      button_Flow.Controls.Add(b);
    }

    /// <summary>
    /// Reloads the sets from the octopus; the chosen set stays chosen while it exists.
    /// </summary>
    public void refresh() {
      string chosen = chosenSet();
      sets_list.BeginUpdate();
      sets_list.Items.Clear();
      m_names.Clear();
      IUIOctopus oc = CSManagedGlue.octopus();
      if (oc != null) {
        foreach (string name in oc.selectionSetNames()) {
          m_names.Add(name);
          sets_list.Items.Add(string.Format("{0} ({1})", name, oc.selectionSetCount(name)));
        }
      }
      sets_list.SelectedIndex = m_names.IndexOf(chosen);
      sets_list.EndUpdate();
    }

    /// <summary>
    /// The name of the set chosen in the list, or null.
    /// </summary>
    private string chosenSet() {
      int i = sets_list.SelectedIndex;
      return (i >= 0 && i < m_names.Count) ? m_names[i] : null;
    }

    private void save_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      string name = name_text.Text.Trim();
      if (oc == null || name.Length == 0) {
        return;
      }

      oc.selectionSetSave(name);
      refresh();
    }
    private void add_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      string chosen = chosenSet();
      if (oc == null || chosen == null) {
        return;
      }

      oc.selectionSetAdd(chosen);
      refresh();
    }
    private void load_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      string chosen = chosenSet();
      if (oc == null || chosen == null) {
        return;
      }

      oc.selectionSetLoad(chosen);
    }
    private void delete_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      string chosen = chosenSet();
      if (oc == null || chosen == null) {
        return;
      }

      oc.selectionSetDelete(chosen);
      refresh();
    }
    private void rename_Click(object sender, EventArgs e) {
      IUIOctopus oc = CSManagedGlue.octopus();
      string chosen = chosenSet();
      string name = name_text.Text.Trim();
      if (oc == null || chosen == null || name.Length == 0) {
        return;
      }

      oc.selectionSetRename(chosen, name);
      refresh();
    }
  }
}
