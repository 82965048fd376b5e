using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace EndFaceData5
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class Form1 : System.Windows.Forms.Form
	{

		// Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if ((disposing && this.components != null))
				{
					this.components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.TextBox1 = new System.Windows.Forms.TextBox();
			this.But_CopyFiles = new System.Windows.Forms.Button();
			this.But_ListFiles = new System.Windows.Forms.Button();
			this.FolderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.But_reg_dll = new System.Windows.Forms.Button();
			this.But_ShortCut = new System.Windows.Forms.Button();
			this.TextBox2 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			//TextBox1
			//
			this.TextBox1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.TextBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.TextBox1.Location = new System.Drawing.Point(0, 19);
			this.TextBox1.Multiline = true;
			this.TextBox1.Name = "TextBox1";
			this.TextBox1.ReadOnly = true;
			this.TextBox1.ScrollBars = ScrollBars.Both;
			this.TextBox1.Size = new System.Drawing.Size(673, 225);
			this.TextBox1.TabIndex = 0;
			//
			//But_CopyFiles
			//
			this.But_CopyFiles.Anchor = (((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left)));
			this.But_CopyFiles.Location = new System.Drawing.Point(92, 315);
			this.But_CopyFiles.Name = "But_CopyFiles";
			this.But_CopyFiles.Size = new System.Drawing.Size(77, 21);
			this.But_CopyFiles.TabIndex = 1;
			this.But_CopyFiles.Text = "Copy Files";
			this.But_CopyFiles.UseVisualStyleBackColor = true;
			this.But_CopyFiles.Visible = false;
			//
			//But_ListFiles
			//
			this.But_ListFiles.Anchor = (((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left)));
			this.But_ListFiles.Location = new System.Drawing.Point(5, 315);
			this.But_ListFiles.Name = "But_ListFiles";
			this.But_ListFiles.Size = new System.Drawing.Size(81, 21);
			this.But_ListFiles.TabIndex = 2;
			this.But_ListFiles.Text = "List Files";
			this.But_ListFiles.UseVisualStyleBackColor = true;
			this.But_ListFiles.Visible = false;
			//
			//But_reg_dll
			//
			this.But_reg_dll.Anchor = (((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left)));
			this.But_reg_dll.Location = new System.Drawing.Point(180, 316);
			this.But_reg_dll.Name = "But_reg_dll";
			this.But_reg_dll.Size = new System.Drawing.Size(95, 19);
			this.But_reg_dll.TabIndex = 3;
			this.But_reg_dll.Text = "Reg Dll";
			this.But_reg_dll.UseVisualStyleBackColor = true;
			this.But_reg_dll.Visible = false;
			//
			//But_ShortCut
			//
			this.But_ShortCut.Anchor = (((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left)));
			this.But_ShortCut.Location = new System.Drawing.Point(285, 317);
			this.But_ShortCut.Name = "But_ShortCut";
			this.But_ShortCut.Size = new System.Drawing.Size(89, 18);
			this.But_ShortCut.TabIndex = 4;
			this.But_ShortCut.Text = "Short Cuts";
			this.But_ShortCut.UseVisualStyleBackColor = true;
			this.But_ShortCut.Visible = false;
			//
			//TextBox2
			//
			this.TextBox2.Anchor = (((AnchorStyles)((((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)))));
			this.TextBox2.Location = new System.Drawing.Point(0, 249);
			this.TextBox2.Multiline = true;
			this.TextBox2.Name = "TextBox2";
			this.TextBox2.Size = new System.Drawing.Size(673, 62);
			this.TextBox2.TabIndex = 5;
			//
			//Form1
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF((float)(6), (float)(12));
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(674, 339);
			this.Controls.Add(this.TextBox2);
			this.Controls.Add(this.But_ShortCut);
			this.Controls.Add(this.But_reg_dll);
			this.Controls.Add(this.But_ListFiles);
			this.Controls.Add(this.But_CopyFiles);
			this.Controls.Add(this.TextBox1);
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.Name = "Form1";
			this.Text = "EndFaceData5 (5.3.1.7R5) Installer";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private TextBox _TextBox1;

		internal virtual TextBox TextBox1
		{
			get { return _TextBox1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TextBox1 = value; }
		}
		private Button _But_CopyFiles;

		internal virtual Button But_CopyFiles
		{
			get { return _But_CopyFiles; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_As_EventHandler = default(EventHandler);
				value_As_EventHandler = new EventHandler(But_CopyFiles_Click);

				if (_But_CopyFiles != null)
				{
					_But_CopyFiles.Click -= value_As_EventHandler;
				}
				_But_CopyFiles = value;
				if (_But_CopyFiles != null)
				{
					_But_CopyFiles.Click += value_As_EventHandler;
				}
			}
		}
		private Button _But_ListFiles;

		internal virtual Button But_ListFiles
		{
			get { return _But_ListFiles; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_As_EventHandler = default(EventHandler);
				value_As_EventHandler = new EventHandler(But_ListFiles_Click);

				if (_But_ListFiles != null)
				{
					_But_ListFiles.Click -= value_As_EventHandler;
				}
				_But_ListFiles = value;
				if (_But_ListFiles != null)
				{
					_But_ListFiles.Click += value_As_EventHandler;
				}
			}
		}
		private FolderBrowserDialog _FolderBrowserDialog1;

		internal virtual FolderBrowserDialog FolderBrowserDialog1
		{
			get { return _FolderBrowserDialog1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_As_EventHandler = default(EventHandler);
				value_As_EventHandler = new EventHandler(FolderBrowserDialog1_HelpRequest);

				if (_FolderBrowserDialog1 != null)
				{
					_FolderBrowserDialog1.HelpRequest -= value_As_EventHandler;
				}
				_FolderBrowserDialog1 = value;
				if (_FolderBrowserDialog1 != null)
				{
					_FolderBrowserDialog1.HelpRequest += value_As_EventHandler;
				}
			}
		}
		private Button _But_reg_dll;

		internal virtual Button But_reg_dll
		{
			get { return _But_reg_dll; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_As_EventHandler = default(EventHandler);
				value_As_EventHandler = new EventHandler(But_reg_dll_Click);

				if (_But_reg_dll != null)
				{
					_But_reg_dll.Click -= value_As_EventHandler;
				}
				_But_reg_dll = value;
				if (_But_reg_dll != null)
				{
					_But_reg_dll.Click += value_As_EventHandler;
				}
			}
		}
		private Button _But_ShortCut;

		internal virtual Button But_ShortCut
		{
			get { return _But_ShortCut; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value_As_EventHandler = default(EventHandler);
				value_As_EventHandler = new EventHandler(But_ShortCut_Click);

				if (_But_ShortCut != null)
				{
					_But_ShortCut.Click -= value_As_EventHandler;
				}
				_But_ShortCut = value;
				if (_But_ShortCut != null)
				{
					_But_ShortCut.Click += value_As_EventHandler;
				}
			}
		}
		private TextBox _TextBox2;

		internal virtual TextBox TextBox2
		{
			get { return _TextBox2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TextBox2 = value; }
		}
	}
}
