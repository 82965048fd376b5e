/*
 * Edits the scope profiles kept in the unmanaged Scope block that Module1.get_scope returns, one
 * profile at a time, chosen by profile_i. FormLoadInit copies that profile's slots into the
 * controls. The OK, add and delete handlers write back into the same block, then save the whole
 * list to Module1.ScopeFile. Export writes only the shown profile to a file the user picks. Width,
 * height, zoom and dirt values are only shown and never written back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WinFormsApp
{
    public partial class Form_Scope_Profile : Form
    {
        int profile_i = 0;//This is the profile in the profile list selected.

        private TextBox txt_gaussian_filter;
        private Label label7;
        private TextBox textBox1;
        private TrackBar trb_Noise_Filter;
        private Label label8;
        private Label label9;
        private TrackBar trb_SensitivityReduction;
        private Label label10;
        private Label label_LeastSensitive;
        private TextBox txt_Dirt_SRB;
        private TextBox txt_Dirt_SRA;
        private Label label12;
        private Label label11;
        private Button but_add;
        private Button but_del;
        private Button but_Export;
        private SaveFileDialog saveFileDialog1;
        private Button but_NTSC_PAL;
        private TextBox txt_ProfileN;
        private int old_ProfileN;
        private Button but_OK;
        private Button but_cancel;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox txt_scope_width;
        private TextBox txt_scope_height;
        private TextBox txt_zoom_um_pixel;
        private TextBox txt_hori_stretch;
        private TextBox txt_noise_filter;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds the stretch shown in txt_hori_stretch, so the NTSC/PAL toggle and OK use the
        /// number rather than reparsing text; FormLoadInit loads it.
        /// </summary>
        private double hori_stretch_buffer;

        public Form_Scope_Profile()
        {
            InitializeComponent();
            // FormLoadInit fills the controls that InitializeComponent creates, so it must run
            // second; it shows profile 0 because profile_i starts at 0.
            FormLoadInit();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form_Scope_Profile));
            this.but_OK = new Button();
            this.but_cancel = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.txt_scope_width = new TextBox();
            this.txt_scope_height = new TextBox();
            this.txt_zoom_um_pixel = new TextBox();
            this.txt_hori_stretch = new TextBox();
            this.txt_noise_filter = new TextBox();
            this.txt_gaussian_filter = new TextBox();
            this.label7 = new Label();
            this.trb_Noise_Filter = new TrackBar();
            this.label8 = new Label();
            this.label9 = new Label();
            this.trb_SensitivityReduction = new TrackBar();
            this.label10 = new Label();
            this.label_LeastSensitive = new Label();
            this.txt_Dirt_SRB = new TextBox();
            this.txt_Dirt_SRA = new TextBox();
            this.label12 = new Label();
            this.label11 = new Label();
            this.but_add = new Button();
            this.but_del = new Button();
            this.but_Export = new Button();
            this.saveFileDialog1 = new SaveFileDialog();
            this.but_NTSC_PAL = new Button();
            this.txt_ProfileN = new TextBox();
            ((ISupportInitialize)(this.trb_Noise_Filter)).BeginInit();
            ((ISupportInitialize)(this.trb_SensitivityReduction)).BeginInit();
            this.SuspendLayout();
            // 
            // but_OK
            // 
            this.but_OK.Location = new Point(122, 467);
            this.but_OK.Name = "but_OK";
            this.but_OK.Size = new Size(102, 33);
            this.but_OK.TabIndex = 4;
            this.but_OK.Text = "OK";
            this.but_OK.UseVisualStyleBackColor = true;
            this.but_OK.Click += new EventHandler(this.but_OK_Click);
            // 
            // but_cancel
            // 
            this.but_cancel.DialogResult = DialogResult.Cancel;
            this.but_cancel.Location = new Point(241, 467);
            this.but_cancel.Name = "but_cancel";
            this.but_cancel.Size = new Size(102, 33);
            this.but_cancel.TabIndex = 5;
            this.but_cancel.Text = "Cancel";
            this.but_cancel.UseVisualStyleBackColor = true;
            this.but_cancel.Click += new EventHandler(this.but_cancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(127, 24);
            this.label1.TabIndex = 3;
            this.label1.Text = "Scope Profile:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(10, 82);
            this.label2.Name = "label2";
            this.label2.Size = new Size(184, 24);
            this.label2.TabIndex = 4;
            this.label2.Text = "Picture Width (Pixel):";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 125);
            this.label3.Name = "label3";
            this.label3.Size = new Size(191, 24);
            this.label3.TabIndex = 5;
            this.label3.Text = "Picture Height (Pixel):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(10, 209);
            this.label4.Name = "label4";
            this.label4.Size = new Size(162, 24);
            this.label4.TabIndex = 6;
            this.label4.Text = "Horizontal Stretch:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(10, 164);
            this.label5.Name = "label5";
            this.label5.Size = new Size(155, 24);
            this.label5.TabIndex = 7;
            this.label5.Text = "Zoom (uM/Pixel):";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(10, 253);
            this.label6.Name = "label6";
            this.label6.Size = new Size(202, 24);
            this.label6.TabIndex = 8;
            this.label6.Text = "Snap Shot Noise Filter:";
            // 
            // txt_scope_width
            // 
            this.txt_scope_width.Location = new Point(216, 79);
            this.txt_scope_width.Name = "txt_scope_width";
            this.txt_scope_width.ReadOnly = true;
            this.txt_scope_width.Size = new Size(138, 29);
            this.txt_scope_width.TabIndex = 2;
            this.txt_scope_width.TabStop = false;
            // 
            // txt_scope_height
            // 
            this.txt_scope_height.Location = new Point(216, 122);
            this.txt_scope_height.Name = "txt_scope_height";
            this.txt_scope_height.ReadOnly = true;
            this.txt_scope_height.Size = new Size(138, 29);
            this.txt_scope_height.TabIndex = 3;
            this.txt_scope_height.TabStop = false;
            // 
            // txt_zoom_um_pixel
            // 
            this.txt_zoom_um_pixel.Location = new Point(216, 164);
            this.txt_zoom_um_pixel.Name = "txt_zoom_um_pixel";
            this.txt_zoom_um_pixel.ReadOnly = true;
            this.txt_zoom_um_pixel.Size = new Size(138, 29);
            this.txt_zoom_um_pixel.TabIndex = 4;
            this.txt_zoom_um_pixel.TabStop = false;
            // 
            // txt_hori_stretch
            // 
            this.txt_hori_stretch.Location = new Point(216, 206);
            this.txt_hori_stretch.Name = "txt_hori_stretch";
            this.txt_hori_stretch.ReadOnly = true;
            this.txt_hori_stretch.Size = new Size(138, 29);
            this.txt_hori_stretch.TabIndex = 5;
            this.txt_hori_stretch.TabStop = false;
            // 
            // txt_noise_filter
            // 
            this.txt_noise_filter.BackColor = SystemColors.Control;
            this.txt_noise_filter.ForeColor = SystemColors.WindowText;
            this.txt_noise_filter.Location = new Point(359, 250);
            this.txt_noise_filter.Name = "txt_noise_filter";
            this.txt_noise_filter.ReadOnly = true;
            this.txt_noise_filter.Size = new Size(27, 29);
            this.txt_noise_filter.TabIndex = 6;
            this.txt_noise_filter.TabStop = false;
            // 
            // txt_gaussian_filter
            // 
            this.txt_gaussian_filter.BackColor = SystemColors.Control;
            this.txt_gaussian_filter.ForeColor = Color.Black;
            this.txt_gaussian_filter.Location = new Point(362, 317);
            this.txt_gaussian_filter.Name = "txt_gaussian_filter";
            this.txt_gaussian_filter.ReadOnly = true;
            this.txt_gaussian_filter.Size = new Size(27, 29);
            this.txt_gaussian_filter.TabIndex = 9;
            this.txt_gaussian_filter.TabStop = false;
            this.txt_gaussian_filter.Text = "3";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(13, 317);
            this.label7.Name = "label7";
            this.label7.Size = new Size(187, 24);
            this.label7.TabIndex = 10;
            this.label7.Text = "Sensitivity Reduction:";
            // 
            // trb_Noise_Filter
            // 
            this.trb_Noise_Filter.Location = new Point(216, 250);
            this.trb_Noise_Filter.Maximum = 20;
            this.trb_Noise_Filter.Minimum = 5;
            this.trb_Noise_Filter.Name = "trb_Noise_Filter";
            this.trb_Noise_Filter.Size = new Size(137, 45);
            this.trb_Noise_Filter.TabIndex = 2;
            this.trb_Noise_Filter.TickFrequency = 5;
            this.trb_Noise_Filter.Value = 20;
            this.trb_Noise_Filter.Scroll += new EventHandler(this.trb_Noise_Filter_Scroll);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(193, 280);
            this.label8.Name = "label8";
            this.label8.Size = new Size(69, 24);
            this.label8.TabIndex = 12;
            this.label8.Text = "Fastest";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(357, 280);
            this.label9.Name = "label9";
            this.label9.Size = new Size(103, 24);
            this.label9.TabIndex = 13;
            this.label9.Text = "Best Image";
            // 
            // trb_SensitivityReduction
            // 
            this.trb_SensitivityReduction.LargeChange = 1;
            this.trb_SensitivityReduction.Location = new Point(216, 317);
            this.trb_SensitivityReduction.Maximum = 20;
            this.trb_SensitivityReduction.Minimum = 1;
            this.trb_SensitivityReduction.Name = "trb_SensitivityReduction";
            this.trb_SensitivityReduction.Size = new Size(137, 45);
            this.trb_SensitivityReduction.TabIndex = 3;
            this.trb_SensitivityReduction.Value = 3;
            this.trb_SensitivityReduction.Scroll += new EventHandler(this.trb_SensitivityReduction_Scroll);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(159, 350);
            this.label10.Name = "label10";
            this.label10.Size = new Size(130, 24);
            this.label10.TabIndex = 12;
            this.label10.Text = "Most Sensitive";
            // 
            // label_LeastSensitive
            // 
            this.label_LeastSensitive.AutoSize = true;
            this.label_LeastSensitive.Location = new Point(360, 350);
            this.label_LeastSensitive.Name = "label_LeastSensitive";
            this.label_LeastSensitive.Size = new Size(134, 24);
            this.label_LeastSensitive.TabIndex = 12;
            this.label_LeastSensitive.Text = "Least Sensitive";
            // 
            // txt_Dirt_SRB
            // 
            this.txt_Dirt_SRB.Location = new Point(216, 422);
            this.txt_Dirt_SRB.Name = "txt_Dirt_SRB";
            this.txt_Dirt_SRB.ReadOnly = true;
            this.txt_Dirt_SRB.Size = new Size(140, 29);
            this.txt_Dirt_SRB.TabIndex = 18;
            // 
            // txt_Dirt_SRA
            // 
            this.txt_Dirt_SRA.Location = new Point(216, 383);
            this.txt_Dirt_SRA.Name = "txt_Dirt_SRA";
            this.txt_Dirt_SRA.ReadOnly = true;
            this.txt_Dirt_SRA.Size = new Size(140, 29);
            this.txt_Dirt_SRA.TabIndex = 19;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(10, 425);
            this.label12.Name = "label12";
            this.label12.Size = new Size(79, 24);
            this.label12.TabIndex = 16;
            this.label12.Text = "Dirt SRB";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(10, 386);
            this.label11.Name = "label11";
            this.label11.Size = new Size(80, 24);
            this.label11.TabIndex = 17;
            this.label11.Text = "Dirt SRA";
            // 
            // but_add
            // 
            this.but_add.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(136)));
            this.but_add.Location = new Point(360, 467);
            this.but_add.Name = "but_add";
            this.but_add.Size = new Size(42, 33);
            this.but_add.TabIndex = 20;
            this.but_add.Text = "+";
            this.but_add.UseVisualStyleBackColor = true;
            this.but_add.Click += new EventHandler(this.but_add_Click);
            // 
            // but_del
            // 
            this.but_del.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(136)));
            this.but_del.Location = new Point(408, 467);
            this.but_del.Name = "but_del";
            this.but_del.Size = new Size(42, 33);
            this.but_del.TabIndex = 21;
            this.but_del.Text = "X";
            this.but_del.UseVisualStyleBackColor = true;
            this.but_del.Click += new EventHandler(this.but_del_Click);
            // 
            // but_Export
            // 
            this.but_Export.Location = new Point(456, 467);
            this.but_Export.Name = "but_Export";
            this.but_Export.Size = new Size(77, 33);
            this.but_Export.TabIndex = 22;
            this.but_Export.Text = "Export";
            this.but_Export.UseVisualStyleBackColor = true;
            this.but_Export.Click += new EventHandler(this.but_Export_Click);
            // 
            // but_NTSC_PAL
            // 
            this.but_NTSC_PAL.Location = new Point(361, 205);
            this.but_NTSC_PAL.Name = "but_NTSC_PAL";
            this.but_NTSC_PAL.Size = new Size(171, 32);
            this.but_NTSC_PAL.TabIndex = 23;
            this.but_NTSC_PAL.Text = "NTSC / PAL";
            this.but_NTSC_PAL.UseVisualStyleBackColor = true;
            this.but_NTSC_PAL.Click += new EventHandler(this.but_NTSC_PAL_Click);
            // 
            // txt_ProfileN
            // 
            this.txt_ProfileN.Location = new Point(16, 44);
            this.txt_ProfileN.Name = "txt_ProfileN";
            this.txt_ProfileN.Size = new Size(516, 29);
            this.txt_ProfileN.TabIndex = 24;
            // 
            // Form_Scope_Profile
            // 
            this.AcceptButton = this.but_OK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.but_cancel;
            this.ClientSize = new Size(559, 514);
            this.Controls.Add(this.txt_ProfileN);
            this.Controls.Add(this.but_NTSC_PAL);
            this.Controls.Add(this.but_Export);
            this.Controls.Add(this.but_del);
            this.Controls.Add(this.but_add);
            this.Controls.Add(this.txt_Dirt_SRB);
            this.Controls.Add(this.txt_Dirt_SRA);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label_LeastSensitive);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.trb_SensitivityReduction);
            this.Controls.Add(this.trb_Noise_Filter);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txt_gaussian_filter);
            this.Controls.Add(this.txt_noise_filter);
            this.Controls.Add(this.txt_hori_stretch);
            this.Controls.Add(this.txt_zoom_um_pixel);
            this.Controls.Add(this.txt_scope_height);
            this.Controls.Add(this.txt_scope_width);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.but_cancel);
            this.Controls.Add(this.but_OK);
            this.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form_Scope_Profile";
            this.Text = "Scope Profile";
            ((ISupportInitialize)(this.trb_Noise_Filter)).EndInit();
            ((ISupportInitialize)(this.trb_SensitivityReduction)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void but_cancel_Click(object sender, EventArgs e)
        {
            // but_cancel also carries DialogResult.Cancel and is the CancelButton, so Esc and this
            // click both end with Cancel.
            Close();
        }

        private void trb_Noise_Filter_Scroll(object sender, EventArgs e)
        {
            int i = trb_Noise_Filter.Value;
            txt_noise_filter.Text = i.ToString();
        }

        private void trb_SensitivityReduction_Scroll(object sender, EventArgs e)
        {
            int i = trb_SensitivityReduction.Value;
            txt_gaussian_filter.Text = i.ToString();
            SensitivityWarning();
        }

        //指低敏感度警告
        private void SensitivityWarning()
        {
            // Values 1 to 3 show black and 4 to 20 show red; a value of 3 stays black, while 4
            // turns both the number and the "Least Sensitive" label red.
            if (trb_SensitivityReduction.Value <= 3)
            {
                txt_gaussian_filter.ForeColor = Color.Black;
                label_LeastSensitive.ForeColor = Color.Black;
            }
            else
            {
                txt_gaussian_filter.ForeColor = Color.Red;
                label_LeastSensitive.ForeColor = Color.Red;
            }
        }

        private void but_NTSC_PAL_Click(object sender, EventArgs e)
        {
            // Any stored value other than exactly 1 switches to 1 first, so a loaded 1.2 becomes
            // 1, then 0.832 on the next click.
            if (hori_stretch_buffer == 1)
                hori_stretch_buffer = 0.832;
            else
                hori_stretch_buffer = 1;

            txt_hori_stretch.Text = hori_stretch_buffer.ToString();
        }

        /// <summary>
        /// Shows profile profile_i of the program's scope profiles in the fields.
        /// </summary>
        private unsafe void FormLoadInit()
        {
            Scope* s = Module1.get_scope();
            int i = profile_i;
            // Names sit in fixed 30-character slots, so profile i starts at offset i*30, and the
            // string ends at the first null in that slot.
            txt_ProfileN.Text = new string(s->name + i * 30);
            txt_scope_width.Text = s->width[i].ToString();
            txt_scope_height.Text = s->height[i].ToString();
            txt_zoom_um_pixel.Text = s->zoom_um_pixel[i].ToString();
            hori_stretch_buffer = s->hori_stretch[i];
            txt_hori_stretch.Text = hori_stretch_buffer.ToString();
            // TrackBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so a
            // stored noise filter must lie in 5..20 and a sensitivity in 1..20.
            trb_Noise_Filter.Value = s->noise_filter[i];
            txt_noise_filter.Text = trb_Noise_Filter.Value.ToString();
            // The cast drops any fractional part of the stored sensitivity.
            trb_SensitivityReduction.Value = (int)s->sensitivity_reduction[i];
            txt_gaussian_filter.Text = trb_SensitivityReduction.Value.ToString();
            SensitivityWarning();
            txt_Dirt_SRA.Text = s->dirt_SRA[i].ToString();
            txt_Dirt_SRB.Text = s->dirt_SRB[i].ToString();
        }

        private unsafe void but_OK_Click(object sender, EventArgs e)
        {
            Scope* s = Module1.get_scope();
            // Only the name, stretch, noise filter and sensitivity are written back; str2buf is
            // given the slot length of 30.
            Module1.str2buf(s->name + profile_i * 30, 30, txt_ProfileN.Text);
            s->hori_stretch[profile_i] = hori_stretch_buffer;
            s->noise_filter[profile_i] = trb_Noise_Filter.Value;
            s->sensitivity_reduction[profile_i] = trb_SensitivityReduction.Value;
            // Saves all scopeN profiles starting at index 0, not only the edited one.
            Module1.write_scope(s, Module1.ScopeFile, 0, s->scopeN);
            // DialogResult is set before Close so that a ShowDialog caller sees OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Adds a copy of the profile shown after it, under the name in txt_ProfileN, and shows
        /// it. Nothing is added once there are 20.
        /// </summary>
        private unsafe void but_add_Click(object sender, EventArgs e)
        {
            Scope* s = Module1.get_scope();
            if (s->scopeN >= Scope.MaxProfiles)
                return;
            // Entries after the shown one are shifted up first, so the copy in the next step lands
            // in a freed slot; with scopeN 3 and profile_i 0, entries 1 and 2 move to 2 and 3,
            // then entry 0 is copied to 1.
            Module1.MoveScopeEntries(s, profile_i + 1, profile_i + 2, s->scopeN - profile_i - 1);
            Module1.MoveScopeEntries(s, profile_i, profile_i + 1, 1);
            s->scopeN++;
            profile_i++;
            // The typed name goes to the new copy, while the original keeps its stored name.
            Module1.str2buf(s->name + profile_i * 30, 30, txt_ProfileN.Text);
            Module1.write_scope(s, Module1.ScopeFile, 0, s->scopeN);
            // Reloads from the block, so slider, stretch and name edits not yet saved by OK are
            // replaced by the stored values.
            FormLoadInit();
        }

        /// <summary>
        /// Removes the profile shown and shows the one before it. The last profile stays.
        /// </summary>
        private unsafe void but_del_Click(object sender, EventArgs e)
        {
            Scope* s = Module1.get_scope();
            if (s->scopeN <= 1)
                return;
            // The following entries move down one and overwrite the shown one; with scopeN 3 and
            // profile_i 2 the count is 0, so only scopeN shrinks and profile_i becomes 1.
            Module1.MoveScopeEntries(s, profile_i + 1, profile_i, s->scopeN - profile_i - 1);
            s->scopeN--;
            // Math.Max keeps index 0 when the first profile is deleted, so its former successor is
            // shown.
            profile_i = Math.Max(profile_i - 1, 0);
            Module1.write_scope(s, Module1.ScopeFile, 0, s->scopeN);
            FormLoadInit();
        }

        private unsafe void but_Export_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                Module1.write_scope(Module1.get_scope(), saveFileDialog1.FileName, profile_i, 1);
        }
    }
}
