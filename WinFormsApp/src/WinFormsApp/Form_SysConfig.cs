/*
 * Shows a settings dialog with combo boxes for the batch, image, export and video directories and
 * for the new and recent batch files, plus a group of radio buttons for how Excel export file
 * names are built. The constructor builds and lays out the controls first, then calls Frm_Init,
 * which fills each combo box from its configuration key and selects the first entry. The export
 * and video directory rows are created hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Data.OleDb;

namespace WinFormsApp
{
    public partial class Form_SysConfig : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbx_BatchDir;
        private System.Windows.Forms.ComboBox cbx_Batch2Dir;
        private System.Windows.Forms.ComboBox cbx_ExpDir;
        private System.Windows.Forms.ComboBox cbx_ImageDir;
        private System.Windows.Forms.ComboBox cbx_VideoDir;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbx_NewBatchSerial;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbx_RecentBatchSerial;
        /// <summary>
        /// All six radio buttons sit in grp_ExportFileName, so WinForms lets only one of them be
        /// checked at a time; rad_XlsFN_FiberCapAna starts out checked.
        /// </summary>
        private RadioButton rad_XlsFN_FiberCapAna;
        private RadioButton rad_XlsFN_FiberCap;
        private RadioButton rad_XlsFN_FiberAna;
        private RadioButton rad_XlsFN_Fiber;
        private GroupBox grp_ExportFileName;
        private Button but_EditSerial;
        private RadioButton rad_XlsFN_Adhoc;
        private RadioButton rad_XlsFN_Wire;
        /// <summary>
        /// InitializeComponent does not assign this, so Dispose checks it for null before disposing
        /// it.
        /// </summary>
        private System.ComponentModel.Container components;

        public Form_SysConfig()
        {
            InitializeComponent();
            // This call must follow InitializeComponent, because Frm_Init fills the combo boxes
            // that InitializeComponent creates; passing cbx_BatchDir makes that box hold the focus
            // when the form opens.
            Frm_Init(cbx_BatchDir);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose call, not from a
            // finalizer; base.Dispose runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbx_BatchDir = new System.Windows.Forms.ComboBox();
            this.cbx_Batch2Dir = new System.Windows.Forms.ComboBox();
            this.cbx_ExpDir = new System.Windows.Forms.ComboBox();
            this.cbx_ImageDir = new System.Windows.Forms.ComboBox();
            this.cbx_VideoDir = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbx_NewBatchSerial = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbx_RecentBatchSerial = new System.Windows.Forms.ComboBox();
            this.rad_XlsFN_FiberCapAna = new System.Windows.Forms.RadioButton();
            this.rad_XlsFN_FiberCap = new System.Windows.Forms.RadioButton();
            this.rad_XlsFN_FiberAna = new System.Windows.Forms.RadioButton();
            this.rad_XlsFN_Fiber = new System.Windows.Forms.RadioButton();
            this.grp_ExportFileName = new System.Windows.Forms.GroupBox();
            this.rad_XlsFN_Adhoc = new System.Windows.Forms.RadioButton();
            this.rad_XlsFN_Wire = new System.Windows.Forms.RadioButton();
            this.but_EditSerial = new System.Windows.Forms.Button();
            this.grp_ExportFileName.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Batch Directories:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "Batch2  Directories:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 114);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(128, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "Image Import  Directories:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 449);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(124, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "Video Import  Directories";
            this.label4.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 424);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "Export  Directory";
            this.label5.Visible = false;
            // 
            // cbx_BatchDir
            // 
            this.cbx_BatchDir.FormattingEnabled = true;
            this.cbx_BatchDir.Location = new System.Drawing.Point(139, 9);
            this.cbx_BatchDir.Name = "cbx_BatchDir";
            this.cbx_BatchDir.Size = new System.Drawing.Size(365, 20);
            this.cbx_BatchDir.TabIndex = 2;
            this.cbx_BatchDir.SelectedIndexChanged += new System.EventHandler(this.cbx_BatchDir_SelectedIndexChanged);
            // 
            // cbx_Batch2Dir
            // 
            this.cbx_Batch2Dir.FormattingEnabled = true;
            this.cbx_Batch2Dir.Location = new System.Drawing.Point(139, 59);
            this.cbx_Batch2Dir.Name = "cbx_Batch2Dir";
            this.cbx_Batch2Dir.Size = new System.Drawing.Size(365, 20);
            this.cbx_Batch2Dir.TabIndex = 2;
            this.cbx_Batch2Dir.SelectedIndexChanged += new System.EventHandler(this.cbx_Batch2Dir_SelectedIndexChanged);
            // 
            // cbx_ExpDir
            // 
            this.cbx_ExpDir.FormattingEnabled = true;
            this.cbx_ExpDir.Location = new System.Drawing.Point(139, 421);
            this.cbx_ExpDir.Name = "cbx_ExpDir";
            this.cbx_ExpDir.Size = new System.Drawing.Size(365, 20);
            this.cbx_ExpDir.TabIndex = 2;
            this.cbx_ExpDir.Visible = false;
            this.cbx_ExpDir.SelectedIndexChanged += new System.EventHandler(this.cbx_ExpDir_SelectedIndexChanged);
            // 
            // cbx_ImageDir
            // 
            this.cbx_ImageDir.FormattingEnabled = true;
            this.cbx_ImageDir.Location = new System.Drawing.Point(139, 112);
            this.cbx_ImageDir.Name = "cbx_ImageDir";
            this.cbx_ImageDir.Size = new System.Drawing.Size(365, 20);
            this.cbx_ImageDir.TabIndex = 2;
            this.cbx_ImageDir.SelectedIndexChanged += new System.EventHandler(this.cbx_ImageDir_SelectedIndexChanged);
            // 
            // cbx_VideoDir
            // 
            this.cbx_VideoDir.FormattingEnabled = true;
            this.cbx_VideoDir.Location = new System.Drawing.Point(139, 446);
            this.cbx_VideoDir.Name = "cbx_VideoDir";
            this.cbx_VideoDir.Size = new System.Drawing.Size(365, 20);
            this.cbx_VideoDir.TabIndex = 2;
            this.cbx_VideoDir.Visible = false;
            this.cbx_VideoDir.SelectedIndexChanged += new System.EventHandler(this.cbx_VideoDir_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 160);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(79, 12);
            this.label7.TabIndex = 0;
            this.label7.Text = "New Batch File:";
            // 
            // cbx_NewBatchSerial
            // 
            this.cbx_NewBatchSerial.FormattingEnabled = true;
            this.cbx_NewBatchSerial.Location = new System.Drawing.Point(139, 157);
            this.cbx_NewBatchSerial.Name = "cbx_NewBatchSerial";
            this.cbx_NewBatchSerial.Size = new System.Drawing.Size(365, 20);
            this.cbx_NewBatchSerial.TabIndex = 3;
            this.cbx_NewBatchSerial.SelectedIndexChanged += new System.EventHandler(this.cbx_NewBatchSerial_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(9, 204);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(94, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "Recent Batch Files:";
            // 
            // cbx_RecentBatchSerial
            // 
            this.cbx_RecentBatchSerial.FormattingEnabled = true;
            this.cbx_RecentBatchSerial.Location = new System.Drawing.Point(139, 201);
            this.cbx_RecentBatchSerial.Name = "cbx_RecentBatchSerial";
            this.cbx_RecentBatchSerial.Size = new System.Drawing.Size(365, 20);
            this.cbx_RecentBatchSerial.TabIndex = 3;
            this.cbx_RecentBatchSerial.SelectedIndexChanged += new System.EventHandler(this.cbx_RecentBatchSerial_SelectedIndexChanged);
            // 
            // rad_XlsFN_FiberCapAna
            // 
            this.rad_XlsFN_FiberCapAna.AutoSize = true;
            this.rad_XlsFN_FiberCapAna.Checked = true;
            this.rad_XlsFN_FiberCapAna.Location = new System.Drawing.Point(9, 18);
            this.rad_XlsFN_FiberCapAna.Name = "rad_XlsFN_FiberCapAna";
            this.rad_XlsFN_FiberCapAna.Size = new System.Drawing.Size(262, 16);
            this.rad_XlsFN_FiberCapAna.TabIndex = 5;
            this.rad_XlsFN_FiberCapAna.TabStop = true;
            this.rad_XlsFN_FiberCapAna.Text = "Fiber Id + Capture Date Time + Analysis Date Time";
            this.rad_XlsFN_FiberCapAna.UseVisualStyleBackColor = true;
            this.rad_XlsFN_FiberCapAna.CheckedChanged += new System.EventHandler(this.rad_XlsFN_FiberCapAna_CheckedChanged);
            // 
            // rad_XlsFN_FiberCap
            // 
            this.rad_XlsFN_FiberCap.AutoSize = true;
            this.rad_XlsFN_FiberCap.Location = new System.Drawing.Point(9, 39);
            this.rad_XlsFN_FiberCap.Name = "rad_XlsFN_FiberCap";
            this.rad_XlsFN_FiberCap.Size = new System.Drawing.Size(160, 16);
            this.rad_XlsFN_FiberCap.TabIndex = 5;
            this.rad_XlsFN_FiberCap.Text = "Fiber Id + Capture Date Time";
            this.rad_XlsFN_FiberCap.UseVisualStyleBackColor = true;
            this.rad_XlsFN_FiberCap.CheckedChanged += new System.EventHandler(this.rad_XlsFN_FiberCap_CheckedChanged);
            // 
            // rad_XlsFN_FiberAna
            // 
            this.rad_XlsFN_FiberAna.AutoSize = true;
            this.rad_XlsFN_FiberAna.Location = new System.Drawing.Point(9, 60);
            this.rad_XlsFN_FiberAna.Name = "rad_XlsFN_FiberAna";
            this.rad_XlsFN_FiberAna.Size = new System.Drawing.Size(162, 16);
            this.rad_XlsFN_FiberAna.TabIndex = 5;
            this.rad_XlsFN_FiberAna.Text = "Fiber Id + Analysis Date Time";
            this.rad_XlsFN_FiberAna.UseVisualStyleBackColor = true;
            this.rad_XlsFN_FiberAna.CheckedChanged += new System.EventHandler(this.rad_XlsFN_FiberAna_CheckedChanged);
            // 
            // rad_XlsFN_Fiber
            // 
            this.rad_XlsFN_Fiber.AutoSize = true;
            this.rad_XlsFN_Fiber.Location = new System.Drawing.Point(9, 81);
            this.rad_XlsFN_Fiber.Name = "rad_XlsFN_Fiber";
            this.rad_XlsFN_Fiber.Size = new System.Drawing.Size(60, 16);
            this.rad_XlsFN_Fiber.TabIndex = 5;
            this.rad_XlsFN_Fiber.Text = "Fiber Id";
            this.rad_XlsFN_Fiber.UseVisualStyleBackColor = true;
            this.rad_XlsFN_Fiber.CheckedChanged += new System.EventHandler(this.rad_XlsFN_Fiber_CheckedChanged);
            // 
            // grp_ExportFileName
            // 
            this.grp_ExportFileName.Controls.Add(this.rad_XlsFN_FiberCapAna);
            this.grp_ExportFileName.Controls.Add(this.rad_XlsFN_Adhoc);
            this.grp_ExportFileName.Controls.Add(this.rad_XlsFN_Wire);
            this.grp_ExportFileName.Controls.Add(this.rad_XlsFN_Fiber);
            this.grp_ExportFileName.Controls.Add(this.rad_XlsFN_FiberCap);
            this.grp_ExportFileName.Controls.Add(this.rad_XlsFN_FiberAna);
            this.grp_ExportFileName.Location = new System.Drawing.Point(12, 246);
            this.grp_ExportFileName.Name = "grp_ExportFileName";
            this.grp_ExportFileName.Size = new System.Drawing.Size(298, 143);
            this.grp_ExportFileName.TabIndex = 6;
            this.grp_ExportFileName.TabStop = false;
            this.grp_ExportFileName.Text = "Excel Export File Name";
            // 
            // rad_XlsFN_Adhoc
            // 
            this.rad_XlsFN_Adhoc.AutoSize = true;
            this.rad_XlsFN_Adhoc.Location = new System.Drawing.Point(10, 122);
            this.rad_XlsFN_Adhoc.Name = "rad_XlsFN_Adhoc";
            this.rad_XlsFN_Adhoc.Size = new System.Drawing.Size(57, 16);
            this.rad_XlsFN_Adhoc.TabIndex = 5;
            this.rad_XlsFN_Adhoc.Text = "Ad hoc";
            this.rad_XlsFN_Adhoc.UseVisualStyleBackColor = true;
            this.rad_XlsFN_Adhoc.CheckedChanged += new System.EventHandler(this.rad_XlsFN_Adhoc_CheckedChanged);
            // 
            // rad_XlsFN_Wire
            // 
            this.rad_XlsFN_Wire.AutoSize = true;
            this.rad_XlsFN_Wire.Location = new System.Drawing.Point(9, 101);
            this.rad_XlsFN_Wire.Name = "rad_XlsFN_Wire";
            this.rad_XlsFN_Wire.Size = new System.Drawing.Size(59, 16);
            this.rad_XlsFN_Wire.TabIndex = 5;
            this.rad_XlsFN_Wire.Text = "Wire Id";
            this.rad_XlsFN_Wire.UseVisualStyleBackColor = true;
            this.rad_XlsFN_Wire.CheckedChanged += new System.EventHandler(this.rad_XlsFN_Wire_CheckedChanged);
            // 
            // but_EditSerial
            // 
            this.but_EditSerial.Location = new System.Drawing.Point(510, 156);
            this.but_EditSerial.Name = "but_EditSerial";
            this.but_EditSerial.Size = new System.Drawing.Size(84, 18);
            this.but_EditSerial.TabIndex = 7;
            this.but_EditSerial.Text = "Edit Next No.";
            this.but_EditSerial.UseVisualStyleBackColor = true;
            this.but_EditSerial.Click += new System.EventHandler(this.but_EditSerial_Click);
            // 
            // Form_SysConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(844, 465);
            this.Controls.Add(this.but_EditSerial);
            this.Controls.Add(this.grp_ExportFileName);
            this.Controls.Add(this.cbx_RecentBatchSerial);
            this.Controls.Add(this.cbx_NewBatchSerial);
            this.Controls.Add(this.cbx_VideoDir);
            this.Controls.Add(this.cbx_ImageDir);
            this.Controls.Add(this.cbx_ExpDir);
            this.Controls.Add(this.cbx_Batch2Dir);
            this.Controls.Add(this.cbx_BatchDir);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label1);
            this.Name = "Form_SysConfig";
            this.Text = "File & Directory Configuration";
            this.grp_ExportFileName.ResumeLayout(false);
            this.grp_ExportFileName.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void cbx_BatchDir_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cbx_Batch2Dir_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cbx_ExpDir_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cbx_VideoDir_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cbx_ImageDir_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cbx_NewBatchSerial_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void cbx_RecentBatchSerial_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void but_EditSerial_Click(object sender, EventArgs e)
        {

        }

        private void rad_XlsFN_FiberCapAna_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rad_XlsFN_FiberCap_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rad_XlsFN_FiberAna_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rad_XlsFN_Fiber_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rad_XlsFN_Wire_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rad_XlsFN_Adhoc_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills each combo box with its entries from the configuration (the recent batch files
        /// are several) and selects the current one, the first; cbx takes the focus.
        /// </summary>
        private unsafe void Frm_Init(ComboBox cbx)
        {
            // The two arrays are parallel: boxes[i] is filled from keys[i], so a new box needs its
            // key at the same index, or indexing keys goes out of range.
            ComboBox[] boxes = { cbx_BatchDir, cbx_Batch2Dir, cbx_ImageDir, cbx_ExpDir, cbx_VideoDir, cbx_NewBatchSerial, cbx_RecentBatchSerial };
            string[] keys = { "BatchDir", "Batch2Dir", "ImageDir", "ExpDir", "VideoDir", "NewBatchSerial", "RecentBatchSerial" };
            for (int i = 0; i < boxes.Length; i++)
            {
                // Clearing first means that a repeat call rebuilds each list rather than appending
                // duplicate entries.
                boxes[i].Items.Clear();
                // Each configuration value holds several entries separated by '|'. Empty pieces
                // from a leading, trailing or doubled separator are dropped, so "A||B|" gives the
                // items A and B.
                foreach (string entry in new string(Module1.sys_text(keys[i])).Split('|'))
                {
                    if (entry.Length > 0)
                        boxes[i].Items.Add(entry);
                }
                // A box with no entries is left with no selection, because setting SelectedIndex
                // to 0 on an empty list throws.
                if (boxes[i].Items.Count > 0)
                    boxes[i].SelectedIndex = 0;
            }
            // Setting ActiveControl works before the form is shown, so cbx gets the focus once the
            // form opens.
            ActiveControl = cbx;
        }
    }
}
