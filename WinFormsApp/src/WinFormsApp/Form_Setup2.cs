/*
 * Builds a form with two stacked menu strips that have the same layout: menuStrip1 at the top edge
 * and menuStrip2 37 pixels below it. Each strip has an Options drop-down menu, then Mode, Batch
 * File, Scope and Fiber Profile labels, each followed by a read-only combo box, and a hidden,
 * disabled Window item. The constructor builds every control through InitializeComponent. Dispose
 * releases the components container before the base form.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WinFormsApp
{
    public class Form_Setup2 : Form
    {
        /// <summary>
        /// Fields from here to menuStrip2 belong to the top strip; the fields after it are a second
        /// copy with the same texts and sizes.
        /// </summary>
        private MenuStrip menuStrip1;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem selectScopeProfileToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem selectFiberProfileToolStripMenuItem;
        private ToolStripMenuItem editFiberProfileToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem setCompanyLogoToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem setFileDirectoryDefaultsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem fiberIDBarcodeSetupToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem aboutToolStripMenuItem1;
        private ToolStripMenuItem Mode;
        private ToolStripComboBox toolStripCbx_Mode;
        private ToolStripMenuItem batchFileToolStripMenuItem;
        private ToolStripComboBox toolStripCbx_Batch;
        private ToolStripMenuItem scopeToolStripMenuItem;
        private ToolStripComboBox toolStripCbx_Scope;
        private ToolStripMenuItem fiberProfileToolStripMenuItem;
        private ToolStripComboBox toolStripCbx_FiberProfile;
        private ToolStripMenuItem windowToolStripMenuItem;
        private MenuStrip menuStrip2;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripComboBox toolStripComboBox1;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripComboBox toolStripComboBox2;
        private ToolStripMenuItem toolStripMenuItem11;
        private ToolStripComboBox toolStripComboBox3;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripComboBox toolStripComboBox4;
        private ToolStripMenuItem toolStripMenuItem13;

        /// <summary>
        /// Stays null unless something assigns it, so DisposeComponents checks for null first.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Form_Setup2()
        {
            // If InitializeComponent throws partway, the flag stays false and the partly built
            // form is disposed before the exception propagates.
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
                    base.Dispose(disposing: true);
                }
            }
        }

        /// <summary>
        /// Called only from Dispose(true), on the managed-disposal path.
        /// </summary>
        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Layout is suspended while items are added and resumed at the end, so layout runs once.
        /// menuStrip1 is added to Controls after menuStrip2 so that, with top docking, it sits
        /// above menuStrip2.
        /// </summary>
        private void InitializeComponent()
        {
            ToolStripItem[] optionsMenuItems = null;
            ToolStripItem[] toolStripItems = null;
            ToolStripItem[] menuStrip1Items = null;
            object[] items = null;
            object[] items2 = null;
            menuStrip1 = new MenuStrip();
            optionsToolStripMenuItem = new ToolStripMenuItem();
            selectScopeProfileToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator11 = new ToolStripSeparator();
            selectFiberProfileToolStripMenuItem = new ToolStripMenuItem();
            editFiberProfileToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator10 = new ToolStripSeparator();
            setCompanyLogoToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator9 = new ToolStripSeparator();
            setFileDirectoryDefaultsToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            fiberIDBarcodeSetupToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            aboutToolStripMenuItem1 = new ToolStripMenuItem();
            Mode = new ToolStripMenuItem();
            toolStripCbx_Mode = new ToolStripComboBox();
            batchFileToolStripMenuItem = new ToolStripMenuItem();
            toolStripCbx_Batch = new ToolStripComboBox();
            scopeToolStripMenuItem = new ToolStripMenuItem();
            toolStripCbx_Scope = new ToolStripComboBox();
            fiberProfileToolStripMenuItem = new ToolStripMenuItem();
            toolStripCbx_FiberProfile = new ToolStripComboBox();
            windowToolStripMenuItem = new ToolStripMenuItem();
            menuStrip2 = new MenuStrip();
            toolStripMenuItem1 = new ToolStripMenuItem();
            toolStripMenuItem2 = new ToolStripMenuItem();
            toolStripSeparator3 = new ToolStripSeparator();
            toolStripMenuItem3 = new ToolStripMenuItem();
            toolStripMenuItem4 = new ToolStripMenuItem();
            toolStripSeparator4 = new ToolStripSeparator();
            toolStripMenuItem5 = new ToolStripMenuItem();
            toolStripSeparator5 = new ToolStripSeparator();
            toolStripMenuItem6 = new ToolStripMenuItem();
            toolStripSeparator6 = new ToolStripSeparator();
            toolStripMenuItem7 = new ToolStripMenuItem();
            toolStripSeparator7 = new ToolStripSeparator();
            toolStripMenuItem8 = new ToolStripMenuItem();
            toolStripMenuItem9 = new ToolStripMenuItem();
            toolStripComboBox1 = new ToolStripComboBox();
            toolStripMenuItem10 = new ToolStripMenuItem();
            toolStripComboBox2 = new ToolStripComboBox();
            toolStripMenuItem11 = new ToolStripMenuItem();
            toolStripComboBox3 = new ToolStripComboBox();
            toolStripMenuItem12 = new ToolStripMenuItem();
            toolStripComboBox4 = new ToolStripComboBox();
            toolStripMenuItem13 = new ToolStripMenuItem();
            menuStrip1.SuspendLayout();
            menuStrip2.SuspendLayout();
            SuspendLayout();
            menuStrip1Items = new ToolStripItem[10] { optionsToolStripMenuItem, Mode, toolStripCbx_Mode, batchFileToolStripMenuItem, toolStripCbx_Batch, scopeToolStripMenuItem, toolStripCbx_Scope, fiberProfileToolStripMenuItem, toolStripCbx_FiberProfile, windowToolStripMenuItem };
            menuStrip1.Items.AddRange(menuStrip1Items);
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.MdiWindowListItem = windowToolStripMenuItem;
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(886, 37);
            menuStrip1.TabIndex = 15;
            menuStrip1.Text = "menuStrip1";
            optionsMenuItems = new ToolStripItem[12]
            {
            selectScopeProfileToolStripMenuItem,
            toolStripSeparator11,
            selectFiberProfileToolStripMenuItem,
            editFiberProfileToolStripMenuItem,
            toolStripSeparator10,
            setCompanyLogoToolStripMenuItem,
            toolStripSeparator9,
            setFileDirectoryDefaultsToolStripMenuItem,
            toolStripSeparator1,
            fiberIDBarcodeSetupToolStripMenuItem,
            toolStripSeparator2,
            aboutToolStripMenuItem1
            };
            optionsToolStripMenuItem.DropDownItems.AddRange(optionsMenuItems);
            optionsToolStripMenuItem.Font = new Font("Segoe UI", 14f);
            optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            optionsToolStripMenuItem.Size = new Size(90, 33);
            optionsToolStripMenuItem.Text = "Options";
            selectScopeProfileToolStripMenuItem.Name = "selectScopeProfileToolStripMenuItem";
            selectScopeProfileToolStripMenuItem.Size = new Size(300, 30);
            selectScopeProfileToolStripMenuItem.Text = "Select Scope Profile";
            toolStripSeparator11.Name = "toolStripSeparator11";
            toolStripSeparator11.Size = new Size(297, 6);
            selectFiberProfileToolStripMenuItem.Name = "selectFiberProfileToolStripMenuItem";
            selectFiberProfileToolStripMenuItem.Size = new Size(300, 30);
            selectFiberProfileToolStripMenuItem.Text = "Select Fiber Profile";
            editFiberProfileToolStripMenuItem.Name = "editFiberProfileToolStripMenuItem";
            editFiberProfileToolStripMenuItem.Size = new Size(300, 30);
            editFiberProfileToolStripMenuItem.Text = "Edit Fiber Profile";
            toolStripSeparator10.Name = "toolStripSeparator10";
            toolStripSeparator10.Size = new Size(297, 6);
            setCompanyLogoToolStripMenuItem.Name = "setCompanyLogoToolStripMenuItem";
            setCompanyLogoToolStripMenuItem.Size = new Size(300, 30);
            setCompanyLogoToolStripMenuItem.Text = "Set Company && Logo";
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new Size(297, 6);
            setFileDirectoryDefaultsToolStripMenuItem.Name = "setFileDirectoryDefaultsToolStripMenuItem";
            setFileDirectoryDefaultsToolStripMenuItem.Size = new Size(300, 30);
            setFileDirectoryDefaultsToolStripMenuItem.Text = "Set File Directory Defaults";
            setFileDirectoryDefaultsToolStripMenuItem.Visible = false;
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(297, 6);
            toolStripSeparator1.Visible = false;
            fiberIDBarcodeSetupToolStripMenuItem.Name = "fiberIDBarcodeSetupToolStripMenuItem";
            fiberIDBarcodeSetupToolStripMenuItem.Size = new Size(300, 30);
            fiberIDBarcodeSetupToolStripMenuItem.Text = "FiberID Barcode Setup";
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(297, 6);
            aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            aboutToolStripMenuItem1.Size = new Size(300, 30);
            aboutToolStripMenuItem1.Text = "About";
            Mode.Margin = new Padding(15, 0, 0, 0);
            Mode.Name = "Mode";
            Mode.Size = new Size(53, 33);
            Mode.Text = "Mode:";
            toolStripCbx_Mode.BackColor = Color.LightCyan;
            toolStripCbx_Mode.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripCbx_Mode.Font = new Font("Segoe UI", 14f);
            items = new object[3] { "Basic", "Advanced", "Reader" };
            toolStripCbx_Mode.Items.AddRange(items);
            toolStripCbx_Mode.Margin = new Padding(0, 0, 1, 0);
            toolStripCbx_Mode.Name = "toolStripCbx_Mode";
            toolStripCbx_Mode.Size = new Size(75, 33);
            batchFileToolStripMenuItem.Margin = new Padding(15, 0, 0, 0);
            batchFileToolStripMenuItem.Name = "batchFileToolStripMenuItem";
            batchFileToolStripMenuItem.Size = new Size(73, 33);
            batchFileToolStripMenuItem.Text = "Batch File:";
            toolStripCbx_Batch.BackColor = Color.LightCyan;
            toolStripCbx_Batch.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripCbx_Batch.Font = new Font("Segoe UI", 14f);
            toolStripCbx_Batch.Margin = new Padding(0, 0, 1, 0);
            toolStripCbx_Batch.Name = "toolStripCbx_Batch";
            toolStripCbx_Batch.Size = new Size(280, 33);
            scopeToolStripMenuItem.Margin = new Padding(15, 0, 0, 0);
            scopeToolStripMenuItem.Name = "scopeToolStripMenuItem";
            scopeToolStripMenuItem.Size = new Size(54, 33);
            scopeToolStripMenuItem.Text = "Scope:";
            toolStripCbx_Scope.BackColor = Color.LightCyan;
            toolStripCbx_Scope.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripCbx_Scope.Font = new Font("Segoe UI", 14f);
            toolStripCbx_Scope.Margin = new Padding(0, 0, 1, 0);
            toolStripCbx_Scope.Name = "toolStripCbx_Scope";
            toolStripCbx_Scope.Size = new Size(90, 33);
            fiberProfileToolStripMenuItem.Margin = new Padding(15, 0, 0, 0);
            fiberProfileToolStripMenuItem.Name = "fiberProfileToolStripMenuItem";
            fiberProfileToolStripMenuItem.Size = new Size(85, 33);
            fiberProfileToolStripMenuItem.Text = "Fiber Profile:";
            toolStripCbx_FiberProfile.BackColor = Color.LightCyan;
            toolStripCbx_FiberProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripCbx_FiberProfile.Font = new Font("Segoe UI", 14f);
            toolStripCbx_FiberProfile.Margin = new Padding(0, 0, 1, 0);
            toolStripCbx_FiberProfile.Name = "toolStripCbx_FiberProfile";
            toolStripCbx_FiberProfile.Size = new Size(170, 33);
            windowToolStripMenuItem.Enabled = false;
            windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            windowToolStripMenuItem.Size = new Size(63, 33);
            windowToolStripMenuItem.Text = "Window";
            windowToolStripMenuItem.Visible = false;
            toolStripItems = new ToolStripItem[10] { toolStripMenuItem1, toolStripMenuItem9, toolStripComboBox1, toolStripMenuItem10, toolStripComboBox2, toolStripMenuItem11, toolStripComboBox3, toolStripMenuItem12, toolStripComboBox4, toolStripMenuItem13 };
            menuStrip2.Items.AddRange(toolStripItems);
            menuStrip2.Location = new Point(0, 37);
            menuStrip2.MdiWindowListItem = toolStripMenuItem13;
            menuStrip2.Name = "menuStrip2";
            menuStrip2.Size = new Size(886, 37);
            menuStrip2.TabIndex = 16;
            menuStrip2.Text = "menuStrip2";
            toolStripItems = new ToolStripItem[12]
            {
            toolStripMenuItem2,
            toolStripSeparator3,
            toolStripMenuItem3,
            toolStripMenuItem4,
            toolStripSeparator4,
            toolStripMenuItem5,
            toolStripSeparator5,
            toolStripMenuItem6,
            toolStripSeparator6,
            toolStripMenuItem7,
            toolStripSeparator7,
            toolStripMenuItem8
            };
            toolStripMenuItem1.DropDownItems.AddRange(toolStripItems);
            toolStripMenuItem1.Font = new Font("Segoe UI", 14f);
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(90, 33);
            toolStripMenuItem1.Text = "Options";
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new Size(300, 30);
            toolStripMenuItem2.Text = "Select Scope Profile";
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(297, 6);
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new Size(300, 30);
            toolStripMenuItem3.Text = "Select Fiber Profile";
            toolStripMenuItem4.Name = "toolStripMenuItem4";
            toolStripMenuItem4.Size = new Size(300, 30);
            toolStripMenuItem4.Text = "Edit Fiber Profile";
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(297, 6);
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            toolStripMenuItem5.Size = new Size(300, 30);
            toolStripMenuItem5.Text = "Set Company && Logo";
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(297, 6);
            toolStripMenuItem6.Name = "toolStripMenuItem6";
            toolStripMenuItem6.Size = new Size(300, 30);
            toolStripMenuItem6.Text = "Set File Directory Defaults";
            toolStripMenuItem6.Visible = false;
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(297, 6);
            toolStripSeparator6.Visible = false;
            toolStripMenuItem7.Name = "toolStripMenuItem7";
            toolStripMenuItem7.Size = new Size(300, 30);
            toolStripMenuItem7.Text = "FiberID Barcode Setup";
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new Size(297, 6);
            toolStripMenuItem8.Name = "toolStripMenuItem8";
            toolStripMenuItem8.Size = new Size(300, 30);
            toolStripMenuItem8.Text = "About";
            toolStripMenuItem9.Margin = new Padding(15, 0, 0, 0);
            toolStripMenuItem9.Name = "toolStripMenuItem9";
            toolStripMenuItem9.Size = new Size(53, 33);
            toolStripMenuItem9.Text = "Mode:";
            toolStripComboBox1.BackColor = Color.LightCyan;
            toolStripComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripComboBox1.Font = new Font("Segoe UI", 14f);
            items2 = new object[3] { "Basic", "Advanced", "Reader" };
            toolStripComboBox1.Items.AddRange(items2);
            toolStripComboBox1.Margin = new Padding(0, 0, 1, 0);
            toolStripComboBox1.Name = "toolStripComboBox1";
            toolStripComboBox1.Size = new Size(75, 33);
            toolStripMenuItem10.Margin = new Padding(15, 0, 0, 0);
            toolStripMenuItem10.Name = "toolStripMenuItem10";
            toolStripMenuItem10.Size = new Size(73, 33);
            toolStripMenuItem10.Text = "Batch File:";
            toolStripComboBox2.BackColor = Color.LightCyan;
            toolStripComboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripComboBox2.Font = new Font("Segoe UI", 14f);
            toolStripComboBox2.Margin = new Padding(0, 0, 1, 0);
            toolStripComboBox2.Name = "toolStripComboBox2";
            toolStripComboBox2.Size = new Size(280, 33);
            toolStripMenuItem11.Margin = new Padding(15, 0, 0, 0);
            toolStripMenuItem11.Name = "toolStripMenuItem11";
            toolStripMenuItem11.Size = new Size(54, 33);
            toolStripMenuItem11.Text = "Scope:";
            toolStripComboBox3.BackColor = Color.LightCyan;
            toolStripComboBox3.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripComboBox3.Font = new Font("Segoe UI", 14f);
            toolStripComboBox3.Margin = new Padding(0, 0, 1, 0);
            toolStripComboBox3.Name = "toolStripComboBox3";
            toolStripComboBox3.Size = new Size(90, 33);
            toolStripMenuItem12.Margin = new Padding(15, 0, 0, 0);
            toolStripMenuItem12.Name = "toolStripMenuItem12";
            toolStripMenuItem12.Size = new Size(85, 33);
            toolStripMenuItem12.Text = "Fiber Profile:";
            toolStripComboBox4.BackColor = Color.LightCyan;
            toolStripComboBox4.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripComboBox4.Font = new Font("Segoe UI", 14f);
            toolStripComboBox4.Margin = new Padding(0, 0, 1, 0);
            toolStripComboBox4.Name = "toolStripComboBox4";
            toolStripComboBox4.Size = new Size(170, 33);
            toolStripMenuItem13.Enabled = false;
            toolStripMenuItem13.Name = "toolStripMenuItem13";
            toolStripMenuItem13.Size = new Size(63, 33);
            toolStripMenuItem13.Text = "Window";
            toolStripMenuItem13.Visible = false;
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(886, 477);
            Controls.Add(menuStrip2);
            Controls.Add(menuStrip1);
            Name = "Form_Setup2";
            Text = "Form_Setup2";
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            menuStrip2.ResumeLayout(false);
            menuStrip2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            // With disposing false, only the base form is disposed and the components container is
            // not touched.
            if (disposing)
            {
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    // Runs even if DisposeComponents throws, so the base form is still released.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                base.Dispose(disposing: false);
            }
        }
    }
}
