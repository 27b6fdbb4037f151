/*
 * Builds the options-dialog page that picks which HUD items the docking window shows, plus three
 * window and viewport flags. All of that state lives in static fields of HUDOptionItem as a live
 * "current" copy and a "saved" snapshot. The control's handlers write edits straight into the
 * current copy. The page's Apply copies current into saved, Cancel copies saved back and refreshes
 * the control, and Defaults resets only the current copy. LoadProfile and SaveProfile move the
 * current copy to and from the profile, and loading also refreshes the snapshot.
 */
using System;
using System.Windows.Forms;
using RMA.UI;
using RMA.Rhino;
using System.Diagnostics;
using TSConnect;

namespace NordaVik
{
    /// <summary>
    /// User control for the page; it keeps no option state of its own and reads and writes
    /// everything through HUDOptionItem's statics.
    /// </summary>
    public class HUDOptionsControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckedListBox checkedListBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel innerFlow;
        private System.Windows.Forms.CheckBox opt_autoshow_hud;
        private System.Windows.Forms.CheckBox opt_show_text_viewport_HUD;
        private System.Windows.Forms.FlowLayoutPanel outerFlow;
        private System.Windows.Forms.CheckBox opt_autohide_hud;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.innerFlow = new System.Windows.Forms.FlowLayoutPanel();
            this.opt_autoshow_hud = new System.Windows.Forms.CheckBox();
            this.opt_autohide_hud = new System.Windows.Forms.CheckBox();
            this.opt_show_text_viewport_HUD = new System.Windows.Forms.CheckBox();
            this.outerFlow = new System.Windows.Forms.FlowLayoutPanel();
            this.innerFlow.SuspendLayout();
            this.outerFlow.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(0, 65);
            this.checkedListBox1.Margin = new System.Windows.Forms.Padding(0);
            this.checkedListBox1.MaximumSize = new System.Drawing.Size(374, 349);
            this.checkedListBox1.MinimumSize = new System.Drawing.Size(374, 4);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(374, 334);
            this.checkedListBox1.TabIndex = 1;
            this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(198, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Select items to show in docking window:";
            // 
            // innerFlow
            // 
            this.innerFlow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.innerFlow.AutoSize = true;
            this.innerFlow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.innerFlow.Controls.Add(this.opt_autoshow_hud);
            this.innerFlow.Controls.Add(this.opt_autohide_hud);
            this.innerFlow.Controls.Add(this.opt_show_text_viewport_HUD);
            this.innerFlow.Location = new System.Drawing.Point(3, 3);
            this.innerFlow.Name = "innerFlow";
            this.innerFlow.Size = new System.Drawing.Size(368, 46);
            this.innerFlow.TabIndex = 3;
            // 
            // opt_autoshow_hud
            // 
            this.opt_autoshow_hud.AutoSize = true;
            this.opt_autoshow_hud.Location = new System.Drawing.Point(3, 3);
            this.opt_autoshow_hud.Name = "opt_autoshow_hud";
            this.opt_autoshow_hud.Size = new System.Drawing.Size(156, 17);
            this.opt_autoshow_hud.TabIndex = 0;
            this.opt_autoshow_hud.Text = "Auto-show docking window";
            this.opt_autoshow_hud.UseVisualStyleBackColor = true;
            this.opt_autoshow_hud.CheckedChanged += new System.EventHandler(this.opt_autoshow_hud_CheckedChanged);
            // 
            // opt_autohide_hud
            // 
            this.opt_autohide_hud.AutoSize = true;
            this.opt_autohide_hud.Location = new System.Drawing.Point(165, 3);
            this.opt_autohide_hud.Name = "opt_autohide_hud";
            this.opt_autohide_hud.Size = new System.Drawing.Size(151, 17);
            this.opt_autohide_hud.TabIndex = 3;
            this.opt_autohide_hud.Text = "Auto-hide docking window";
            this.opt_autohide_hud.UseVisualStyleBackColor = true;
            this.opt_autohide_hud.CheckedChanged += new System.EventHandler(this.opt_autohide_hud_CheckedChanged);
            // 
            // opt_show_text_viewport_HUD
            // 
            this.opt_show_text_viewport_HUD.AutoSize = true;
            this.opt_show_text_viewport_HUD.Location = new System.Drawing.Point(3, 26);
            this.opt_show_text_viewport_HUD.Name = "opt_show_text_viewport_HUD";
            this.opt_show_text_viewport_HUD.Size = new System.Drawing.Size(143, 17);
            this.opt_show_text_viewport_HUD.TabIndex = 2;
            this.opt_show_text_viewport_HUD.Text = "Show text viewport HUD";
            this.opt_show_text_viewport_HUD.UseVisualStyleBackColor = true;
            this.opt_show_text_viewport_HUD.CheckedChanged += new System.EventHandler(this.opt_show_full_HUD_CheckedChanged);
            // 
            // outerFlow
            // 
            this.outerFlow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.outerFlow.Controls.Add(this.innerFlow);
            this.outerFlow.Controls.Add(this.label1);
            this.outerFlow.Controls.Add(this.checkedListBox1);
            this.outerFlow.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.outerFlow.Location = new System.Drawing.Point(0, 0);
            this.outerFlow.Margin = new System.Windows.Forms.Padding(0);
            this.outerFlow.Name = "outerFlow";
            this.outerFlow.Size = new System.Drawing.Size(380, 415);
            this.outerFlow.TabIndex = 4;
            // 
            // HUDOptionsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.outerFlow);
            this.Name = "HUDOptionsControl";
            this.Size = new System.Drawing.Size(380, 415);
            this.innerFlow.ResumeLayout(false);
            this.innerFlow.PerformLayout();
            this.outerFlow.ResumeLayout(false);
            this.outerFlow.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The page creates this control in a field initializer. The trailing saveOptions makes the
        /// snapshot equal the current state, so a Cancel with no edits changes nothing.
        /// </summary>
        public HUDOptionsControl()
        {
            InitializeComponent();
            // Must run once, right after InitializeComponent; a second pass would feed already
            // translated text back through tr.
            translateControlRecursive(this);
            updateItems();
            HUDOptionItem.saveOptions();
        }

        /// <summary>
        /// Walks the control tree depth first and translates each non-empty Text, so labels and
        /// checkbox captions in nested flow panels are covered too.
        /// </summary>
        private void translateControlRecursive(Control c)
        {
            if (c.Text.Length > 0)
                c.Text = CSManagedGlue.tr(c.Text);
            foreach (Control child in c.Controls) translateControlRecursive(child);
        }


        /// <summary>
        /// Rebuilds the list in enum order, so list index i is the option whose enum value is i;
        /// the ItemCheck handler depends on this. Setting a checkbox's Checked to a different value
        /// raises CheckedChanged, whose handler writes the same value back into the statics.
        /// </summary>
        public void updateItems()
        {
            checkedListBox1.Items.Clear();
            foreach (HUDOptions e in Enum.GetValues(typeof(HUDOptions)))
            {
                checkedListBox1.Items.Add(new HUDOptionItem(e), HUDOptionItem.isEnabled(e));
            }
            opt_autoshow_hud.Checked = HUDOptionItem.OptAutoshowHUD;
            opt_autohide_hud.Checked = HUDOptionItem.OptAutohideHUD;
            // When this value changes, the handler goes through the OptShowV2ViewportHUD setter,
            // which also pushes it to the octopus object; revert and reset reach the octopus only
            // this way.
            opt_show_text_viewport_HUD.Checked = HUDOptionItem.OptShowV2ViewportHUD;
        }
        /// <summary>
        /// Resets only the current copy; the saved snapshot is untouched, so Cancel after Defaults
        /// still restores the last applied state.
        /// </summary>
        public void resetItems()
        {
            HUDOptionItem.resetToDefaults();
            updateItems();
        }
        public void applyItems()
        {
            HUDOptionItem.saveOptions();
        }
        /// <summary>
        /// Restores the snapshot, then reloads the list and checkboxes so they match it.
        /// </summary>
        public void revertChanges()
        {
            HUDOptionItem.loadSavedOptions();
            updateItems();
        }

        /// <summary>
        /// ItemCheck is raised before the item's state changes, so the new state has to come from
        /// e.NewValue. The index is cast straight to the enum, which assumes the list order that
        /// updateItems builds. The docking window is refreshed at once, so an unapplied edit is
        /// already visible.
        /// </summary>
        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            HUDOptionItem.setEnabled((HUDOptions)e.Index, e.NewValue == CheckState.Checked);
            if (NordaVikPlugin.thePlugin != null && NordaVikPlugin.thePlugin.m_hud_control != null)
                NordaVikPlugin.thePlugin.m_hud_control.updateVisibility();
        }

        private void opt_autoshow_hud_CheckedChanged(object sender, EventArgs e)
        {
            HUDOptionItem.OptAutoshowHUD = opt_autoshow_hud.Checked;
        }

        private void opt_autohide_hud_CheckedChanged(object sender, EventArgs e)
        {
            HUDOptionItem.OptAutohideHUD = opt_autohide_hud.Checked;
        }

        private void opt_show_full_HUD_CheckedChanged(object sender, EventArgs e)
        {
            HUDOptionItem.OptShowV2ViewportHUD = opt_show_text_viewport_HUD.Checked;

        }
    }

    /// <summary>
    /// Options-dialog page that wraps the control and maps Apply, Cancel and Defaults onto
    /// HUDOptionItem's snapshot calls. After each one it refreshes the docking window when the
    /// plugin and its HUD control exist.
    /// </summary>
    class HUDOptionsPage : MRhinoOptionsDialogPage
    {
        public HUDOptionsControl m_hud_options_control = new HUDOptionsControl();

        public override RMA.Rhino.IRhinoCommand.result RunScript(MRhinoDoc rhino_doc)
        {
            return RMA.Rhino.IRhinoCommand.result.failure;
        }


        public override string EnglishPageTitle()
        {
            return "PriroTra UI                       ";
        }
        public override string LocalPageTitle()
        {
            return CSManagedGlue.tr("PriroTra UI");
        }


        public override Control GetPageControl()
        {
            return m_hud_options_control;
        }

        /// <summary>
        /// Saves the snapshot before refreshing the window, so the window shows the committed
        /// state.
        /// </summary>
        protected override int OnApply()
        {
            m_hud_options_control.applyItems();
            if (NordaVikPlugin.thePlugin != null && NordaVikPlugin.thePlugin.m_hud_control != null)
                NordaVikPlugin.thePlugin.m_hud_control.updateVisibility();
            return base.OnApply();
        }

        /// <summary>
        /// Restoring the snapshot also reloads the control's checkboxes and list, so the window
        /// refresh sees the reverted values.
        /// </summary>
        protected override void OnCancel()
        {
            m_hud_options_control.revertChanges();
            if (NordaVikPlugin.thePlugin != null && NordaVikPlugin.thePlugin.m_hud_control != null)
                NordaVikPlugin.thePlugin.m_hud_control.updateVisibility();
            base.OnCancel();
        }

        /// <summary>
        /// Resets the item list and the three flags, then writes the multiplier and
        /// soft-manipulation radius on the octopus object directly. Those two writes skip the
        /// current/saved snapshot, so Cancel does not undo them.
        /// </summary>
        protected override void OnDefaults()
        {
            m_hud_options_control.resetItems();
            // for these two, cheat, and make them direct

            if (CSManagedGlue.octopus() != null)
            {
                CSManagedGlue.octopus().HUDMultiplier = 1.0;
                CSManagedGlue.octopus().HUDSoftManipRadius = 2.0;
            }

            if (NordaVikPlugin.thePlugin != null && NordaVikPlugin.thePlugin.m_hud_control != null)
                NordaVikPlugin.thePlugin.m_hud_control.updateVisibility();
            base.OnDefaults();
        }
        protected override bool ShowDefaultsButton()
        {
            return true;
        }
    }

    /// <summary>
    /// Serves two purposes. As an instance it is one list entry, holding an option, its English
    /// name and its translated name. Its statics hold the process-wide option state that the
    /// control, the page and the profile code share.
    /// </summary>
    public class HUDOptionItem
    {
      

        public String mEnglishName;
        public String mTranslatedName;
        public HUDOptions mOption;

        /// <summary>
        /// English display name for each option; any enum value without a case gets the generic
        /// "Unknown" text.
        /// </summary>
        static public String OptionName(HUDOptions e)
        {
            switch (e)
            {
                case HUDOptions.MEMEnabled:
                    return "Edit Mode Toggle";
                case HUDOptions.TRS_Combined:
                    return "Translate/Rotate/Scale Combined";
                case HUDOptions.TRS_Radio:
                    return "Translate/Rotate/Scale Switches";
                case HUDOptions.Pivot:
                    return "Set Pivot";
                case HUDOptions.VEF_Combined:
                    return "Vert/Edge/Face Combined";
                case HUDOptions.VEF_Radio:
                    return "Vert/Edge/Face Switches";
                case HUDOptions.Paint_Toggle:
                    return "Paint Toggle";
                case HUDOptions.DragMode_Combined:
                    return "Drag Mode Combined";
                case HUDOptions.Multiplier_Button:
                    return "Set Multiplier Button";
                case HUDOptions.Multiplier_Edit:
                    return "Multiplier Edit Box";
                case HUDOptions.Soft_Toggle:
                    return "Soft Manip Toggle";
                case HUDOptions.SoftRadius_Button:
                    return "Set Soft Radius Button";
                case HUDOptions.SoftRadius_Edit:
                    return "Soft Radius Edit Box";
                case HUDOptions.RetopoSnap_Toggle:
                    return "Retopology Snap Toggle";
                case HUDOptions.RetopoSnap_Settings_Button:
                    return "Retopology Snap Options";
                case HUDOptions.Hotkey_Toggle:
                    return "Hotkeys Toggle";
                case HUDOptions.Speed_Options:
                    return "Speed Options Button";
                case HUDOptions.Options:
                    return "HUD Options Button";
                case HUDOptions.Volume_Display:
                    return "Current Selection Volume";
                case HUDOptions.Selection_Display:
                    return "Current Selection Display";
                case HUDOptions.MicroSelection_Display:
                    return "Small Current Selection Display";
                default:
                    return "Unknown HUD option item";
            }
        }

        /// <summary>
        /// Builds the defaults by position, so the assignments must follow the enum's member order
        /// one to one. With more assignments than enum members, the extra r[i++] throws
        /// IndexOutOfRangeException. With fewer, the remaining options default to false and the
        /// count check breaks into an attached debugger.
        /// </summary>
        static bool[] getDefaults()
        {
            int n_options = Enum.GetValues(typeof(HUDOptions)).Length;
            int i = 0;
            bool[] r = new bool[n_options]; 
            r[i++] = true; // menu = HUDOptions.MEMEnabled
            r[i++] = false; // tss_rsx = HUDOptions.TRS_Combined
            r[i++] = true; // tss_rsx_true = HUDOptions.TRS_Radio
            r[i++] = true; // set_pivot = HUDOptions.Pivot
            r[i++] = false; // vef = HUDOptions.VEF_Combined
            r[i++] = true; // vef_true = HUDOptions.VEF_Radio
            r[i++] = true; // paint = HUDOptions.Paint_Toggle
            r[i++] = false; // dragmode = HUDOptions.DragMode_Combined
            r[i++] = false; // multiplier = HUDOptions.Multiplier_Button
            r[i++] = false; // multip_edit = HUDOptions.Multiplier_Edit
            r[i++] = false; // softmanip = HUDOptions.Soft_Toggle
            r[i++] = false; // softmanip_full = HUDOptions.SoftRadius_Button
            r[i++] = false; // softmanip_radius = HUDOptions.SoftRadius_Edit
            r[i++] = true; // retoposnap = HUDOptions.RetopoSnap_Toggle
            r[i++] = false; // retoposnap_settings = HUDOptions.RetopoSnap_Settings_Button
            r[i++] = true; // hotkeys = HUDOptions.Hotkey_Toggle
            r[i++] = false; // speed_options = HUDOptions.Speed_Options
            r[i++] = true; // options = HUDOptions.Options
            r[i++] = false; // geometry_info = HUDOptions.Volume_Display
            r[i++] = false; // selection_info = HUDOptions.Selection_Display
            r[i++] = true; // microselection_info = HUDOptions.MicroSelection_Display

            if (i != n_options)
                if (Debugger.IsAttached)
                    Debugger.Break();
            return r;
        }
        
        /// <summary>
        /// Indexed by (int) of the enum, so the enum values must run from 0 up without gaps.
        /// </summary>
        static bool[] sCurrOptions = getDefaults();
        static bool[] sSavedOptions = getDefaults();
        static bool sOptAutoshowHUD = true;
        static bool sOptSavedAutoshowHUD = true;
        static bool sOptAutohideHUD = true;
        static bool sOptSavedAutohideHUD = true;
        static bool sOptShowV2ViewportHUD = false;
        static bool sOptSavedShowV2ViewportHUD = false;

        static public bool OptAutoshowHUD
        {
            set
            {
                sOptAutoshowHUD = value;
            }
            get
            {
                return sOptAutoshowHUD;
            }
        }
        static public bool OptAutohideHUD
        {
            set
            {
                sOptAutohideHUD = value;
            }
            get
            {
                return sOptAutohideHUD;
            }
        }
        /// <summary>
        /// Unlike the other two flags, setting this one also pushes the value to the octopus's
        /// HUDShowFullHUD when an octopus exists, and only writes it there when it differs.
        /// </summary>
        static public bool OptShowV2ViewportHUD
        {
            set
            {
                sOptShowV2ViewportHUD = value;
                IUIOctopus oct = CSManagedGlue.octopus();
                if (oct == null) return;
                if (oct.HUDShowFullHUD != value)
                    oct.HUDShowFullHUD = value;
            }
            get
            {
                return sOptShowV2ViewportHUD;
            }
        }
        static public bool isEnabled(HUDOptions e)
        {
            return sCurrOptions[(int)e];
        }

        static public void setEnabled(HUDOptions e, bool enabled)
        {
            sCurrOptions[(int)e] = enabled;
        }

        /// <summary>
        /// Assigns a fresh array, so any earlier reference to sCurrOptions keeps the old values.
        /// </summary>
        static public void resetToDefaults()
        {
            sCurrOptions = getDefaults();
            sOptAutoshowHUD = true;
            sOptAutohideHUD = false;
            sOptShowV2ViewportHUD = false;
        }
        /// <summary>
        /// Clone gives the snapshot its own array, so later setEnabled calls on the current copy
        /// cannot change it.
        /// </summary>
        static public void saveOptions()
        {
            sSavedOptions = (bool[])sCurrOptions.Clone();
            sOptSavedAutoshowHUD = sOptAutoshowHUD;
            sOptSavedAutohideHUD = sOptAutohideHUD;
            sOptSavedShowV2ViewportHUD = sOptShowV2ViewportHUD;
        }
        /// <summary>
        /// Also clones, so edits made after a revert cannot alter the snapshot. The viewport flag
        /// is assigned to the field here and does not pass through its setter.
        /// </summary>
        static public void loadSavedOptions()
        {
            sCurrOptions = (bool[])sSavedOptions.Clone();
            sOptAutoshowHUD = sOptSavedAutoshowHUD;
            sOptAutohideHUD = sOptSavedAutohideHUD;
            sOptShowV2ViewportHUD = sOptSavedShowV2ViewportHUD;
        }


        /// <summary>
        /// Values are read into the fields by ref. The viewport flag is then passed through its own
        /// setter so the octopus matches the loaded value, and saveOptions makes the snapshot match
        /// what was loaded.
        /// </summary>
        static public void LoadProfile(String lpszSection, ref MRhinoProfileContext pc)
        {
            pc.LoadProfileBool(lpszSection, "OptAutoShow2", ref sOptAutoshowHUD);
            pc.LoadProfileBool(lpszSection, "OptAutoHide", ref sOptAutohideHUD);
            pc.LoadProfileBool(lpszSection, "OptShowFullHUD", ref sOptShowV2ViewportHUD);
            OptShowV2ViewportHUD = sOptShowV2ViewportHUD;

            

            foreach (HUDOptions e in Enum.GetValues(typeof(HUDOptions)))
            {
                // Each option is stored under its enum member name, so renaming an enum member
                // changes its profile key.
                pc.LoadProfileBool(lpszSection, e.ToString(), ref sCurrOptions[(int)e]);
            }

            saveOptions();
       }

        /// <summary>
        /// Writes the current copy rather than the snapshot, so edits not yet applied are saved
        /// too.
        /// </summary>
        static public void SaveProfile(String lpszSection, ref MRhinoProfileContext pc)
        {
            pc.SaveProfileBool(lpszSection, "OptAutoShow2", sOptAutoshowHUD);
            pc.SaveProfileBool(lpszSection, "OptAutoHide", sOptAutohideHUD);
            pc.SaveProfileBool(lpszSection, "OptShowFullHUD", sOptShowV2ViewportHUD);

            foreach (HUDOptions e in Enum.GetValues(typeof(HUDOptions)))
            {
                pc.SaveProfileBool(lpszSection, e.ToString(), sCurrOptions[(int)e]);
            }
       }


        /// <summary>
        /// The name is translated once, here; the CheckedListBox shows an item through ToString,
        /// which returns that translated name.
        /// </summary>
        public HUDOptionItem(HUDOptions e)
        {
            mOption = e;
            mEnglishName = OptionName(e);
            mTranslatedName = CSManagedGlue.tr(mEnglishName);
	    }
        public override String ToString()
        {
            return mTranslatedName;
        }
    }
}
