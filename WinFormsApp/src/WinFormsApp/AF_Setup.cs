/*
 * Builds a Windows Forms dialog with two auto-focus check boxes, one disabled so the user cannot
 * toggle it. Construction disposes the form if layout setup throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WinFormsApp
{

	public class AF_Setup : Form
	{
		
		private CheckBox chk_AF_connected;
		
		private CheckBox chk_AF_dual_exposure;
		
		private Container components;

		public AF_Setup()
		{
			// Stays false if InitializeComponent throws, so the finally block disposes the
			// half-built form.
			bool initialized = false;
			try
			{
				InitializeComponent();
				initialized = true;
			}
			finally
			{
				if (!initialized)
				{
					base.Dispose(true);
				}
			}
		}

		
		protected override void Dispose(bool flag)
		{
			if (flag)
			{
				// The finally block makes the base form dispose even if releasing components
				// throws.
				try
				{
					DisposeComponents();
				}
				finally
				{
					base.Dispose(flag);
				}
			}
			else
			{
				base.Dispose(flag);
			}
		}

		private void DisposeComponents()
		{
			if (components != null)
			{
				IDisposable disposable = components;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		private void InitializeComponent()
		{
			chk_AF_connected = new CheckBox();
			chk_AF_dual_exposure = new CheckBox();
			SuspendLayout();
			chk_AF_connected.AutoSize = true;
			chk_AF_connected.Enabled = false;
			chk_AF_connected.Location = new Point(42, 42);
			chk_AF_connected.Name = "chk_AF_connected";
			chk_AF_connected.Size = new Size(170, 16);
			chk_AF_connected.TabIndex = 1;
			chk_AF_connected.Text = "Auto-Focus Module Connected";
			chk_AF_connected.UseVisualStyleBackColor = true;
			chk_AF_connected.CheckedChanged += new EventHandler(chk_AF_connected_CheckedChanged);
			chk_AF_dual_exposure.AutoSize = true;
			chk_AF_dual_exposure.Location = new Point(41, 75);
			chk_AF_dual_exposure.Name = "chk_AF_dual_exposure";
			chk_AF_dual_exposure.Size = new Size(211, 16);
			chk_AF_dual_exposure.TabIndex = 2;
			chk_AF_dual_exposure.Text = "Auto-Focus High Clarity Dual Exposure";
			chk_AF_dual_exposure.UseVisualStyleBackColor = true;
			chk_AF_dual_exposure.CheckedChanged += new EventHandler(chk_AF_dual_exposure_CheckedChanged);
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new Size(535, 355);
			Controls.Add(chk_AF_dual_exposure);
			Controls.Add(chk_AF_connected);
			Name = "AF_Setup";
			Text = "Auto-Focus Module Setup";
			ResumeLayout(false);
			PerformLayout();
		}

		private void chk_AF_connected_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void chk_AF_dual_exposure_CheckedChanged(object sender, EventArgs e)
		{
		}
	}
}
