namespace NordaVik {
  partial class HUDControl {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HUDControl));
      this.outerFlow = new System.Windows.Forms.FlowLayoutPanel();
      this.enabled_check = new System.Windows.Forms.CheckBox();
      this.trs_combo = new System.Windows.Forms.Button();
      this.trs_Flow = new System.Windows.Forms.FlowLayoutPanel();
      this.translate_check = new System.Windows.Forms.CheckBox();
      this.rotate_check = new System.Windows.Forms.CheckBox();
      this.scale_check = new System.Windows.Forms.CheckBox();
      this.sep1 = new System.Windows.Forms.Panel();
      this.setpivot_button = new System.Windows.Forms.Button();
      this.vef_combo = new System.Windows.Forms.Button();
      this.vef_Flow = new System.Windows.Forms.FlowLayoutPanel();
      this.vert_check = new System.Windows.Forms.CheckBox();
      this.edge_check = new System.Windows.Forms.CheckBox();
      this.face_check = new System.Windows.Forms.CheckBox();
      this.surf_check = new System.Windows.Forms.CheckBox();
      this.sep2 = new System.Windows.Forms.Panel();
      this.paint_check = new System.Windows.Forms.CheckBox();
      this.multiplier_button = new System.Windows.Forms.Button();
      this.multiplier_numeric = new System.Windows.Forms.NumericUpDown();
      this.dragmode_combo = new System.Windows.Forms.Button();
      this.softmanip_check = new System.Windows.Forms.CheckBox();
      this.softmanip_radius_button = new System.Windows.Forms.Button();
      this.softmanip_radius_numeric = new System.Windows.Forms.NumericUpDown();
      this.retopo_check = new System.Windows.Forms.CheckBox();
      this.retopo_settings_button = new System.Windows.Forms.Button();
      this.hotkeys_check = new System.Windows.Forms.CheckBox();
      this.speedopt_button = new System.Windows.Forms.Button();
      this.settings_button = new System.Windows.Forms.Button();
      this.volume_text = new System.Windows.Forms.Label();
      this.selinfo_text = new System.Windows.Forms.Label();
      this.selmicro_Flow = new System.Windows.Forms.FlowLayoutPanel();
      this.HUDtooltip = new System.Windows.Forms.ToolTip(this.components);
      this.DynamicTooltip = new System.Windows.Forms.ToolTip(this.components);
      this.outerFlow.SuspendLayout();
      this.trs_Flow.SuspendLayout();
      this.vef_Flow.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.multiplier_numeric)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.softmanip_radius_numeric)).BeginInit();
      this.SuspendLayout();
      //
      // outerFlow
      //
      this.outerFlow.AutoSize = true;
      this.outerFlow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.outerFlow.Controls.Add(this.enabled_check);
      this.outerFlow.Controls.Add(this.trs_combo);
      this.outerFlow.Controls.Add(this.trs_Flow);
      this.outerFlow.Controls.Add(this.setpivot_button);
      this.outerFlow.Controls.Add(this.vef_combo);
      this.outerFlow.Controls.Add(this.vef_Flow);
      this.outerFlow.Controls.Add(this.paint_check);
      this.outerFlow.Controls.Add(this.multiplier_button);
      this.outerFlow.Controls.Add(this.multiplier_numeric);
      this.outerFlow.Controls.Add(this.dragmode_combo);
      this.outerFlow.Controls.Add(this.softmanip_check);
      this.outerFlow.Controls.Add(this.softmanip_radius_button);
      this.outerFlow.Controls.Add(this.softmanip_radius_numeric);
      this.outerFlow.Controls.Add(this.retopo_check);
      this.outerFlow.Controls.Add(this.retopo_settings_button);
      this.outerFlow.Controls.Add(this.hotkeys_check);
      this.outerFlow.Controls.Add(this.speedopt_button);
      this.outerFlow.Controls.Add(this.settings_button);
      this.outerFlow.Controls.Add(this.volume_text);
      this.outerFlow.Controls.Add(this.selinfo_text);
      this.outerFlow.Controls.Add(this.selmicro_Flow);
      this.outerFlow.Dock = System.Windows.Forms.DockStyle.Fill;
      this.outerFlow.Location = new System.Drawing.Point(0, 0);
      this.outerFlow.Name = "outerFlow";
      this.outerFlow.Size = new System.Drawing.Size(32, 408);
      this.outerFlow.TabIndex = 0;
      this.outerFlow.Layout += new System.Windows.Forms.LayoutEventHandler(this.outerFlow_Layout);
      //
      // enabled_check
      //
      this.enabled_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.enabled_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.enabled_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.enabled_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.enabled_check.Image = NordaVik.Properties.Resources.em_disabled;
      this.enabled_check.Location = new System.Drawing.Point(0, 0);
      this.enabled_check.Margin = new System.Windows.Forms.Padding(0);
      this.enabled_check.Name = "enabled_check";
      this.enabled_check.Size = new System.Drawing.Size(30, 30);
      this.enabled_check.TabIndex = 16;
      this.HUDtooltip.SetToolTip(this.enabled_check, "Enable/Disable HUD");
      this.enabled_check.UseVisualStyleBackColor = true;
      this.enabled_check.Click += new System.EventHandler(this.enabled_check_Click);
      //
      // trs_combo
      //
      this.trs_combo.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.trs_combo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.trs_combo.Image = NordaVik.Properties.Resources.manip_translate;
      this.trs_combo.Location = new System.Drawing.Point(0, 30);
      this.trs_combo.Margin = new System.Windows.Forms.Padding(0);
      this.trs_combo.Name = "trs_combo";
      this.trs_combo.Size = new System.Drawing.Size(30, 30);
      this.trs_combo.TabIndex = 25;
      this.HUDtooltip.SetToolTip(this.trs_combo, "Translate / Rotate / Scale");
      this.trs_combo.UseVisualStyleBackColor = true;
      this.trs_combo.Click += new System.EventHandler(this.trs_combo_Click);
      //
      // trs_Flow
      //
      this.trs_Flow.AutoSize = true;
      this.trs_Flow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.trs_Flow.Controls.Add(this.translate_check);
      this.trs_Flow.Controls.Add(this.rotate_check);
      this.trs_Flow.Controls.Add(this.scale_check);
      this.trs_Flow.Controls.Add(this.sep1);
      this.trs_Flow.Location = new System.Drawing.Point(0, 60);
      this.trs_Flow.Margin = new System.Windows.Forms.Padding(0);
      this.trs_Flow.Name = "trs_Flow";
      this.trs_Flow.Size = new System.Drawing.Size(30, 96);
      this.trs_Flow.TabIndex = 23;
      //
      // translate_check
      //
      this.translate_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.translate_check.AutoSize = true;
      this.translate_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.translate_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.translate_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.translate_check.Image = NordaVik.Properties.Resources.manip_translate;
      this.translate_check.Location = new System.Drawing.Point(0, 0);
      this.translate_check.Margin = new System.Windows.Forms.Padding(0);
      this.translate_check.Name = "translate_check";
      this.translate_check.Size = new System.Drawing.Size(30, 30);
      this.translate_check.TabIndex = 8;
      this.HUDtooltip.SetToolTip(this.translate_check, "Translate");
      this.translate_check.UseVisualStyleBackColor = true;
      this.translate_check.Click += new System.EventHandler(this.check_translate_Click);
      //
      // rotate_check
      //
      this.rotate_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.rotate_check.AutoSize = true;
      this.rotate_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.rotate_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.rotate_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.rotate_check.Image = NordaVik.Properties.Resources.manip_rotate;
      this.rotate_check.Location = new System.Drawing.Point(0, 30);
      this.rotate_check.Margin = new System.Windows.Forms.Padding(0);
      this.rotate_check.Name = "rotate_check";
      this.rotate_check.Size = new System.Drawing.Size(30, 30);
      this.rotate_check.TabIndex = 9;
      this.HUDtooltip.SetToolTip(this.rotate_check, "Rotate");
      this.rotate_check.UseVisualStyleBackColor = true;
      this.rotate_check.Click += new System.EventHandler(this.check_rotate_Click);
      //
      // scale_check
      //
      this.scale_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.scale_check.AutoSize = true;
      this.scale_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.scale_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.scale_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.scale_check.Image = NordaVik.Properties.Resources.manip_scale;
      this.scale_check.Location = new System.Drawing.Point(0, 60);
      this.scale_check.Margin = new System.Windows.Forms.Padding(0);
      this.scale_check.Name = "scale_check";
      this.scale_check.Size = new System.Drawing.Size(30, 30);
      this.scale_check.TabIndex = 10;
      this.HUDtooltip.SetToolTip(this.scale_check, "Scale");
      this.scale_check.UseVisualStyleBackColor = true;
      this.scale_check.Click += new System.EventHandler(this.check_scale_Click);
      //
      // sep1
      //
      this.sep1.Location = new System.Drawing.Point(3, 93);
      this.sep1.Name = "sep1";
      this.sep1.Size = new System.Drawing.Size(0, 0);
      this.sep1.TabIndex = 15;
      //
      // setpivot_button
      //
      this.setpivot_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.setpivot_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.setpivot_button.Image = NordaVik.Properties.Resources.setpivot;
      this.setpivot_button.Location = new System.Drawing.Point(0, 156);
      this.setpivot_button.Margin = new System.Windows.Forms.Padding(0);
      this.setpivot_button.Name = "setpivot_button";
      this.setpivot_button.Size = new System.Drawing.Size(30, 30);
      this.setpivot_button.TabIndex = 41;
      this.HUDtooltip.SetToolTip(this.setpivot_button, "Set Pivot");
      this.setpivot_button.UseVisualStyleBackColor = true;
      this.setpivot_button.Click += new System.EventHandler(this.setpivot_button_Click);
      //
      // vef_combo
      //
      this.vef_combo.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.vef_combo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.vef_combo.Image = NordaVik.Properties.Resources.sel_verts;
      this.vef_combo.Location = new System.Drawing.Point(0, 186);
      this.vef_combo.Margin = new System.Windows.Forms.Padding(0);
      this.vef_combo.Name = "vef_combo";
      this.vef_combo.Size = new System.Drawing.Size(30, 30);
      this.vef_combo.TabIndex = 26;
      this.HUDtooltip.SetToolTip(this.vef_combo, "Vert / Edge / Face");
      this.vef_combo.UseVisualStyleBackColor = true;
      this.vef_combo.Click += new System.EventHandler(this.vef_combo_Click);
      //
      // vef_Flow
      //
      this.vef_Flow.AutoSize = true;
      this.vef_Flow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.vef_Flow.Controls.Add(this.vert_check);
      this.vef_Flow.Controls.Add(this.edge_check);
      this.vef_Flow.Controls.Add(this.face_check);
      this.vef_Flow.Controls.Add(this.surf_check);
      this.vef_Flow.Controls.Add(this.sep2);
      this.vef_Flow.Location = new System.Drawing.Point(0, 216);
      this.vef_Flow.Margin = new System.Windows.Forms.Padding(0);
      this.vef_Flow.Name = "vef_Flow";
      this.vef_Flow.Size = new System.Drawing.Size(30, 126);
      this.vef_Flow.TabIndex = 24;
      //
      // vert_check
      //
      this.vert_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.vert_check.AutoSize = true;
      this.vert_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.vert_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.vert_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.vert_check.Image = NordaVik.Properties.Resources.sel_verts;
      this.vert_check.Location = new System.Drawing.Point(0, 0);
      this.vert_check.Margin = new System.Windows.Forms.Padding(0);
      this.vert_check.Name = "vert_check";
      this.vert_check.Size = new System.Drawing.Size(30, 30);
      this.vert_check.TabIndex = 11;
      this.HUDtooltip.SetToolTip(this.vert_check, "Vert");
      this.vert_check.UseVisualStyleBackColor = true;
      this.vert_check.Click += new System.EventHandler(this.check_verts_Click);
      //
      // edge_check
      //
      this.edge_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.edge_check.AutoSize = true;
      this.edge_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.edge_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.edge_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.edge_check.Image = NordaVik.Properties.Resources.sel_edges;
      this.edge_check.Location = new System.Drawing.Point(0, 30);
      this.edge_check.Margin = new System.Windows.Forms.Padding(0);
      this.edge_check.Name = "edge_check";
      this.edge_check.Size = new System.Drawing.Size(30, 30);
      this.edge_check.TabIndex = 12;
      this.HUDtooltip.SetToolTip(this.edge_check, "Edge");
      this.edge_check.UseVisualStyleBackColor = true;
      this.edge_check.Click += new System.EventHandler(this.check_edges_Click);
      //
      // face_check
      //
      this.face_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.face_check.AutoSize = true;
      this.face_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.face_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.face_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.face_check.Image = NordaVik.Properties.Resources.sel_faces;
      this.face_check.Location = new System.Drawing.Point(0, 60);
      this.face_check.Margin = new System.Windows.Forms.Padding(0);
      this.face_check.Name = "face_check";
      this.face_check.Size = new System.Drawing.Size(30, 30);
      this.face_check.TabIndex = 13;
      this.HUDtooltip.SetToolTip(this.face_check, "Face");
      this.face_check.UseVisualStyleBackColor = true;
      this.face_check.Click += new System.EventHandler(this.check_faces_Click);
      //
      // surf_check
      //
      this.surf_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.surf_check.AutoSize = true;
      this.surf_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.surf_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.surf_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.surf_check.Image = ((System.Drawing.Image)(resources.GetObject("surf_check.Image")));
      this.surf_check.Location = new System.Drawing.Point(0, 90);
      this.surf_check.Margin = new System.Windows.Forms.Padding(0);
      this.surf_check.Name = "surf_check";
      this.surf_check.Size = new System.Drawing.Size(30, 30);
      this.surf_check.TabIndex = 17;
      this.HUDtooltip.SetToolTip(this.surf_check, "Objects");
      this.surf_check.UseVisualStyleBackColor = true;
      this.surf_check.Click += new System.EventHandler(this.surf_check_Click);
      //
      // sep2
      //
      this.sep2.Location = new System.Drawing.Point(3, 123);
      this.sep2.Name = "sep2";
      this.sep2.Size = new System.Drawing.Size(0, 0);
      this.sep2.TabIndex = 16;
      //
      // paint_check
      //
      this.paint_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.paint_check.AutoSize = true;
      this.paint_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.paint_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.paint_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.paint_check.Image = NordaVik.Properties.Resources.sel_paint;
      this.paint_check.Location = new System.Drawing.Point(0, 342);
      this.paint_check.Margin = new System.Windows.Forms.Padding(0);
      this.paint_check.Name = "paint_check";
      this.paint_check.Size = new System.Drawing.Size(30, 30);
      this.paint_check.TabIndex = 14;
      this.HUDtooltip.SetToolTip(this.paint_check, "Paint Selection");
      this.paint_check.UseVisualStyleBackColor = true;
      this.paint_check.Click += new System.EventHandler(this.paint_check_Click);
      //
      // multiplier_button
      //
      this.multiplier_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.multiplier_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.multiplier_button.Image = NordaVik.Properties.Resources.multiplier;
      this.multiplier_button.Location = new System.Drawing.Point(0, 372);
      this.multiplier_button.Margin = new System.Windows.Forms.Padding(0);
      this.multiplier_button.Name = "multiplier_button";
      this.multiplier_button.Size = new System.Drawing.Size(30, 30);
      this.multiplier_button.TabIndex = 30;
      this.HUDtooltip.SetToolTip(this.multiplier_button, "Interaction Multiplier");
      this.multiplier_button.UseVisualStyleBackColor = true;
      this.multiplier_button.Click += new System.EventHandler(this.multiplier_button_Click);
      //
      // multiplier_numeric
      //
      this.multiplier_numeric.AutoSize = true;
      this.multiplier_numeric.DecimalPlaces = 3;
      this.multiplier_numeric.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
      this.multiplier_numeric.Location = new System.Drawing.Point(3, 405);
      this.multiplier_numeric.Name = "multiplier_numeric";
      this.multiplier_numeric.Size = new System.Drawing.Size(62, 20);
      this.multiplier_numeric.TabIndex = 22;
      this.multiplier_numeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.HUDtooltip.SetToolTip(this.multiplier_numeric, "Interaction Multiplier");
      this.multiplier_numeric.ValueChanged += new System.EventHandler(this.numeric_multiplier_ValueChanged);
      this.multiplier_numeric.KeyUp += new System.Windows.Forms.KeyEventHandler(this.multiplier_numeric_KeyUp);
      //
      // dragmode_combo
      //
      this.dragmode_combo.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.dragmode_combo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.dragmode_combo.Image = NordaVik.Properties.Resources.dm_cplane;
      this.dragmode_combo.Location = new System.Drawing.Point(0, 428);
      this.dragmode_combo.Margin = new System.Windows.Forms.Padding(0);
      this.dragmode_combo.Name = "dragmode_combo";
      this.dragmode_combo.Size = new System.Drawing.Size(30, 30);
      this.dragmode_combo.TabIndex = 39;
      this.HUDtooltip.SetToolTip(this.dragmode_combo, "Drag Mode");
      this.dragmode_combo.UseVisualStyleBackColor = true;
      this.dragmode_combo.Click += new System.EventHandler(this.dragmode_combo_Click);
      //
      // softmanip_check
      //
      this.softmanip_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.softmanip_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.softmanip_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.softmanip_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.softmanip_check.Image = NordaVik.Properties.Resources.softmanip_off;
      this.softmanip_check.Location = new System.Drawing.Point(0, 458);
      this.softmanip_check.Margin = new System.Windows.Forms.Padding(0);
      this.softmanip_check.Name = "softmanip_check";
      this.softmanip_check.Size = new System.Drawing.Size(30, 30);
      this.softmanip_check.TabIndex = 18;
      this.HUDtooltip.SetToolTip(this.softmanip_check, "Enable Soft Manipulation");
      this.softmanip_check.UseVisualStyleBackColor = true;
      this.softmanip_check.Click += new System.EventHandler(this.softmanip_check_Click);
      //
      // softmanip_radius_button
      //
      this.softmanip_radius_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.softmanip_radius_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.softmanip_radius_button.Image = NordaVik.Properties.Resources.softmanip_radius;
      this.softmanip_radius_button.Location = new System.Drawing.Point(0, 488);
      this.softmanip_radius_button.Margin = new System.Windows.Forms.Padding(0);
      this.softmanip_radius_button.Name = "softmanip_radius_button";
      this.softmanip_radius_button.Size = new System.Drawing.Size(30, 30);
      this.softmanip_radius_button.TabIndex = 33;
      this.HUDtooltip.SetToolTip(this.softmanip_radius_button, "Set Soft Manipulation Radius");
      this.softmanip_radius_button.UseVisualStyleBackColor = true;
      this.softmanip_radius_button.Click += new System.EventHandler(this.softmanip_radius_button_Click);
      //
      // softmanip_radius_numeric
      //
      this.softmanip_radius_numeric.AutoSize = true;
      this.softmanip_radius_numeric.DecimalPlaces = 3;
      this.softmanip_radius_numeric.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
      this.softmanip_radius_numeric.Location = new System.Drawing.Point(3, 521);
      this.softmanip_radius_numeric.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
      this.softmanip_radius_numeric.Name = "softmanip_radius_numeric";
      this.softmanip_radius_numeric.Size = new System.Drawing.Size(62, 20);
      this.softmanip_radius_numeric.TabIndex = 17;
      this.softmanip_radius_numeric.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.HUDtooltip.SetToolTip(this.softmanip_radius_numeric, "Soft Manipulation Radius");
      this.softmanip_radius_numeric.ValueChanged += new System.EventHandler(this.numeric_softmanip_radius_ValueChanged);
      this.softmanip_radius_numeric.KeyUp += new System.Windows.Forms.KeyEventHandler(this.softmanip_radius_numeric_KeyUp);
      //
      // retopo_check
      //
      this.retopo_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.retopo_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.retopo_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.retopo_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.retopo_check.Image = NordaVik.Properties.Resources.retoposnap_off;
      this.retopo_check.Location = new System.Drawing.Point(0, 544);
      this.retopo_check.Margin = new System.Windows.Forms.Padding(0);
      this.retopo_check.Name = "retopo_check";
      this.retopo_check.Size = new System.Drawing.Size(30, 30);
      this.retopo_check.TabIndex = 43;
      this.HUDtooltip.SetToolTip(this.retopo_check, "Retopology Snap Toggle");
      this.retopo_check.UseVisualStyleBackColor = true;
      this.retopo_check.Click += new System.EventHandler(this.retopo_check_Click);
      //
      // retopo_settings_button
      //
      this.retopo_settings_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.retopo_settings_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.retopo_settings_button.Image = NordaVik.Properties.Resources.retoposnap_settings;
      this.retopo_settings_button.Location = new System.Drawing.Point(0, 574);
      this.retopo_settings_button.Margin = new System.Windows.Forms.Padding(0);
      this.retopo_settings_button.Name = "retopo_settings_button";
      this.retopo_settings_button.Size = new System.Drawing.Size(30, 30);
      this.retopo_settings_button.TabIndex = 44;
      this.HUDtooltip.SetToolTip(this.retopo_settings_button, "Retopology Snap Options");
      this.retopo_settings_button.UseVisualStyleBackColor = true;
      this.retopo_settings_button.Click += new System.EventHandler(this.retopo_settings_button_Click);
      //
      // hotkeys_check
      //
      this.hotkeys_check.Appearance = System.Windows.Forms.Appearance.Button;
      this.hotkeys_check.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.hotkeys_check.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightSteelBlue;
      this.hotkeys_check.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.hotkeys_check.Image = NordaVik.Properties.Resources.hotkeyOff;
      this.hotkeys_check.Location = new System.Drawing.Point(0, 604);
      this.hotkeys_check.Margin = new System.Windows.Forms.Padding(0);
      this.hotkeys_check.Name = "hotkeys_check";
      this.hotkeys_check.Size = new System.Drawing.Size(30, 30);
      this.hotkeys_check.TabIndex = 19;
      this.HUDtooltip.SetToolTip(this.hotkeys_check, "Hotkeys Enabled");
      this.hotkeys_check.UseVisualStyleBackColor = true;
      this.hotkeys_check.Click += new System.EventHandler(this.hotkeys_check_Click);
      //
      // speedopt_button
      //
      this.speedopt_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.speedopt_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.speedopt_button.Image = NordaVik.Properties.Resources.compatible;
      this.speedopt_button.Location = new System.Drawing.Point(0, 634);
      this.speedopt_button.Margin = new System.Windows.Forms.Padding(0);
      this.speedopt_button.Name = "speedopt_button";
      this.speedopt_button.Size = new System.Drawing.Size(30, 30);
      this.speedopt_button.TabIndex = 38;
      this.HUDtooltip.SetToolTip(this.speedopt_button, "Speed Options");
      this.speedopt_button.UseVisualStyleBackColor = true;
      this.speedopt_button.Click += new System.EventHandler(this.speedopt_button_Click);
      //
      // settings_button
      //
      this.settings_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
      this.settings_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.settings_button.Image = NordaVik.Properties.Resources.settings;
      this.settings_button.Location = new System.Drawing.Point(0, 664);
      this.settings_button.Margin = new System.Windows.Forms.Padding(0);
      this.settings_button.Name = "settings_button";
      this.settings_button.Size = new System.Drawing.Size(30, 30);
      this.settings_button.TabIndex = 7;
      this.HUDtooltip.SetToolTip(this.settings_button, "HUD Options");
      this.settings_button.UseVisualStyleBackColor = true;
      this.settings_button.Click += new System.EventHandler(this.settings_Click);
      //
      // volume_text
      //
      this.volume_text.AutoSize = true;
      this.volume_text.Location = new System.Drawing.Point(3, 694);
      this.volume_text.Name = "volume_text";
      this.volume_text.Size = new System.Drawing.Size(22, 39);
      this.volume_text.TabIndex = 37;
      this.volume_text.Text = "Volume";
      this.HUDtooltip.SetToolTip(this.volume_text, "Volume of Selected Objects");
      //
      // selinfo_text
      //
      this.selinfo_text.AutoSize = true;
      this.selinfo_text.Location = new System.Drawing.Point(3, 733);
      this.selinfo_text.Name = "selinfo_text";
      this.selinfo_text.Size = new System.Drawing.Size(24, 52);
      this.selinfo_text.TabIndex = 21;
      this.selinfo_text.Text = "No Selection";
      this.HUDtooltip.SetToolTip(this.selinfo_text, "Selected Object Display");
      //
      // selmicro_Flow
      //
      this.selmicro_Flow.AutoSize = true;
      this.selmicro_Flow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.selmicro_Flow.Location = new System.Drawing.Point(0, 785);
      this.selmicro_Flow.Margin = new System.Windows.Forms.Padding(0);
      this.selmicro_Flow.MinimumSize = new System.Drawing.Size(30, 30);
      this.selmicro_Flow.Name = "selmicro_Flow";
      this.selmicro_Flow.Size = new System.Drawing.Size(30, 30);
      this.selmicro_Flow.TabIndex = 42;
      //
      // DynamicTooltip
      //
      this.DynamicTooltip.AutoPopDelay = 5000;
      this.DynamicTooltip.InitialDelay = 500;
      this.DynamicTooltip.ReshowDelay = 0;
      //
      // HUDControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.outerFlow);
      this.Name = "HUDControl";
      this.Size = new System.Drawing.Size(32, 408);
      this.outerFlow.ResumeLayout(false);
      this.outerFlow.PerformLayout();
      this.trs_Flow.ResumeLayout(false);
      this.trs_Flow.PerformLayout();
      this.vef_Flow.ResumeLayout(false);
      this.vef_Flow.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.multiplier_numeric)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.softmanip_radius_numeric)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.FlowLayoutPanel outerFlow;
    private System.Windows.Forms.Button settings_button;
    private System.Windows.Forms.CheckBox translate_check;
    private System.Windows.Forms.CheckBox rotate_check;
    private System.Windows.Forms.CheckBox scale_check;
    private System.Windows.Forms.CheckBox vert_check;
    private System.Windows.Forms.CheckBox edge_check;
    private System.Windows.Forms.CheckBox face_check;
    private System.Windows.Forms.CheckBox paint_check;
    private System.Windows.Forms.Panel sep2;
    private System.Windows.Forms.NumericUpDown softmanip_radius_numeric;
    private System.Windows.Forms.CheckBox softmanip_check;
    private System.Windows.Forms.CheckBox hotkeys_check;
    private System.Windows.Forms.Label selinfo_text;
    private System.Windows.Forms.NumericUpDown multiplier_numeric;
    private System.Windows.Forms.FlowLayoutPanel trs_Flow;
    private System.Windows.Forms.Panel sep1;
    private System.Windows.Forms.FlowLayoutPanel vef_Flow;
    private System.Windows.Forms.Button trs_combo;
    private System.Windows.Forms.Button vef_combo;
    private System.Windows.Forms.Button multiplier_button;
    private System.Windows.Forms.Button softmanip_radius_button;
    private System.Windows.Forms.CheckBox enabled_check;
    private System.Windows.Forms.Label volume_text;
    private System.Windows.Forms.Button speedopt_button;
    private System.Windows.Forms.ToolTip HUDtooltip;
    private System.Windows.Forms.Button dragmode_combo;
    private System.Windows.Forms.Button setpivot_button;
    private System.Windows.Forms.FlowLayoutPanel selmicro_Flow;
    private System.Windows.Forms.ToolTip DynamicTooltip;
    private System.Windows.Forms.CheckBox retopo_check;
    private System.Windows.Forms.Button retopo_settings_button;
    private System.Windows.Forms.CheckBox surf_check;
  }
}
