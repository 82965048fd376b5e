/*
 * Plays a video file in a dialog through OpenCV capture calls held in Module1, shows each frame
 * with the brightness and contrast sliders applied, and on snapshot hands a grey copy of the frame
 * on screen to Module1.src. load_video opens the capture and seeks with gotoFrame, timer1 ticks
 * drive playVideoFrame, and the step buttons seek relative to the current position through
 * advanceFrameFast. Both gotoFrame and advanceFrame display through show_frame, which copies the
 * frame into frame_raw so the snapshot still has it after the capture is released. State is shared
 * through Module1 (capture, fast_ok, slider values, src), and the static last_video and last_frame
 * let Resume reopen a video where it was left, even from a new dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WinFormsApp
{
    public partial class Load_Video : Form
    {
        private int multi_shot_cnt;
        private TextBox txt_Video_Name;
        private Button but_load;
        private Button but_stop;
        private Button but_play_pause;
        private Button but_back;
        private Button but_foreward;
        private Button but_snap_shot;
        private Label label1;
        private OpenFileDialog openFileDialog1;
        private Timer timer1;
        private SaveFileDialog saveFileDialog1;
        private TextBox textBox1;
        private Label label2;
        private TextBox txt_fiberId_prefix;
        private TextBox txt_fiberId;
        private Button but_Auto;
        private Timer timer2;
        private Button but_resume;
        private Button but_FF3;
        private Button but_FF2;
        private Button but_FB2;
        private Button but_FB3;
        private Button but_B2;
        private Button but_B1;
        private Button but_F2;
        private Button but_play_x3;
        private Button but_Play_FBx3;
        private Label lb_video_time;
        private Button but_Cancel;
        private TextBox contrast_tbx;
        private TextBox brightness_tbx;
        private TrackBar contrast_tBar;
        private TrackBar brightness_tBar;
        private Button but_F1;
        private CheckBox chk_snapshot_brightness;
        private PictureBox picBoxM;
        private Panel panel1;
        private GroupBox groupBox1;
        private Button button2;
        private Button button1;
        private ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private bool video_loaded = false;
        /// <summary>
        /// timer1_Tick reads frames only while this is true; stop, cancel and closing clear it
        /// before touching the capture.
        /// </summary>
        private bool playing = false;
        /// <summary>
        /// true if in camera mode; false if in video load mode
        /// </summary>
        private bool camera_mode = false;

        /// <summary>
        /// Static, so the rate carries into the next dialog; playVideoFrame treats exactly 1 as a
        /// sequential read and any other value as that many frames sought per tick.
        /// </summary>
        private static double video_rate = 1.0;  /* play rate if/when playing a video, 0.125 = play speed .125 */
                                              /* negative number = play backwards */
        bool TO_ELONGATE = false;

        void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// The components container owns timer1, timer2 and imageList1 for disposal; AcceptButton
        /// makes Enter take the snapshot, CancelButton makes Esc cancel, and KeyPreview lets
        /// Load_Video_KeyDown see F7 and F8 before the focused control.
        /// </summary>
        private void InitializeComponent()
        {

            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Load_Video));
            txt_Video_Name = new TextBox();
            but_load = new Button();
            but_stop = new Button();
            but_play_pause = new Button();
            but_back = new Button();
            but_foreward = new Button();
            but_snap_shot = new Button();
            label1 = new Label();
            openFileDialog1 = new OpenFileDialog();
            timer1 = new Timer(components);
            saveFileDialog1 = new SaveFileDialog();
            textBox1 = new TextBox();
            label2 = new Label();
            txt_fiberId_prefix = new TextBox();
            txt_fiberId = new TextBox();
            but_Auto = new Button();
            timer2 = new Timer(components);
            but_resume = new Button();
            but_FF3 = new Button();
            but_FF2 = new Button();
            but_FB2 = new Button();
            but_FB3 = new Button();
            but_B2 = new Button();
            but_B1 = new Button();
            but_F2 = new Button();
            but_play_x3 = new Button();
            but_Play_FBx3 = new Button();
            lb_video_time = new Label();
            but_Cancel = new Button();
            contrast_tbx = new TextBox();
            brightness_tbx = new TextBox();
            contrast_tBar = new TrackBar();
            brightness_tBar = new TrackBar();
            but_F1 = new Button();
            chk_snapshot_brightness = new CheckBox();
            picBoxM = new PictureBox();
            panel1 = new Panel();
            groupBox1 = new GroupBox();
            button2 = new Button();
            button1 = new Button();
            imageList1 = new ImageList(components);
            ((System.ComponentModel.ISupportInitialize)contrast_tBar).BeginInit();
            ((System.ComponentModel.ISupportInitialize)brightness_tBar).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picBoxM).BeginInit();
            panel1.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // txt_Video_Name
            // 
            txt_Video_Name.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            txt_Video_Name.Location = new System.Drawing.Point(4, 22);
            txt_Video_Name.Name = "txt_Video_Name";
            txt_Video_Name.ReadOnly = true;
            txt_Video_Name.Size = new System.Drawing.Size(265, 25);
            txt_Video_Name.TabIndex = 1;
            txt_Video_Name.TabStop = false;
            // 
            // but_load
            // 
            but_load.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            but_load.Location = new System.Drawing.Point(23, 51);
            but_load.Name = "but_load";
            but_load.Size = new System.Drawing.Size(102, 30);
            but_load.TabIndex = 1;
            but_load.Text = "&Load";
            but_load.UseVisualStyleBackColor = true;
            but_load.Click += new System.EventHandler(but_load_Click);
            // 
            // but_stop
            // 
            but_stop.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            but_stop.Location = new System.Drawing.Point(17, 393);
            but_stop.Name = "but_stop";
            but_stop.Size = new System.Drawing.Size(102, 30);
            but_stop.TabIndex = 18;
            but_stop.Text = "S&top";
            but_stop.UseVisualStyleBackColor = true;
            but_stop.Click += new System.EventHandler(but_stop_Click);
            // 
            // but_play_pause
            // 
            but_play_pause.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            but_play_pause.Location = new System.Drawing.Point(139, 393);
            but_play_pause.Name = "but_play_pause";
            but_play_pause.Size = new System.Drawing.Size(102, 30);
            but_play_pause.TabIndex = 19;
            but_play_pause.Text = "&Play";
            but_play_pause.UseVisualStyleBackColor = true;
            but_play_pause.Click += new System.EventHandler(but_play_pause_Click);
            // 
            // but_back
            // 
            but_back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            but_back.Location = new System.Drawing.Point(110, 242);
            but_back.Name = "but_back";
            but_back.Size = new System.Drawing.Size(40, 30);
            but_back.TabIndex = 8;
            but_back.Text = "&<";
            but_back.UseVisualStyleBackColor = true;
            but_back.Click += new System.EventHandler(but_back_Click);
            // 
            // but_foreward
            // 
            but_foreward.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            but_foreward.Location = new System.Drawing.Point(109, 279);
            but_foreward.Name = "but_foreward";
            but_foreward.Size = new System.Drawing.Size(40, 30);
            but_foreward.TabIndex = 13;
            but_foreward.Text = "&>";
            but_foreward.UseVisualStyleBackColor = true;
            but_foreward.Click += new System.EventHandler(but_foreward_Click);
            // 
            // but_snap_shot
            // 
            but_snap_shot.DialogResult = DialogResult.OK;
            but_snap_shot.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            but_snap_shot.ImageIndex = 0;
            but_snap_shot.ImageList = imageList1;
            but_snap_shot.Location = new System.Drawing.Point(17, 433);
            but_snap_shot.Name = "but_snap_shot";
            but_snap_shot.Size = new System.Drawing.Size(102, 56);
            but_snap_shot.TabIndex = 20;
            but_snap_shot.Text = "                                       &S";
            but_snap_shot.UseVisualStyleBackColor = true;
            but_snap_shot.Click += new System.EventHandler(but_snap_shot_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            label1.Location = new System.Drawing.Point(3, 7);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(77, 16);
            label1.TabIndex = 2;
            label1.Text = "Video File:";
            // 
            // openFileDialog1
            // 
            openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(openFileDialog1_FileOk);
            // 
            // timer1
            // 
            timer1.Tick += new System.EventHandler(timer1_Tick);
            // 
            // textBox1
            // 
            textBox1.Location = new System.Drawing.Point(137, 61);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(263, 22);
            textBox1.TabIndex = 3;
            textBox1.TabStop = false;
            textBox1.Visible = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(31, 40);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(47, 12);
            label2.TabIndex = 4;
            label2.Text = "Fiber ID:";
            label2.Visible = false;
            // 
            // txt_fiberId_prefix
            // 
            txt_fiberId_prefix.Location = new System.Drawing.Point(91, 62);
            txt_fiberId_prefix.Name = "txt_fiberId_prefix";
            txt_fiberId_prefix.ReadOnly = true;
            txt_fiberId_prefix.Size = new System.Drawing.Size(37, 22);
            txt_fiberId_prefix.TabIndex = 5;
            txt_fiberId_prefix.TabStop = false;
            txt_fiberId_prefix.Text = "C01-";
            txt_fiberId_prefix.Visible = false;
            // 
            // txt_fiberId
            // 
            txt_fiberId.Location = new System.Drawing.Point(91, 38);
            txt_fiberId.Multiline = true;
            txt_fiberId.Name = "txt_fiberId";
            txt_fiberId.Size = new System.Drawing.Size(191, 19);
            txt_fiberId.TabIndex = 0;
            txt_fiberId.Visible = false;
            // 
            // but_Auto
            // 
            but_Auto.Location = new System.Drawing.Point(32, 62);
            but_Auto.Name = "but_Auto";
            but_Auto.Size = new System.Drawing.Size(45, 18);
            but_Auto.TabIndex = 2;
            but_Auto.TabStop = false;
            but_Auto.Text = "Auto";
            but_Auto.UseVisualStyleBackColor = true;
            but_Auto.Visible = false;
            // 
            // timer2
            // 
            timer2.Interval = 500;
            // 
            // but_resume
            // 
            but_resume.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            but_resume.Location = new System.Drawing.Point(145, 51);
            but_resume.Name = "but_resume";
            but_resume.Size = new System.Drawing.Size(102, 30);
            but_resume.TabIndex = 2;
            but_resume.Text = "&Resume";
            but_resume.UseVisualStyleBackColor = true;
            but_resume.Click += new System.EventHandler(but_resume_Click);
            // 
            // but_FF3
            // 
            but_FF3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            but_FF3.Location = new System.Drawing.Point(214, 279);
            but_FF3.Name = "but_FF3";
            but_FF3.Size = new System.Drawing.Size(40, 30);
            but_FF3.TabIndex = 15;
            but_FF3.Text = ">>>";
            but_FF3.UseVisualStyleBackColor = true;
            but_FF3.Click += new System.EventHandler(but_FF3_Click);
            // 
            // but_FF2
            // 
            but_FF2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            but_FF2.Location = new System.Drawing.Point(168, 279);
            but_FF2.Name = "but_FF2";
            but_FF2.Size = new System.Drawing.Size(40, 30);
            but_FF2.TabIndex = 14;
            but_FF2.Text = ">>";
            but_FF2.UseVisualStyleBackColor = true;
            but_FF2.Click += new System.EventHandler(but_FF2_Click);
            // 
            // but_FB2
            // 
            but_FB2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            but_FB2.Location = new System.Drawing.Point(56, 242);
            but_FB2.Name = "but_FB2";
            but_FB2.Size = new System.Drawing.Size(40, 30);
            but_FB2.TabIndex = 7;
            but_FB2.Text = "<<";
            but_FB2.UseVisualStyleBackColor = true;
            but_FB2.Click += new System.EventHandler(but_FB2_Click);
            // 
            // but_FB3
            // 
            but_FB3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            but_FB3.Location = new System.Drawing.Point(5, 242);
            but_FB3.Name = "but_FB3";
            but_FB3.Size = new System.Drawing.Size(40, 30);
            but_FB3.TabIndex = 6;
            but_FB3.Text = "<<<";
            but_FB3.UseVisualStyleBackColor = true;
            but_FB3.Click += new System.EventHandler(but_FB3_Click);
            // 
            // but_B2
            // 
            but_B2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            but_B2.Location = new System.Drawing.Point(168, 242);
            but_B2.Name = "but_B2";
            but_B2.Size = new System.Drawing.Size(40, 30);
            but_B2.TabIndex = 9;
            but_B2.Text = "<--";
            but_B2.UseVisualStyleBackColor = true;
            but_B2.Click += new System.EventHandler(but_B2_Click);
            // 
            // but_B1
            // 
            but_B1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            but_B1.Location = new System.Drawing.Point(214, 242);
            but_B1.Name = "but_B1";
            but_B1.Size = new System.Drawing.Size(40, 30);
            but_B1.TabIndex = 10;
            but_B1.Text = "<-";
            but_B1.UseVisualStyleBackColor = true;
            but_B1.Visible = false;
            but_B1.Click += new System.EventHandler(but_B1_Click);
            // 
            // but_F2
            // 
            but_F2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            but_F2.Location = new System.Drawing.Point(55, 278);
            but_F2.Name = "but_F2";
            but_F2.Size = new System.Drawing.Size(40, 30);
            but_F2.TabIndex = 12;
            but_F2.Text = "-->";
            but_F2.UseVisualStyleBackColor = true;
            but_F2.Click += new System.EventHandler(but_F2_Click);
            // 
            // but_play_x3
            // 
            but_play_x3.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            but_play_x3.Location = new System.Drawing.Point(139, 349);
            but_play_x3.Name = "but_play_x3";
            but_play_x3.Size = new System.Drawing.Size(102, 30);
            but_play_x3.TabIndex = 17;
            but_play_x3.Text = "F.&Forward";
            but_play_x3.UseVisualStyleBackColor = true;
            but_play_x3.Click += new System.EventHandler(but_play_x3_Click);
            // 
            // but_Play_FBx3
            // 
            but_Play_FBx3.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            but_Play_FBx3.Location = new System.Drawing.Point(17, 349);
            but_Play_FBx3.Name = "but_Play_FBx3";
            but_Play_FBx3.Size = new System.Drawing.Size(102, 30);
            but_Play_FBx3.TabIndex = 16;
            but_Play_FBx3.Text = "F.&Backward";
            but_Play_FBx3.UseVisualStyleBackColor = true;
            but_Play_FBx3.Click += new System.EventHandler(but_play_FB_x3_Click);
            // 
            // lb_video_time
            // 
            lb_video_time.AutoSize = true;
            lb_video_time.Font = new System.Drawing.Font("Lucida Console", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lb_video_time.Location = new System.Drawing.Point(19, 322);
            lb_video_time.Name = "lb_video_time";
            lb_video_time.Size = new System.Drawing.Size(223, 14);
            lb_video_time.TabIndex = 8;
            lb_video_time.Text = "00:00:00[00] / 00:00:00[00]";
            // 
            // but_Cancel
            // 
            but_Cancel.DialogResult = DialogResult.Cancel;
            but_Cancel.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            but_Cancel.Location = new System.Drawing.Point(139, 447);
            but_Cancel.Name = "but_Cancel";
            but_Cancel.Size = new System.Drawing.Size(100, 29);
            but_Cancel.TabIndex = 21;
            but_Cancel.Text = "&Cancel";
            but_Cancel.UseVisualStyleBackColor = true;
            but_Cancel.Click += new System.EventHandler(but_Cancel_Click);
            // 
            // contrast_tbx
            // 
            contrast_tbx.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            contrast_tbx.Location = new System.Drawing.Point(237, 62);
            contrast_tbx.Name = "contrast_tbx";
            contrast_tbx.ReadOnly = true;
            contrast_tbx.Size = new System.Drawing.Size(25, 30);
            contrast_tbx.TabIndex = 45;
            contrast_tbx.TabStop = false;
            contrast_tbx.Text = "5";
            // 
            // brightness_tbx
            // 
            brightness_tbx.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            brightness_tbx.Location = new System.Drawing.Point(237, 23);
            brightness_tbx.Name = "brightness_tbx";
            brightness_tbx.ReadOnly = true;
            brightness_tbx.Size = new System.Drawing.Size(25, 30);
            brightness_tbx.TabIndex = 44;
            brightness_tbx.TabStop = false;
            brightness_tbx.Text = "5";
            // 
            // contrast_tBar
            // 
            contrast_tBar.AutoSize = false;
            contrast_tBar.LargeChange = 1;
            contrast_tBar.Location = new System.Drawing.Point(46, 62);
            contrast_tBar.Name = "contrast_tBar";
            contrast_tBar.Size = new System.Drawing.Size(188, 30);
            contrast_tBar.TabIndex = 4;
            contrast_tBar.Value = 5;
            contrast_tBar.Scroll += new System.EventHandler(contrast_tBar_Scroll);
            // 
            // brightness_tBar
            // 
            brightness_tBar.AutoSize = false;
            brightness_tBar.LargeChange = 1;
            brightness_tBar.Location = new System.Drawing.Point(46, 24);
            brightness_tBar.Name = "brightness_tBar";
            brightness_tBar.Size = new System.Drawing.Size(188, 30);
            brightness_tBar.TabIndex = 3;
            brightness_tBar.Value = 5;
            brightness_tBar.Scroll += new System.EventHandler(brightness_tBar_Scroll);
            // 
            // but_F1
            // 
            but_F1.Font = new System.Drawing.Font("PMingLiU", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            but_F1.Location = new System.Drawing.Point(4, 278);
            but_F1.Name = "but_F1";
            but_F1.Size = new System.Drawing.Size(40, 30);
            but_F1.TabIndex = 11;
            but_F1.Text = "->";
            but_F1.UseVisualStyleBackColor = true;
            but_F1.Click += new System.EventHandler(but_F1_Click);
            // 
            // chk_snapshot_brightness
            // 
            chk_snapshot_brightness.AutoSize = true;
            chk_snapshot_brightness.Checked = true;
            chk_snapshot_brightness.CheckState = CheckState.Checked;
            chk_snapshot_brightness.Font = new System.Drawing.Font("PMingLiU", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            chk_snapshot_brightness.Location = new System.Drawing.Point(13, 98);
            chk_snapshot_brightness.Name = "chk_snapshot_brightness";
            chk_snapshot_brightness.Size = new System.Drawing.Size(249, 23);
            chk_snapshot_brightness.TabIndex = 5;
            chk_snapshot_brightness.Text = "Snap Shot &Original Brightness";
            chk_snapshot_brightness.UseVisualStyleBackColor = true;
            chk_snapshot_brightness.Visible = false;
            // 
            // picBoxM
            // 
            picBoxM.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            picBoxM.BorderStyle = BorderStyle.FixedSingle;
            picBoxM.Location = new System.Drawing.Point(12, 2);
            picBoxM.Name = "picBoxM";
            picBoxM.Size = new System.Drawing.Size(641, 492);
            picBoxM.SizeMode = PictureBoxSizeMode.Zoom;
            picBoxM.TabIndex = 50;
            picBoxM.TabStop = false;
            // 
            // panel1
            // 
            panel1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            panel1.Controls.Add(groupBox1);
            panel1.Controls.Add(but_F1);
            panel1.Controls.Add(but_stop);
            panel1.Controls.Add(txt_Video_Name);
            panel1.Controls.Add(but_play_pause);
            panel1.Controls.Add(but_play_x3);
            panel1.Controls.Add(but_load);
            panel1.Controls.Add(but_Play_FBx3);
            panel1.Controls.Add(but_snap_shot);
            panel1.Controls.Add(but_back);
            panel1.Controls.Add(but_B2);
            panel1.Controls.Add(but_Cancel);
            panel1.Controls.Add(but_B1);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(but_resume);
            panel1.Controls.Add(lb_video_time);
            panel1.Controls.Add(but_F2);
            panel1.Controls.Add(but_FB3);
            panel1.Controls.Add(but_foreward);
            panel1.Controls.Add(but_FB2);
            panel1.Controls.Add(but_FF2);
            panel1.Controls.Add(but_FF3);
            panel1.Location = new System.Drawing.Point(659, 2);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(273, 492);
            panel1.TabIndex = 51;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(button2);
            groupBox1.Controls.Add(button1);
            groupBox1.Controls.Add(brightness_tBar);
            groupBox1.Controls.Add(brightness_tbx);
            groupBox1.Controls.Add(chk_snapshot_brightness);
            groupBox1.Controls.Add(contrast_tBar);
            groupBox1.Controls.Add(contrast_tbx);
            groupBox1.Font = new System.Drawing.Font("PMingLiU", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            groupBox1.Location = new System.Drawing.Point(5, 98);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(265, 129);
            groupBox1.TabIndex = 22;
            groupBox1.TabStop = false;
            groupBox1.Text = "Brightness / Contrast";
            // 
            // button2
            // 
            button2.Image = (Image)resources.GetObject("button2.Image");
            button2.Location = new System.Drawing.Point(8, 59);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(32, 32);
            button2.TabIndex = 47;
            button2.Text = " ";
            button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            button1.Image = (Image)resources.GetObject("button1.Image");
            button1.Location = new System.Drawing.Point(8, 22);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(32, 32);
            button1.TabIndex = 47;
            button1.Text = " ";
            button1.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Fuchsia;
            imageList1.Images.SetKeyName(0, "Camera.bmp");
            // 
            // Load_Video
            // 
            AcceptButton = but_snap_shot;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = but_Cancel;
            ClientSize = new System.Drawing.Size(944, 506);
            Controls.Add(panel1);
            Controls.Add(picBoxM);
            Controls.Add(but_Auto);
            Controls.Add(txt_fiberId);
            Controls.Add(txt_fiberId_prefix);
            Controls.Add(label2);
            Controls.Add(textBox1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            Name = "Load_Video";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Open Video File";
            WindowState = FormWindowState.Maximized;
            Load += new System.EventHandler(Load_Video_Load);
            FormClosing += new FormClosingEventHandler(Load_Video_FormClosing);
            KeyDown += new KeyEventHandler(Load_Video_KeyDown);
            ((System.ComponentModel.ISupportInitialize)contrast_tBar).EndInit();
            ((System.ComponentModel.ISupportInitialize)brightness_tBar).EndInit();
            ((System.ComponentModel.ISupportInitialize)picBoxM).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        /// <summary>
        /// sets video mode title and labels
        /// </summary>
        /// <param name="VideoFileName">video file name</param>
        public void SetVideoFile(string VideoFileName)
        {
            // Returns the dialog to video-file mode, so the Load button opens a file dialog
            // instead of only setting TO_ELONGATE.
            camera_mode = false;
            this.Text = "Open Video File";
            label1.Text = "Video File:";
            txt_Video_Name.Text = "";
            but_load.Text = "Open";
            label2.Visible = false;
            txt_fiberId.Visible = false;
        }

        private void but_load_Click(object sender, EventArgs e)
        {

            // In camera mode the click only sets TO_ELONGATE; no file is opened.
            if (camera_mode)
            {
                TO_ELONGATE = true;
            }
            else
            {
                TO_ELONGATE = false;

                open_video();
            }
        }
        private void but_snap_shot_Click(object sender, EventArgs e)
        {
            but_snap_shot_clicked();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // timer1 keeps the default 100 ms interval, so at rate 1 playback shows about ten
            // frames a second whatever the video's own frame rate; at rate 3 it seeks 30 frames a
            // second.
            if (playing)
            {
                playVideoFrame();
            }
        }

        private void but_stop_Click(object sender, EventArgs e)
        {
            // playVideoFrame also calls this when a frame cannot be shown, so reaching either end
            // resets the rate to 1 and highlights Stop.
            playing = false;
            timer1.Enabled = false;
            timer1.Stop();
            video_rate = 1;
            Stop_Play_Highlight(0);
        }

        private void but_play_pause_Click(object sender, EventArgs e)
        {
            playing = true;
            timer1.Enabled = true;
            timer1.Start();
            video_rate = 1;
            Stop_Play_Highlight(1);
        }

        private void but_play_x3_Click(object sender, EventArgs e)
        {
            playing = true;
            timer1.Enabled = true;
            timer1.Start();
            video_rate = 3;
            Stop_Play_Highlight(2);
        }

        private void but_play_FB_x3_Click(object sender, EventArgs e)
        {
            playing = true;
            timer1.Enabled = true;
            timer1.Start();
            // Seeks 16 frames back per tick; once the target falls below frame 1, gotoFrame
            // returns false and play stops on the first frame.
            video_rate = -16;
            Stop_Play_Highlight(3);
        }

        private void openFileDialog1_FileOk(object sender, CancelEventArgs e)
        {

        }

        private void Load_Video_Load(object sender, EventArgs e)
        {
            // Setting Value in code raises no Scroll event, so the text boxes are filled here too;
            // the trackbars keep the default 0 to 10 range, and a Module1 value outside it makes
            // the Value setter throw.
            brightness_tBar.Value = Module1.vid_brightness;
            brightness_tbx.Text = Module1.vid_brightness.ToString();
            contrast_tBar.Value = Module1.vid_contrast;
            contrast_tbx.Text = Module1.vid_contrast.ToString();
        }

        private void but_resume_Click(object sender, EventArgs e)
        {
            resume_video();
        }
        private void but_foreward_Click(object sender, EventArgs e)
        {
            // Steps are in frames from the current position: 75, 750 and 4500 each way, clamped by
            // gotoFrame to the ends of the video.
            advanceFrameFast(75);
        }
        private void but_FF2_Click(object sender, EventArgs e)
        {
            advanceFrameFast(750);
        }
        private void but_FF3_Click(object sender, EventArgs e)
        {
            advanceFrameFast(450 * 10);
        }

        private void but_back_Click(object sender, EventArgs e)
        {
            advanceFrameFast(-75);
        }
        private void but_FB2_Click(object sender, EventArgs e)
        {
            advanceFrameFast(-750);
        }
        private void but_FB3_Click(object sender, EventArgs e)
        {
            advanceFrameFast(-450 * 10);
        }

        private void but_F2_Click(object sender, EventArgs e)
        {
            advanceFrameFast(10);
        }
        private void but_B1_Click(object sender, EventArgs e)
        {
            advanceFrameFast(-9);
        }
        private void but_B2_Click(object sender, EventArgs e)
        {
            advanceFrameFast(-16);
        }

        private void Stop_Play_Highlight(int act_but)
        {
            but_stop.BackColor = Color.White;
            but_play_pause.BackColor = Color.White;
            but_play_x3.BackColor = Color.White;
            but_Play_FBx3.BackColor = Color.White;

            // 0 to 3 select Stop, Play, fast forward and fast backward; any other value leaves all
            // four white.
            switch (act_but)
            {
                case 0:
                    but_stop.BackColor = Color.Cyan;
                    break;
                case 1:
                    but_play_pause.BackColor = Color.Cyan;
                    break;
                case 2:
                    but_play_x3.BackColor = Color.Cyan;
                    break;
                case 3:
                    but_Play_FBx3.BackColor = Color.Cyan;
                    break;
            }
        }
        private void Enable_play_buttons(bool enable)
        {
            but_stop.Enabled = enable;
            but_play_pause.Enabled = enable;
            but_play_x3.Enabled = enable;
            but_Play_FBx3.Enabled = enable;
            but_snap_shot.Enabled = enable;
            but_B1.Enabled = enable;
            but_B2.Enabled = enable;
            but_F1.Enabled = enable;
            but_F2.Enabled = enable;
            but_back.Enabled = enable;
            but_foreward.Enabled = enable;
            but_FB2.Enabled = enable;
            but_FB3.Enabled = enable;
            but_FF2.Enabled = enable;
            but_FF3.Enabled = enable;
            // When fast_ok is false, enabling leaves only Stop, Play and Snapshot usable; every
            // step and fast-play button stays disabled, including F1, which reads sequentially.
            if (Module1.fast_ok == false)
            {
                enable = false;
                but_play_x3.Enabled = enable;
                but_Play_FBx3.Enabled = enable;
                but_B1.Enabled = enable;
                but_B2.Enabled = enable;
                but_F1.Enabled = enable;
                but_F2.Enabled = enable;
                but_back.Enabled = enable;
                but_foreward.Enabled = enable;
                but_FB2.Enabled = enable;
                but_FB3.Enabled = enable;
                but_FF2.Enabled = enable;
                but_FF3.Enabled = enable;
            }
        }

        private bool advanceFrameFast(double n)
        {

            double frame_number;
            // Example: with frame 100 on screen the position is 100, so n = -75 asks gotoFrame for
            // frame 25; from position 50 the same step gives -25, which gotoFrame clamps to frame
            // 1 and reports false.
            frame_number = Module1.cvGetCaptureProperty(Module1.capture, 1);   /* current frame position */
            frame_number = frame_number + n;
            bool ret_val = gotoFrame(frame_number);

            return ret_val;
        }

        private void but_Cancel_Click(object sender, EventArgs e)
        {
            // Playback stops before the capture is released, so no tick reads from a released
            // capture.
            playing = false;
            timer1.Enabled = false;
            timer1.Stop();
            Module1.Sleep(40);
            release_capture();
            this.Close();
        }


        private void brightness_tBar_Scroll(object sender, EventArgs e)
        {
            // The new value reaches the picture only when show_frame next runs, for example on the
            // next played or stepped frame.
            Module1.vid_brightness = brightness_tBar.Value;
            brightness_tbx.Text = Module1.vid_brightness.ToString();
        }

        private void contrast_tBar_Scroll(object sender, EventArgs e)
        {
            Module1.vid_contrast = contrast_tBar.Value;
            contrast_tbx.Text = Module1.vid_contrast.ToString();
        }

        private void but_F1_Click(object sender, EventArgs e)
        {
            advanceFrame(1);
        }

        private void Load_Video_KeyDown(object sender, KeyEventArgs e)
        {
            // With KeyPreview on, F7 and F8 reach the form from any control and give a slider
            // focus so the arrow keys move it.
            if (e.KeyCode == Keys.F7)
            {
                brightness_tBar.Select();
            }
            else if (e.KeyCode == Keys.F8)
            {
                contrast_tBar.Select();
            }
        }

        /// <summary>
        /// With disposing true, DisposeComponents disposes the components container, which holds
        /// timer1, timer2 and imageList1. The finally block calls base.Dispose even if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }

            else
                base.Dispose(false);
        }

        public unsafe Load_Video()
        {
            InitializeComponent();
            // The play buttons stay disabled until a video opens; frame_raw belongs to the form
            // and is released only when the form is disposed.
            Enable_play_buttons(false);
            Disposed += (sender, e) =>
            {
                _IplImage* raw = (_IplImage*)frame_raw;
                Module1.cvReleaseImage(&raw);
            };
        }

        /// <summary>
        /// The last video opened and the frame it was left at, for Resume.
        /// </summary>
        private static string last_video;
        /// <summary>
        /// release_capture sets this to the capture position, which after reading frame k is k;
        /// with frame 120 on screen, Resume calls gotoFrame(120) and shows frame 120 again.
        /// </summary>
        private static double last_frame = 1;
        /// <summary>
        /// The frame on screen as read, before brightness and contrast, for the snapshot; it
        /// outlives the capture, which closing releases before the snapshot's Click under Mono.
        /// </summary>
        private IntPtr frame_raw;

        private void open_video()
        {
            // A cancelled file dialog leaves any open video as it is.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                load_video(openFileDialog1.FileName, 1);
        }

        /// <summary>
        /// Opens the video file at frame n (counted from 1); a file that does not open as a
        /// video gives a message and leaves the play buttons disabled.
        /// </summary>
        private unsafe bool load_video(string file_name, double n)
        {
            // Releasing first closes any previous capture and saves its position into last_frame.
            release_capture();
            Module1.capture = Module1.cvCreateFileCapture(file_name);
            // Reading one frame tests that the file decodes; the frame it consumes does not
            // matter, because gotoFrame seeks afterwards.
            video_loaded = Module1.capture != IntPtr.Zero && Module1.cvQueryFrame(Module1.capture) != null;
            if (!video_loaded)
            {
                release_capture();
                Enable_play_buttons(false);
                Module1.Msg(Module1.sys2chr("Cannot open the video file " + file_name));
                return false;
            }
            txt_Video_Name.Text = file_name;
            last_video = file_name;
            // Seeking is trusted only when the capture reports a positive frame count and a seek
            // to position 0 succeeds; Enable_play_buttons reads the result.
            Module1.fast_ok = Module1.cvGetCaptureProperty(Module1.capture, 7) > 0 && Module1.cvSetCaptureProperty(Module1.capture, 1, 0) != 0;
            Enable_play_buttons(true);
            // Returns false when n lies outside the video, though the nearest end frame is still
            // shown.
            return gotoFrame(n);
        }

        private void playVideoFrame()
        {
            // False from either call means the end was reached or the target was clamped, and play
            // stops.
            bool shown = video_rate == 1 ? advanceFrame(1) : advanceFrameFast(video_rate);
            if (!shown)
                but_stop_Click(but_stop, EventArgs.Empty);
        }

        /// <summary>
        /// Shows frame n, counted from 1 as the capture's position counts the frames read. A
        /// frame before the first or past the last shows that end of the video and gives false.
        /// </summary>
        private unsafe bool gotoFrame(double n)
        {
            if (Module1.capture == IntPtr.Zero)
                return false;
            // Example: with 300 frames, n = 320 gives frame 300, the position is set to 299, the
            // read shows frame 300 and the method returns false; n = 0 gives frame 1.
            double count = Module1.cvGetCaptureProperty(Module1.capture, 7);
            double frame = Math.Max(1, Math.Min(count, Math.Round(n)));
            // Reading a frame advances the position by one, so seeking to frame - 1 makes the next
            // read return frame number frame.
            Module1.cvSetCaptureProperty(Module1.capture, 1, frame - 1);
            _IplImage* image = Module1.cvQueryFrame(Module1.capture);
            if (image == null)
                return false;
            show_frame(image);
            return frame == n;
        }

        /// <summary>
        /// Reads on n frames from where the video is and shows the last; false at the end.
        /// </summary>
        private unsafe bool advanceFrame(int n)
        {
            _IplImage* image = null;
            // The loop stops early if the capture has been released; with n of 0 or less no frame
            // is read and the result is false.
            for (int i = 0; i < n && Module1.capture != IntPtr.Zero; i++)
            {
                image = Module1.cvQueryFrame(Module1.capture);
                if (image == null)
                    return false;
            }
            if (image == null)
                return false;
            show_frame(image);
            return true;
        }

        /// <summary>
        /// Keeps the frame read and shows it through the brightness and contrast sliders (5 and 5
        /// leave it unchanged), with its time and the video's length.
        /// </summary>
        private unsafe void show_frame(_IplImage* image)
        {
            _IplImage* raw = (_IplImage*)frame_raw;
            // The buffer is reused between frames and reallocated only for the first frame or when
            // size or channel count changes.
            if (raw == null || raw->width != image->width || raw->height != image->height || raw->nChannels != image->nChannels)
            {
                Module1.cvReleaseImage(&raw);
                raw = Module1.cvCreateImage(Module1.cvGetSize(image), 8, image->nChannels);
                frame_raw = (IntPtr)raw;
            }
            // The image from cvQueryFrame belongs to the capture and is overwritten by the next
            // read, so the pixels are copied into the form's own buffer.
            Module1.cvCopy(image, raw, null);
            _IplImage* shown = adjusted_frame();
            // The old bitmap is disposed only after the PictureBox holds the new one, so it never
            // paints a disposed image.
            Image old = picBoxM.Image;
            picBoxM.Image = frame_bitmap(shown);
            old?.Dispose();
            Module1.cvReleaseImage(&shown);

            // The frame rate is rounded and kept at least 1 so frame_time never divides by zero;
            // position minus 1 is the zero-based index of the frame shown.
            double fps = Math.Max(1, Math.Round(Module1.cvGetCaptureProperty(Module1.capture, 5)));
            lb_video_time.Text = frame_time(Module1.cvGetCaptureProperty(Module1.capture, 1) - 1, fps) + " / " + frame_time(Module1.cvGetCaptureProperty(Module1.capture, 7), fps);
        }

        private static string frame_time(double frames, double fps)
        {
            // Example: 3730 frames at 25 fps is 149 whole seconds with 5 frames left, giving
            // 00:02:29[05].
            int seconds = (int)(frames / fps);
            return string.Format("{0:00}:{1:00}:{2:00}[{3:00}]", seconds / 3600, seconds / 60 % 60, seconds % 60, (int)(frames % fps));
        }

        /// <summary>
        /// A new copy of the frame read with the sliders applied: contrast scales around the mid
        /// grey by contrast / 5, and brightness adds 25 a step from 5.
        /// </summary>
        private unsafe _IplImage* adjusted_frame()
        {
            _IplImage* raw = (_IplImage*)frame_raw;
            _IplImage* adjusted = Module1.cvCreateImage(Module1.cvGetSize(raw), 8, raw->nChannels);
            // cvConvertScale computes pixel * scale + shift and saturates to 0..255. Contrast 10,
            // brightness 5 gives scale 2 and shift -128: 128 stays 128, 100 becomes 72, 200
            // saturates to 255. Contrast 5, brightness 7 gives shift 50: 100 becomes 150.
            double scale = Module1.vid_contrast / 5.0;
            Module1.cvConvertScale(raw, adjusted, scale, (Module1.vid_brightness - 5) * 25 + 128 * (1 - scale));
            return adjusted;
        }

        private static unsafe Bitmap frame_bitmap(_IplImage* image)
        {
            // Format24bppRgb stores bytes blue, green, red, so channels copy across in the order
            // they are stored; rows are addressed through widthStep and Stride because both may
            // include padding.
            var bitmap = new Bitmap(image->width, image->height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            var data = bitmap.LockBits(new Rectangle(0, 0, image->width, image->height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
            for (int y = 0; y < image->height; y++)
            {
                byte* from = (byte*)image->imageData + y * image->widthStep;
                byte* to = (byte*)data.Scan0 + y * data.Stride;
                for (int x = 0; x < image->width; x++)
                {
                    byte* pixel = from + x * image->nChannels;
                    to[3 * x] = pixel[0];
                    // A one-channel image repeats its single byte into all three, which shows as
                    // grey.
                    to[3 * x + 1] = pixel[image->nChannels > 1 ? 1 : 0];
                    to[3 * x + 2] = pixel[image->nChannels > 2 ? 2 : 0];
                }
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }

        private void resume_video()
        {
            // last_video is null until a video has opened in this process; last_frame is read
            // before load_video releases any open capture, so the frame passed is the one saved at
            // the previous release.
            if (last_video != null)
                load_video(last_video, last_frame);
        }

        private void release_capture()
        {
            if (Module1.capture != IntPtr.Zero)
            {
                // The position is saved before release, as it cannot be read afterwards.
                last_frame = Module1.cvGetCaptureProperty(Module1.capture, 1);
                Module1.cvReleaseCapture(ref Module1.capture);
            }
        }

        /// <summary>
        /// Makes the frame on screen the program's current image, 8-bit grey, as read while
        /// chk_snapshot_brightness is checked, else as shown. The button's DialogResult closes
        /// the dialog with OK.
        /// </summary>
        private unsafe void but_snap_shot_clicked()
        {
            // With no frame shown yet, Module1.src is left unchanged, though the button's
            // DialogResult still closes the dialog with OK.
            if (frame_raw == IntPtr.Zero)
                return;
            _IplImage* frame = chk_snapshot_brightness.Checked ? (_IplImage*)frame_raw : adjusted_frame();
            _IplImage* gray = Module1.cvCreateImage(Module1.cvGetSize(frame), 8, 1);
            // Three-channel frames are converted to one grey channel; other frames are copied as
            // they are.
            if (frame->nChannels == 3)
                Module1.cvCvtColor(frame, gray, 6);
            else
                Module1.cvCopy(frame, gray, null);
            // Only the adjusted copy is freed here; frame_raw stays with the form.
            if (frame != (_IplImage*)frame_raw)
                Module1.cvReleaseImage(&frame);
            _IplImage* old = Module1.src;
            Module1.cvReleaseImage(&old);
            Module1.src = gray;
            // Images that depend on src are rebuilt only when the size differs from src_old_width
            // and src_old_height, releasing the old ones before creating new ones.
            if (gray->width != Module1.src_old_width || gray->height != Module1.src_old_height)
            {
                Module1.release_images_after_src();
                Module1.init_images_after_src();
            }
        }

        private void Load_Video_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every way of closing stops playback and releases the capture here; frame_raw
            // survives until the form is disposed.
            playing = false;
            timer1.Stop();
            release_capture();
        }
    } /* end of class Load_Video */
}
