/*
 * A settings dialog that edits the fiber ID format and the barcode auto-print and auto-discard
 * flags held in the shared Module1.Sys structure through an unsafe pointer. On load the controls
 * mirror the stored integer flags, and OK writes them back as 1 or 0, saves the config and closes
 * with DialogResult.OK. Cancel closes without writing. The printer name is shown read-only and is
 * never written back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace WinFormsApp
{
	public partial class Form_FiberID : Form
	{
		private GroupBox groupBox1;
		private RadioButton rad_fiberID_DTime;
		private RadioButton rad_fiberID_BSerial;
		private GroupBox groupBox2;
		private CheckBox chk_barcode4FAIL;
		private CheckBox chk_barcode4PASS;
		private CheckBox chk_discard_fail;
		private Label label1;
		private TextBox txb_barcode_printer;
		private Button but_OK;
		private Button but_cancel;
		private Container components;

		public Form_FiberID()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((this.components != null))
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}		

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Form_FiberID));
			this.groupBox1 = new GroupBox();
			this.rad_fiberID_DTime = new RadioButton();
			this.rad_fiberID_BSerial = new RadioButton();
			this.groupBox2 = new GroupBox();
			this.chk_barcode4FAIL = new CheckBox();
			this.chk_barcode4PASS = new CheckBox();
			this.chk_discard_fail = new CheckBox();
			this.label1 = new Label();
			this.txb_barcode_printer = new TextBox();
			this.but_OK = new Button();
			this.but_cancel = new Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.rad_fiberID_DTime);
			this.groupBox1.Controls.Add(this.rad_fiberID_BSerial);
			this.groupBox1.Location = new Point(0x1b, 20);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(0x1fd, 0x56);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Auto Fiber Id Format - when not entered / scanned by user:";
			// 
			// rad_fiberID_DTime
			// 
			this.rad_fiberID_DTime.AutoSize = true;
			this.rad_fiberID_DTime.Location = new Point(0x22, 0x3a);
			this.rad_fiberID_DTime.Name = "rad_fiberID_DTime";
			this.rad_fiberID_DTime.Size = new Size(0x1bf, 0x17);
			this.rad_fiberID_DTime.TabIndex = 1;
			this.rad_fiberID_DTime.TabStop = true;
			this.rad_fiberID_DTime.Text = "Fiber Image Snap Shot Date Time (e.g., -141231-125959)";
			this.rad_fiberID_DTime.UseVisualStyleBackColor = true;
			// 
			// rad_fiberID_BSerial
			// 
			this.rad_fiberID_BSerial.AutoSize = true;
			this.rad_fiberID_BSerial.Location = new Point(0x22, 0x1d);
			this.rad_fiberID_BSerial.Name = "rad_fiberID_BSerial";
			this.rad_fiberID_BSerial.Size = new Size(0x180, 0x17);
			this.rad_fiberID_BSerial.TabIndex = 0;
			this.rad_fiberID_BSerial.TabStop = true;
			this.rad_fiberID_BSerial.Text = "Batch Id + Serial Number (e.g., BA01-0001-001)";
			this.rad_fiberID_BSerial.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.chk_barcode4FAIL);
			this.groupBox2.Controls.Add(this.chk_barcode4PASS);
			this.groupBox2.Location = new Point(0x1b, 0x7f);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(0x1fd, 0x59);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Auto Print Barcode for:";
			// 
			// chk_barcode4FAIL
			// 
			this.chk_barcode4FAIL.AutoSize = true;
			this.chk_barcode4FAIL.Location = new Point(0x22, 0x3a);
			this.chk_barcode4FAIL.Name = "chk_barcode4FAIL";
			this.chk_barcode4FAIL.Size = new Size(0x6f, 0x17);
			this.chk_barcode4FAIL.TabIndex = 1;
			this.chk_barcode4FAIL.Text = "FAIL Fiber";
			this.chk_barcode4FAIL.UseVisualStyleBackColor = true;
			// 
			// chk_barcode4PASS
			// 
			this.chk_barcode4PASS.AutoSize = true;
			this.chk_barcode4PASS.Location = new Point(0x22, 0x1d);
			this.chk_barcode4PASS.Name = "chk_barcode4PASS";
			this.chk_barcode4PASS.Size = new Size(0x72, 0x17);
			this.chk_barcode4PASS.TabIndex = 0;
			this.chk_barcode4PASS.Text = "PASS Fiber";
			this.chk_barcode4PASS.UseVisualStyleBackColor = true;
			// 
			// chk_discard_fail
			// 
			this.chk_discard_fail.AutoSize = true;
			this.chk_discard_fail.Location = new Point(0x1b, 0xea);
			this.chk_discard_fail.Name = "chk_discard_fail";
			this.chk_discard_fail.Size = new Size(0x154, 0x17);
			this.chk_discard_fail.TabIndex = 3;
			this.chk_discard_fail.Text = "Auto Discard FAIL Fiber after user review";
			this.chk_discard_fail.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(0x17, 0x115);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0xb0, 0x13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Barcode Printer Name:";
			// 
			// txb_barcode_printer
			// 
			this.txb_barcode_printer.Location = new Point(0xcd, 0x112);
			this.txb_barcode_printer.Name = "txb_barcode_printer";
			this.txb_barcode_printer.ReadOnly = true;
			this.txb_barcode_printer.Size = new Size(0x145, 30);
			this.txb_barcode_printer.TabIndex = 5;
			// 
			// but_OK
			// 
			this.but_OK.Location = new Point(0x8f, 0x148);
			this.but_OK.Name = "but_OK";
			this.but_OK.Size = new Size(0x5c, 0x1d);
			this.but_OK.TabIndex = 6;
			this.but_OK.Text = "OK";
			this.but_OK.UseVisualStyleBackColor = true;
			this.but_OK.Click += new EventHandler(this.but_OK_Click);
			// 
			// but_cancel
			// 
			this.but_cancel.Location = new Point(0xfd, 0x147);
			this.but_cancel.Name = "but_cancel";
			this.but_cancel.Size = new Size(0x5b, 0x1d);
			this.but_cancel.TabIndex = 7;
			this.but_cancel.Text = "Cancel";
			this.but_cancel.UseVisualStyleBackColor = true;
			this.but_cancel.Click += new EventHandler(this.but_cancel_Click);
			// 
			// Form_FiberID
			// 
			this.AutoScaleDimensions = new SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new Size(0x239, 0x178);
			this.Controls.Add(this.but_cancel);
			this.Controls.Add(this.but_OK);
			this.Controls.Add(this.txb_barcode_printer);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chk_discard_fail);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Font = new Font("PMingLiU", 14f, FontStyle.Regular, GraphicsUnit.Point, 0x88);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form_FiberID";
			this.Text = "Fiber ID Barcode Setup";
			this.Load += new EventHandler(this.Form_FiberID_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void but_cancel_Click(object sender, EventArgs e)
		{
		    this.Close();
		}

		private unsafe void Form_FiberID_Load(object sender, EventArgs e)
		{
			rad_fiberID_DTime.Checked = Module1.Sys->fiberID_DTime != 0;
			// The two radio buttons are set as opposites, so exactly one starts checked, with any
			// nonzero value selecting the date-time format.
			rad_fiberID_BSerial.Checked = Module1.Sys->fiberID_DTime == 0;
			chk_barcode4PASS.Checked = Module1.Sys->barcode4PASS != 0;
			chk_barcode4FAIL.Checked = Module1.Sys->barcode4FAIL != 0;
			chk_discard_fail.Checked = Module1.Sys->discard_fail != 0;
			// The buffer is read up to its first null character.
			txb_barcode_printer.Text = new string(Module1.Sys->barcode_printer);
		}

		private unsafe void but_OK_Click(object sender, EventArgs e)
		{
			// Only the date-time button is stored, and 0 stands for the batch-serial format.
			Module1.Sys->fiberID_DTime = rad_fiberID_DTime.Checked ? 1 : 0;
			Module1.Sys->barcode4PASS = chk_barcode4PASS.Checked ? 1 : 0;
			Module1.Sys->barcode4FAIL = chk_barcode4FAIL.Checked ? 1 : 0;
			Module1.Sys->discard_fail = chk_discard_fail.Checked ? 1 : 0;
			// Runs after all four fields are assigned, so the saved config holds the new values.
			Module1.write_sys_cnfg();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
