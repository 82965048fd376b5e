/*
 * Lists the image files of the system image folder as focus samples and runs a focus analysis on
 * all of them or on the selected rows. init builds the shared samples array, one FocusAnalysis
 * struct per file, and refresh rebuilds the list view from it. Row i of the list view is
 * samples[i], so refresh must follow any change to the array before row selections are used as
 * indices.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WinFormsApp
{
    public partial class Focus_Check : Form
    {
        public Focus_Check()
        {
            // If InitializeComponent or init throws, the flag stays false and the half-built form
            // is disposed before the exception leaves the constructor.
            bool initialized = false;
            try
            {
                this.InitializeComponent();
                init();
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
        private void DisposeComponents()
        {
            if (this.components != null)
            {
                IDisposable disposable = this.components;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }
        /// <summary>
        /// The column order set here fixes the sub-item positions that refresh fills.
        /// </summary>
        private void InitializeComponent()
        {
            this.but_ChkSel = new Button();
            this.lv_focus = new ListView();
            this.sample_number = new ColumnHeader();
            this.sample_FileName = new ColumnHeader();
            this.position = new ColumnHeader();
            this.position_fplane = new ColumnHeader();
            this.region = new ColumnHeader();
            this.Bmean = new ColumnHeader();
            this.Bdiff = new ColumnHeader();
            this.inflat = new ColumnHeader();
            this.blurness = new ColumnHeader();
            this.sharp3 = new ColumnHeader();
            this.sharp1 = new ColumnHeader();
            this.Bferrule = new ColumnHeader();
            this.Bfiber = new ColumnHeader();
            this.DiaHigh = new ColumnHeader();
            this.DiaLow = new ColumnHeader();
            this.but_ChkAll = new Button();
            this.but_getList = new Button();
            this.but_save = new Button();
            this.but_load = new Button();
            this.SuspendLayout();
            this.but_ChkSel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.but_ChkSel.Location = new Point(81, 100);
            this.but_ChkSel.Name = "but_ChkSel";
            this.but_ChkSel.Size = new Size(76, 29);
            this.but_ChkSel.TabIndex = 0;
            this.but_ChkSel.Text = "Check Sel.";
            this.but_ChkSel.UseVisualStyleBackColor = true;
            this.but_ChkSel.Click += new EventHandler(this.but_ChkSel_Click);
            this.lv_focus.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.lv_focus.Columns.AddRange(new ColumnHeader[]
            {
                this.sample_number,
                this.sample_FileName,
                this.position,
                this.position_fplane,
                this.region,
                this.Bmean,
                this.Bdiff,
                this.inflat,
                this.blurness,
                this.sharp3,
                this.sharp1,
                this.Bferrule,
                this.Bfiber,
                this.DiaHigh,
                this.DiaLow
            });
            this.lv_focus.FullRowSelect = true;
            this.lv_focus.Location = new Point(2, 3);
            this.lv_focus.Name = "lv_focus";
            this.lv_focus.Size = new Size(610, 92);
            this.lv_focus.TabIndex = 1;
            this.lv_focus.UseCompatibleStateImageBehavior = false;
            this.lv_focus.View = View.Details;
            this.lv_focus.SelectedIndexChanged += new EventHandler(this.lv_focus_SelectedIndexChanged);
            this.sample_number.Text = "#";
            this.sample_number.Width = 30;
            this.sample_FileName.Text = "File";
            this.sample_FileName.Width = 40;
            this.position.Text = "Position";
            this.position.Width = 40;
            this.position_fplane.Text = "position fplane";
            this.position_fplane.Width = 40;
            this.region.Text = "region";
            this.region.Width = 40;
            this.Bmean.Text = "Bmean";
            this.Bmean.Width = 40;
            this.Bdiff.Text = "Bdiff";
            this.Bdiff.Width = 40;
            this.inflat.Text = "inflat";
            this.inflat.Width = 40;
            this.blurness.Text = "blur";
            this.blurness.Width = 40;
            this.sharp3.Text = "sharp3";
            this.sharp3.Width = 40;
            this.sharp1.Text = "sharp1";
            this.sharp1.Width = 40;
            this.Bferrule.Text = "Bferrule";
            this.Bferrule.Width = 40;
            this.Bfiber.Text = "Bfiber";
            this.Bfiber.Width = 40;
            this.DiaHigh.Text = "DiaHigh";
            this.DiaHigh.Width = 40;
            this.DiaLow.Text = "DiaLow";
            this.DiaLow.Width = 40;
            this.but_ChkAll.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.but_ChkAll.Location = new Point(163, 100);
            this.but_ChkAll.Name = "but_ChkAll";
            this.but_ChkAll.Size = new Size(76, 29);
            this.but_ChkAll.TabIndex = 0;
            this.but_ChkAll.Text = "Check All";
            this.but_ChkAll.UseVisualStyleBackColor = true;
            this.but_ChkAll.Click += new EventHandler(this.but_ChkAll_Click);
            this.but_getList.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.but_getList.Location = new Point(2, 100);
            this.but_getList.Name = "but_getList";
            this.but_getList.Size = new Size(76, 29);
            this.but_getList.TabIndex = 0;
            this.but_getList.Text = "Get List";
            this.but_getList.UseVisualStyleBackColor = true;
            this.but_getList.Click += new EventHandler(this.but_getList_Click);
            this.but_save.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.but_save.Location = new Point(245, 100);
            this.but_save.Name = "but_save";
            this.but_save.Size = new Size(76, 29);
            this.but_save.TabIndex = 0;
            this.but_save.Text = "Save";
            this.but_save.UseVisualStyleBackColor = true;
            this.but_save.Click += new EventHandler(this.but_save_Click);
            this.but_load.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.but_load.Location = new Point(327, 100);
            this.but_load.Name = "but_load";
            this.but_load.Size = new Size(76, 29);
            this.but_load.TabIndex = 0;
            this.but_load.Text = "Load";
            this.but_load.UseVisualStyleBackColor = true;
            this.but_load.Click += new EventHandler(this.but_load_Click);
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(614, 129);
            this.Controls.Add(this.lv_focus);
            this.Controls.Add(this.but_getList);
            this.Controls.Add(this.but_load);
            this.Controls.Add(this.but_save);
            this.Controls.Add(this.but_ChkAll);
            this.Controls.Add(this.but_ChkSel);
            this.Name = "Focus_Check";
            this.Text = "Focus_Check";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        private void but_getList_Click(object sender, EventArgs e)
        {
            // Rebuilding the samples discards any earlier analysis results.
            init();
            refresh();
        }
        private void but_ChkAll_Click(object sender, EventArgs e)
        {
            analyse_all();
            refresh();
        }
        private void but_save_Click(object sender, EventArgs e)
        {
            refresh();
        }
        private void but_load_Click(object sender, EventArgs e)
        {
        }
        private void lv_focus_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Owned components are disposed first; the finally block still disposes the base form if
        /// that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        private Button but_ChkSel;
        private ListView lv_focus;
        private Button but_ChkAll;
        private Button but_getList;
        private Button but_save;
        private Button but_load;
        private ColumnHeader sample_number;
        private ColumnHeader sample_FileName;
        private ColumnHeader position;
        private ColumnHeader sharp3;
        private ColumnHeader blurness;
        private ColumnHeader position_fplane;
        private ColumnHeader region;
        private ColumnHeader Bmean;
        private ColumnHeader Bdiff;
        private ColumnHeader inflat;
        private ColumnHeader sharp1;
        private ColumnHeader Bferrule;
        private ColumnHeader Bfiber;
        private ColumnHeader DiaHigh;
        private ColumnHeader DiaLow;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The focus samples, one for each image in the image import folder.
        /// </summary>
        private FocusAnalysis[] samples = new FocusAnalysis[0];

        private unsafe void init()
        {
            // The string is read from the buffer up to its first null character.
            string folder = new string(Module1.Sys->ImageDir);
            string[] images = { ".bmp", ".png", ".jpg", ".jpeg", ".tif", ".tiff" };
            // A missing folder gives no samples instead of an exception. Extensions match in any
            // case, and the ordinal sort keeps a fixed order, e.g. "B.png" before "a.png".
            string[] files = Directory.Exists(folder)
                ? Directory.GetFiles(folder).Where(f => images.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal).ToArray()
                : new string[0];
            samples = new FocusAnalysis[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                // Pinning the array element lets the native calls write into the struct in place.
                fixed (FocusAnalysis* a = &samples[i])
                {
                    Module1.InitFocusAnalysis(a);
                    // The full path is copied into the struct's file name buffer, bounded to 260
                    // characters.
                    Module1.str2buf(a->strFileName, 260, files[i]);
                }
            }
        }

        /// <summary>
        /// One row a sample: number, file name and the measures of an analysis; position,
        /// position fplane and region need the focus motor and stay empty.
        /// </summary>
        private unsafe void refresh()
        {
            lv_focus.BeginUpdate();
            lv_focus.Items.Clear();
            for (int i = 0; i < samples.Length; i++)
            {
                fixed (FocusAnalysis* a = &samples[i])
                {
                    var item = new ListViewItem((i + 1).ToString());
                    item.SubItems.Add(Path.GetFileName(new string(a->strFileName)));
                    // The order of this array sets which cell index each measure gets below.
                    double[] measures = { a->Bmean, a->Bdiff, a->sharp3, a->sharp1, a->Bferrule, a->Bfiber, a->DiaHigh, a->DiaLow };
                    bool analysed = a->analysed != 0;
                    // Samples not yet analysed show blank cells. "0.#" keeps one decimal, e.g.
                    // 12.345 shows as "12.3" and 5.0 as "5".
                    string[] cells = measures.Select(m => analysed ? m.ToString("0.#") : "").ToArray();
                    // After "#" and "File", three blank cells fill Position, fplane and region.
                    // Bmean and Bdiff follow, then blanks for inflat and blur, then sharp3 through
                    // DiaLow.
                    item.SubItems.AddRange(new[] { "", "", "", cells[0], cells[1], "", "", cells[2], cells[3], cells[4], cells[5], cells[6], cells[7] });
                    lv_focus.Items.Add(item);
                }
            }
            lv_focus.EndUpdate();
        }

        private unsafe void analyse(int i)
        {
            // The analysis results are written straight into samples[i].
            fixed (FocusAnalysis* a = &samples[i])
                Module1.AnalyzeFocusFile(a);
        }

        private void analyse_all()
        {
            for (int i = 0; i < samples.Length; i++)
                analyse(i);
        }

        private void but_ChkSel_Click(object sender, EventArgs e)
        {
            // Row indices equal sample indices because refresh adds one row per sample in array
            // order.
            foreach (int i in lv_focus.SelectedIndices)
                analyse(i);
            refresh();
        }
    }
}
