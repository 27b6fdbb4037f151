/*
 * Shows a dialog that loads matching settings from a tsMatchUI object into its controls and writes
 * them back when the dialog closes. The constructor translates captions through CSManagedGlue.tr
 * and then calls prepFromFields to fill the controls and set which ones are enabled. OK, Preview
 * and Manual Alignment each record their action in tsResult, call copybackToFields to store the
 * edited values in mTSMatchUI, and return DialogResult.OK. Cancel stores nothing. The caller reads
 * tsResult to tell these actions apart.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NordaVik
{
	/// <summary>
	/// Dialog that edits a tsMatchUI in place and reports the chosen action in tsResult.
	/// </summary>
	public class tsMatchForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public tsMatchForm(tsMatchUI tsmui)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This must be set before prepFromFields, which reads every setting from it.
			mTSMatchUI = tsmui;

			// Only direct children of the form are visited, so controls nested in continuity_panel
			// keep their designer text.
			foreach( Control control in Controls ) 
			{
				// Empty texts, such as the blank textboxes, are skipped so that tr only receives
				// captions.
				if ( control.Text.Length > 0 ) 
				{
					control.Text = CSManagedGlue.tr( control.Text );
				}
			}
			prepFromFields();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() 
		{
			this.manual_alignment_button = new System.Windows.Forms.Button();
			this.alignment_header_label = new System.Windows.Forms.Label();
			this.arclength_check = new System.Windows.Forms.CheckBox();
			this.continuity_header_label = new System.Windows.Forms.Label();
			this.continuity_panel = new System.Windows.Forms.Panel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.G0_radio = new System.Windows.Forms.RadioButton();
			this.G1_radio = new System.Windows.Forms.RadioButton();
			this.G2_radio = new System.Windows.Forms.RadioButton();
			this.tangent_scale_textbox = new System.Windows.Forms.TextBox();
			this.tangent_scale_label = new System.Windows.Forms.Label();
			this.curvature_check = new System.Windows.Forms.CheckBox();
			this.falloff_label = new System.Windows.Forms.Label();
			this.falloff_check = new System.Windows.Forms.CheckBox();
			this.falloff_distance_label = new System.Windows.Forms.Label();
			this.falloff_distance_textbox = new System.Windows.Forms.TextBox();
			this.refinement_header_label = new System.Windows.Forms.Label();
			this.refinement_check = new System.Windows.Forms.CheckBox();
			this.refinement_tol_label = new System.Windows.Forms.Label();
			this.refinement_tol_textbox = new System.Windows.Forms.TextBox();
			this.maximum_refinements_label = new System.Windows.Forms.Label();
			this.maximum_refinements_textbox = new System.Windows.Forms.TextBox();
			this.preview_button = new System.Windows.Forms.Button();
			this.cancel_button = new System.Windows.Forms.Button();
			this.OK_button = new System.Windows.Forms.Button();
			this.continuity_panel.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// manual_alignment_button
			// 
			this.manual_alignment_button.AutoSize = true;
			this.manual_alignment_button.Location = new System.Drawing.Point(35, 29);
			this.manual_alignment_button.Name = "manual_alignment_button";
			this.manual_alignment_button.Size = new System.Drawing.Size(101, 23);
			this.manual_alignment_button.TabIndex = 0;
			this.manual_alignment_button.Text = "Manual Alignment";
			this.manual_alignment_button.UseVisualStyleBackColor = true;
			this.manual_alignment_button.Click += new System.EventHandler(this.manual_alignment_button_Click);
			// 
			// alignment_header_label
			// 
			this.alignment_header_label.AutoSize = true;
			this.alignment_header_label.Location = new System.Drawing.Point(13, 13);
			this.alignment_header_label.Name = "alignment_header_label";
			this.alignment_header_label.Size = new System.Drawing.Size(53, 13);
			this.alignment_header_label.TabIndex = 1;
			this.alignment_header_label.Text = "Alignment";
			// 
			// arclength_check
			// 
			this.arclength_check.AutoSize = true;
			this.arclength_check.Location = new System.Drawing.Point(35, 58);
			this.arclength_check.Name = "arclength_check";
			this.arclength_check.Size = new System.Drawing.Size(120, 17);
			this.arclength_check.TabIndex = 2;
			this.arclength_check.Text = "ArcLength Alignment";
			this.arclength_check.UseVisualStyleBackColor = true;
			// 
			// continuity_header_label
			// 
			this.continuity_header_label.AutoSize = true;
			this.continuity_header_label.Location = new System.Drawing.Point(13, 78);
			this.continuity_header_label.Name = "continuity_header_label";
			this.continuity_header_label.Size = new System.Drawing.Size(53, 13);
			this.continuity_header_label.TabIndex = 3;
			this.continuity_header_label.Text = "Continuity";
			// 
			// continuity_panel
			// 
			this.continuity_panel.AutoSize = true;
			this.continuity_panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.continuity_panel.Controls.Add(this.flowLayoutPanel1);
			this.continuity_panel.Location = new System.Drawing.Point(35, 94);
			this.continuity_panel.Name = "continuity_panel";
			this.continuity_panel.Size = new System.Drawing.Size(135, 23);
			this.continuity_panel.TabIndex = 4;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.G0_radio);
			this.flowLayoutPanel1.Controls.Add(this.G1_radio);
			this.flowLayoutPanel1.Controls.Add(this.G2_radio);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(135, 23);
			this.flowLayoutPanel1.TabIndex = 3;
			// 
			// G0_radio
			// 
			this.G0_radio.AutoSize = true;
			this.G0_radio.Location = new System.Drawing.Point(3, 3);
			this.G0_radio.Name = "G0_radio";
			this.G0_radio.Size = new System.Drawing.Size(39, 17);
			this.G0_radio.TabIndex = 0;
			this.G0_radio.TabStop = true;
			this.G0_radio.Text = "G0";
			this.G0_radio.UseVisualStyleBackColor = true;
			// 
			// G1_radio
			// 
			this.G1_radio.AutoSize = true;
			this.G1_radio.Location = new System.Drawing.Point(48, 3);
			this.G1_radio.Name = "G1_radio";
			this.G1_radio.Size = new System.Drawing.Size(39, 17);
			this.G1_radio.TabIndex = 1;
			this.G1_radio.TabStop = true;
			this.G1_radio.Text = "G1";
			this.G1_radio.UseVisualStyleBackColor = true;
			// 
			// G2_radio
			// 
			this.G2_radio.AutoSize = true;
			this.G2_radio.Location = new System.Drawing.Point(93, 3);
			this.G2_radio.Name = "G2_radio";
			this.G2_radio.Size = new System.Drawing.Size(39, 17);
			this.G2_radio.TabIndex = 2;
			this.G2_radio.TabStop = true;
			this.G2_radio.Text = "G2";
			this.G2_radio.UseVisualStyleBackColor = true;
			// 
			// tangent_scale_textbox
			// 
			this.tangent_scale_textbox.Location = new System.Drawing.Point(35, 123);
			this.tangent_scale_textbox.Name = "tangent_scale_textbox";
			this.tangent_scale_textbox.Size = new System.Drawing.Size(67, 20);
			this.tangent_scale_textbox.TabIndex = 5;
			// 
			// tangent_scale_label
			// 
			this.tangent_scale_label.AutoSize = true;
			this.tangent_scale_label.Location = new System.Drawing.Point(108, 126);
			this.tangent_scale_label.Name = "tangent_scale_label";
			this.tangent_scale_label.Size = new System.Drawing.Size(77, 13);
			this.tangent_scale_label.TabIndex = 6;
			this.tangent_scale_label.Text = "Tangent Scale";
			// 
			// curvature_check
			// 
			this.curvature_check.AutoSize = true;
			this.curvature_check.Location = new System.Drawing.Point(38, 150);
			this.curvature_check.Name = "curvature_check";
			this.curvature_check.Size = new System.Drawing.Size(127, 17);
			this.curvature_check.TabIndex = 7;
			this.curvature_check.Text = "Normalized Curvature";
			this.curvature_check.UseVisualStyleBackColor = true;
			// 
			// falloff_label
			// 
			this.falloff_label.AutoSize = true;
			this.falloff_label.Location = new System.Drawing.Point(13, 170);
			this.falloff_label.Name = "falloff_label";
			this.falloff_label.Size = new System.Drawing.Size(35, 13);
			this.falloff_label.TabIndex = 8;
			this.falloff_label.Text = "Falloff";
			// 
			// falloff_check
			// 
			this.falloff_check.AutoSize = true;
			this.falloff_check.Location = new System.Drawing.Point(35, 186);
			this.falloff_check.Name = "falloff_check";
			this.falloff_check.Size = new System.Drawing.Size(76, 17);
			this.falloff_check.TabIndex = 9;
			this.falloff_check.Text = "Use Falloff";
			this.falloff_check.UseVisualStyleBackColor = true;
			// 
			// falloff_distance_label
			// 
			this.falloff_distance_label.AutoSize = true;
			this.falloff_distance_label.Location = new System.Drawing.Point(108, 206);
			this.falloff_distance_label.Name = "falloff_distance_label";
			this.falloff_distance_label.Size = new System.Drawing.Size(80, 13);
			this.falloff_distance_label.TabIndex = 11;
			this.falloff_distance_label.Text = "Falloff Distance";
			// 
			// falloff_distance_textbox
			// 
			this.falloff_distance_textbox.Location = new System.Drawing.Point(35, 203);
			this.falloff_distance_textbox.Name = "falloff_distance_textbox";
			this.falloff_distance_textbox.Size = new System.Drawing.Size(67, 20);
			this.falloff_distance_textbox.TabIndex = 10;
			// 
			// refinement_header_label
			// 
			this.refinement_header_label.AutoSize = true;
			this.refinement_header_label.Location = new System.Drawing.Point(12, 226);
			this.refinement_header_label.Name = "refinement_header_label";
			this.refinement_header_label.Size = new System.Drawing.Size(61, 13);
			this.refinement_header_label.TabIndex = 12;
			this.refinement_header_label.Text = "Refinement";
			// 
			// refinement_check
			// 
			this.refinement_check.AutoSize = true;
			this.refinement_check.Location = new System.Drawing.Point(35, 242);
			this.refinement_check.Name = "refinement_check";
			this.refinement_check.Size = new System.Drawing.Size(102, 17);
			this.refinement_check.TabIndex = 13;
			this.refinement_check.Text = "Use Refinement";
			this.refinement_check.UseVisualStyleBackColor = true;
			// 
			// refinement_tol_label
			// 
			this.refinement_tol_label.AutoSize = true;
			this.refinement_tol_label.Location = new System.Drawing.Point(108, 268);
			this.refinement_tol_label.Name = "refinement_tol_label";
			this.refinement_tol_label.Size = new System.Drawing.Size(112, 13);
			this.refinement_tol_label.TabIndex = 15;
			this.refinement_tol_label.Text = "Refinement Tolerance";
			// 
			// refinement_tol_textbox
			// 
			this.refinement_tol_textbox.Location = new System.Drawing.Point(35, 265);
			this.refinement_tol_textbox.Name = "refinement_tol_textbox";
			this.refinement_tol_textbox.Size = new System.Drawing.Size(67, 20);
			this.refinement_tol_textbox.TabIndex = 14;
			// 
			// maximum_refinements_label
			// 
			this.maximum_refinements_label.AutoSize = true;
			this.maximum_refinements_label.Location = new System.Drawing.Point(108, 294);
			this.maximum_refinements_label.Name = "maximum_refonements_label";
			this.maximum_refinements_label.Size = new System.Drawing.Size(113, 13);
			this.maximum_refinements_label.TabIndex = 17;
			this.maximum_refinements_label.Text = "Maximum Refinements";
			// 
			// maximum_refinements_textbox
			// 
			this.maximum_refinements_textbox.Location = new System.Drawing.Point(35, 291);
			this.maximum_refinements_textbox.Name = "maximum_refinements_textbox";
			this.maximum_refinements_textbox.Size = new System.Drawing.Size(67, 20);
			this.maximum_refinements_textbox.TabIndex = 16;
			// 
			// preview_button
			// 
			this.preview_button.Location = new System.Drawing.Point(174, 330);
			this.preview_button.Name = "preview_button";
			this.preview_button.Size = new System.Drawing.Size(75, 23);
			this.preview_button.TabIndex = 2;
			this.preview_button.Text = "Preview";
			this.preview_button.UseVisualStyleBackColor = true;
			this.preview_button.Click += new System.EventHandler(this.preview_button_Click);
			// 
			// cancel_button
			// 
			this.cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel_button.Location = new System.Drawing.Point(93, 330);
			this.cancel_button.Name = "cancel_button";
			this.cancel_button.Size = new System.Drawing.Size(75, 23);
			this.cancel_button.TabIndex = 1;
			this.cancel_button.Text = "Cancel";
			this.cancel_button.UseVisualStyleBackColor = true;
			this.cancel_button.Click += new System.EventHandler(this.cancel_button_Click);
			// 
			// OK_button
			// 
			this.OK_button.Location = new System.Drawing.Point(12, 330);
			this.OK_button.Name = "OK_button";
			this.OK_button.Size = new System.Drawing.Size(75, 23);
			this.OK_button.TabIndex = 0;
			this.OK_button.Text = "OK";
			this.OK_button.UseVisualStyleBackColor = true;
			this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
			// 
			// tsMatchForm
			// 
			this.AcceptButton = this.OK_button;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancel_button;
			this.ClientSize = new System.Drawing.Size(261, 365);
			this.Controls.Add(this.preview_button);
			this.Controls.Add(this.cancel_button);
			this.Controls.Add(this.OK_button);
			this.Controls.Add(this.maximum_refinements_label);
			this.Controls.Add(this.maximum_refinements_textbox);
			this.Controls.Add(this.refinement_tol_label);
			this.Controls.Add(this.refinement_tol_textbox);
			this.Controls.Add(this.refinement_check);
			this.Controls.Add(this.refinement_header_label);
			this.Controls.Add(this.falloff_distance_label);
			this.Controls.Add(this.falloff_distance_textbox);
			this.Controls.Add(this.falloff_check);
			this.Controls.Add(this.falloff_label);
			this.Controls.Add(this.curvature_check);
			this.Controls.Add(this.tangent_scale_label);
			this.Controls.Add(this.tangent_scale_textbox);
			this.Controls.Add(this.continuity_panel);
			this.Controls.Add(this.continuity_header_label);
			this.Controls.Add(this.arclength_check);
			this.Controls.Add(this.alignment_header_label);
			this.Controls.Add(this.manual_alignment_button);
			this.Name = "tsMatchForm";
			this.Text = "tsMatchForm";
			this.continuity_panel.ResumeLayout(false);
			this.continuity_panel.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private Button manual_alignment_button;
		private Label alignment_header_label;
		private CheckBox arclength_check;
		private Label continuity_header_label;
		private Panel continuity_panel;
		private RadioButton G2_radio;
		private RadioButton G1_radio;
		private RadioButton G0_radio;
		private FlowLayoutPanel flowLayoutPanel1;
		private TextBox tangent_scale_textbox;
		private Label tangent_scale_label;
		private CheckBox curvature_check;
		private Label falloff_label;
		private CheckBox falloff_check;
		private Label falloff_distance_label;
		private TextBox falloff_distance_textbox;
		private Label refinement_header_label;
		private CheckBox refinement_check;
		private Label refinement_tol_label;
		private TextBox refinement_tol_textbox;
		private Label maximum_refinements_label;
		private TextBox maximum_refinements_textbox;
		private Button preview_button;
		private Button cancel_button;
		private Button OK_button;
		#region winform data

		public tsMatchUI mTSMatchUI;
		/// <summary>
		/// Only the four button handlers set this, so closing the window any other way leaves it at
		/// its default value.
		/// </summary>
		public TSConnect.tsMatchUIResult tsResult;

		#endregion
		/// <summary>
		/// A match_quality outside 0–2 leaves every radio unchecked, and the curvature box is
		/// checked only when the weight is exactly 1.0.
		/// </summary>
		private void prepFromFields()
		{
			arclength_check.Checked = mTSMatchUI.use_arclength;
			int match_quality = mTSMatchUI.match_quality;
			switch( match_quality )
			{
				case 0:
					G0_radio.Checked = true;
					break;
				case 1:
					G1_radio.Checked = true;
					break;
				case 2:
					G2_radio.Checked = true;
					break;
			}
			tangent_scale_textbox.Text = mTSMatchUI.tangent_scale.ToString();
			curvature_check.Checked = (mTSMatchUI.curv_param_weight == 1.0);
			falloff_check.Checked = mTSMatchUI.use_propagation;
			falloff_distance_textbox.Text = mTSMatchUI.width_of_propagation.ToString();

			refinement_check.Checked = mTSMatchUI.use_refinement;
			refinement_tol_textbox.Text = mTSMatchUI.refinement_tolerance.ToString();
			maximum_refinements_textbox.Text = mTSMatchUI.num_refinement_steps.ToString();

			// With c_available_match_quality 1, G1 is enabled and G2 is not; with 0, only G0 stays
			// usable.
			bool G1_avail = (mTSMatchUI.c_available_match_quality > 0);
			bool G2_avail = (mTSMatchUI.c_available_match_quality > 1);
			bool above_G0 = (mTSMatchUI.match_quality >= 1);
			bool above_G1 = (mTSMatchUI.match_quality >= 2);

			G1_radio.Enabled = G1_avail;
			G2_radio.Enabled = G2_avail;

			// These enabled states are computed once from the loaded values, and
			// InitializeComponent wires no CheckedChanged handlers, so they do not follow later
			// clicks.
			tangent_scale_textbox.Enabled = above_G0;
			tangent_scale_label.Enabled = above_G0;

			curvature_check.Enabled = above_G1;

			falloff_distance_textbox.Enabled = falloff_check.Checked;
			falloff_distance_label.Enabled = falloff_check.Checked;

			refinement_tol_textbox.Enabled = refinement_check.Checked;
			refinement_tol_label.Enabled = refinement_check.Checked;
			maximum_refinements_textbox.Enabled = refinement_check.Checked;
			maximum_refinements_label.Enabled = refinement_check.Checked;
		}
		private void copybackToFields()
		{
			mTSMatchUI.use_arclength = arclength_check.Checked;
			// If no radio is checked, match_quality keeps its previous value.
			if( G0_radio.Checked == true )
			{
				mTSMatchUI.match_quality = 0;
			}
			else if( G1_radio.Checked == true )
			{
				mTSMatchUI.match_quality = 1;
			}
			else if( G2_radio.Checked == true )
			{
				mTSMatchUI.match_quality = 2;	
			}

			// Each parse is guarded on its own, so text such as "abc" or an empty box keeps the
			// old value for that field while the rest are still copied.
			try
			{
				mTSMatchUI.tangent_scale = Convert.ToDouble(tangent_scale_textbox.Text);
			}
			catch(Exception)
			{
			}
			// Maps the box to 1 or 0, which round-trips with the exact 1.0 test in prepFromFields.
			mTSMatchUI.curv_param_weight = ( curvature_check.Checked == true ) ? 1 : 0; 
			mTSMatchUI.use_propagation = falloff_check.Checked;

			try
			{
				mTSMatchUI.width_of_propagation = Convert.ToDouble(falloff_distance_textbox.Text);
			}
			catch(Exception)
			{
			}
			mTSMatchUI.use_refinement = refinement_check.Checked;

			try
			{
				mTSMatchUI.refinement_tolerance = Convert.ToDouble(refinement_tol_textbox.Text);
			}
			catch(Exception)
			{
			}

			try
			{
				mTSMatchUI.num_refinement_steps = Convert.ToInt32(maximum_refinements_textbox.Text);
			}
			catch(Exception)
			{
			}

		}

		private void manual_alignment_button_Click(object sender, EventArgs e)
		{
			// Manual alignment also returns DialogResult.OK, so only tsResult separates it from OK
			// and Preview.
			tsResult = TSConnect.tsMatchUIResult.Manual_Alignment;

			// The result is set before Close so that ShowDialog returns it, and the settings are
			// copied back first.
			DialogResult = DialogResult.OK;
			copybackToFields();
			Close();
		}

		private void OK_button_Click(object sender, EventArgs e)
		{
			tsResult = TSConnect.tsMatchUIResult.OK;

			DialogResult = DialogResult.OK;
			copybackToFields();
			Close();
		}

		private void cancel_button_Click(object sender, EventArgs e)
		{
			tsResult = TSConnect.tsMatchUIResult.Cancel;

			// Cancel copies nothing back, so edits are dropped and mTSMatchUI keeps its values.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void preview_button_Click(object sender, EventArgs e)
		{
			tsResult = TSConnect.tsMatchUIResult.Preview;

			// Preview also returns OK, so the caller must check tsResult to decide whether to
			// reopen the dialog.
			DialogResult = DialogResult.OK;
			copybackToFields();
			Close();
		}
	}
}
