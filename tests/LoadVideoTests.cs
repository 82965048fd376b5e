/*
 * Drives the Load_Video form with a short AVI copied into a temporary folder. A test opens the
 * form through StartTests.Start, loads a file by answering the file dialog and pressing but_load,
 * then presses the step, play and stop buttons. It reads the frame from the centre pixel of
 * picBoxM, checks the time label and checks which button is highlighted cyan. Brightness and
 * contrast go through the track bars; the snapshot and cancel/resume tests check Module1's images
 * or reopen the form.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The clip has 12 frames at 5 fps, 32 x 24, frame k of grey 20 k.
public unsafe class LoadVideoTests : IDisposable
{
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "video" + Guid.NewGuid().ToString("N"))).FullName;
	readonly string clip;

	public LoadVideoTests()
	{
		clip = Path.Combine(dir, "clip.avi");
		// Each test works on its own copy, so the shared data file is never touched.
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "clip.avi"), clip);
	}

	public void Dispose()
	{
		// vid_brightness and vid_contrast are static and outlive a form, so Dispose puts back 5,
		// the value the brightness test slides back to before it tests contrast.
		Module1.vid_brightness = Module1.vid_contrast = 5;
		Directory.Delete(dir, true);
	}

	static T Find<T>(Form form, string name) where T : Control => StartTests.Find<T>(form, name);

	static void Click(Form form, string name) => Find<Button>(form, name).PerformClick();

	static void Open(Action<Form> check) => StartTests.Start(check, "Load_Video");

	static void Load(Form form, string file)
	{
		// The file dialog's answer is set up before the click, because the click is what opens the
		// dialog.
		StartTests.AcceptFileDialog(file);
		Click(form, "but_load");
	}

	// The grey of the frame on screen, as a frame number.
	static int Frame(Form form) => (int)Math.Round(((Bitmap)Find<PictureBox>(form, "picBoxM").Image).GetPixel(16, 12).R / 20.0);

	static int Grey(Form form) => ((Bitmap)Find<PictureBox>(form, "picBoxM").Image).GetPixel(16, 12).R;

	/// <summary>
	/// DoEvents inside the loop lets the form's timer and paint messages run while the test waits;
	/// a plain Sleep would freeze playback.
	/// </summary>
	static void Wait(int milliseconds)
	{
		var watch = Stopwatch.StartNew();
		while (watch.ElapsedMilliseconds < milliseconds)
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep(10);
		}
	}

	[Fact]
	public void Load_ShowsTheFirstFrameAndTheLength_ANonVideoGivesAMessage()
	{
		string text = Path.Combine(dir, "notes.txt");
		File.WriteAllText(text, "not a video");
		Open(form =>
		{
			Assert.False(Find<Button>(form, "but_play_pause").Enabled);
			Load(form, clip);
			Assert.Equal(clip, Find<TextBox>(form, "txt_Video_Name").Text);
			Assert.Equal(1, Frame(form));
			// 12 frames at 5 fps last 2 seconds and 2 frames, hence 00:00:02[02]; the first frame
			// is at 00:00:00[00].
			Assert.Equal("00:00:00[00] / 00:00:02[02]", Find<Label>(form, "lb_video_time").Text);
			Assert.True(Find<Button>(form, "but_play_pause").Enabled);
			Assert.True(Find<Button>(form, "but_FF3").Enabled);

			// The message box handler is set up before the bad load, and its caption is read
			// afterwards to prove that a box appeared.
			var caption = StartTests.AnswerMessageBox();
			Load(form, text);
			Assert.Equal("Message", caption());
			Assert.False(Find<Button>(form, "but_play_pause").Enabled);
		});
	}

	[Fact]
	public void PlayForwardBackwardStop_AndTheSteps()
	{
		Open(form =>
		{
			Load(form, clip);
			Click(form, "but_F1");
			Assert.Equal(2, Frame(form));
			Assert.Equal("00:00:00[01] / 00:00:02[02]", Find<Label>(form, "lb_video_time").Text);
			// F2 jumps to the last frame and B2 to the first; further steps past either end leave
			// the frame unchanged.
			Click(form, "but_F2");
			Assert.Equal(12, Frame(form));
			Click(form, "but_F1");
			Assert.Equal(12, Frame(form));
			Click(form, "but_FF3");
			Assert.Equal(12, Frame(form));
			Click(form, "but_B2");
			Assert.Equal(1, Frame(form));
			Click(form, "but_FB3");
			Assert.Equal(1, Frame(form));

			Click(form, "but_play_pause");
			Assert.Equal(Color.Cyan, Find<Button>(form, "but_play_pause").BackColor);
			// At 5 fps, 450 ms plays about two frames; the range 3 to 11 allows for timing while
			// proving that playback moved and did not reach the end.
			Wait(450);
			Click(form, "but_stop");
			int played = Frame(form);
			Assert.InRange(played, 3, 11);
			Assert.Equal(Color.Cyan, Find<Button>(form, "but_stop").BackColor);
			// Once stopped, waiting longer must not change the frame.
			Wait(300);
			Assert.Equal(played, Frame(form));

			Click(form, "but_play_x3");
			Assert.Equal(Color.Cyan, Find<Button>(form, "but_play_x3").BackColor);
			// Triple speed covers the remaining 11 frames in about 0.73 s, so after 1 s playback
			// has ended on frame 12 and stop is highlighted.
			Wait(1000);
			Assert.Equal(12, Frame(form));
			Assert.Equal(Color.Cyan, Find<Button>(form, "but_stop").BackColor);

			Click(form, "but_Play_FBx3");
			Assert.Equal(Color.Cyan, Find<Button>(form, "but_Play_FBx3").BackColor);
			Wait(400);
			// Backward play must reach the first frame and halt by itself, leaving stop
			// highlighted.
			Assert.Equal(1, Frame(form));
			Assert.Equal(Color.Cyan, Find<Button>(form, "but_stop").BackColor);
		});
	}

	[Fact]
	public void BrightnessAndContrast_ChangeTheFrameShown()
	{
		Open(form =>
		{
			Load(form, clip);
			Slide(form, "brightness_tBar", 7);
			Assert.Equal("7", Find<TextBox>(form, "brightness_tbx").Text);
			Click(form, "but_F1");
			// One step shows frame 2 (grey 40), and brightness 7 must lift it by about 50, to
			// between 85 and 95.
			Assert.InRange(Grey(form), 40 + 45, 40 + 55);
			Slide(form, "brightness_tBar", 5);
			Slide(form, "contrast_tBar", 10);
			for (int i = 0; i < 3; i++)
				Click(form, "but_F1");
			// Three more steps show frame 5 (grey 100); contrast 10 doubles its distance from 128,
			// giving 72, checked to within 6.
			Assert.InRange(Grey(form), 128 - 2 * (128 - 100) - 6, 128 - 2 * (128 - 100) + 6);
		});
	}

	static void Slide(Form form, string name, int value)
	{
		var bar = Find<TrackBar>(form, name);
		bar.Value = value;
		// Setting Value alone raises no Scroll event, so OnScroll is called by reflection to run
		// the form's handler.
		typeof(TrackBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { EventArgs.Empty });
	}

	[Fact]
	public void Snapshot_ClosesWithOK_AndMakesTheFrameTheCurrentImage()
	{
		Form dialog = null;
		Open(form =>
		{
			dialog = form;
			Load(form, clip);
			Click(form, "but_F1");
			Click(form, "but_F1");
			Slide(form, "brightness_tBar", 8);
			// Frame 3 (grey 60) is shown at brightness 8 when the snapshot is taken, and the
			// snapshot closes the form with OK.
			Click(form, "but_snap_shot");
		});
		Assert.Equal(DialogResult.OK, dialog.DialogResult);
		Assert.True(dialog.IsDisposed || !dialog.Visible);
		Assert.Equal(32, Module1.src->width);
		Assert.Equal(1, Module1.src->nChannels);
		// The centre byte is reached as row 12 times widthStep plus column 16, and must lie within
		// 3 of 60, frame 3's grey.
		Assert.InRange(((byte*)Module1.src->imageData)[12 * Module1.src->widthStep + 16], 57, 63);
		Assert.Equal(32, Module1.edge->width);
	}

	[Fact]
	public void Cancel_ThenResume_ReturnsWhereItWasLeft()
	{
		Open(form =>
		{
			Load(form, clip);
			for (int i = 0; i < 4; i++)
				Click(form, "but_F1");
			// Four steps leave frame 5 on screen when Cancel closes the dialog.
			Click(form, "but_Cancel");
		});
		Open(form =>
		{
			Assert.False(Find<Button>(form, "but_play_pause").Enabled);
			// Before Resume, play is disabled; Resume must reopen the same file at frame 5 and
			// enable play again.
			Click(form, "but_resume");
			Assert.Equal(5, Frame(form));
			Assert.Equal(clip, Find<TextBox>(form, "txt_Video_Name").Text);
			Assert.True(Find<Button>(form, "but_play_pause").Enabled);
		});
	}
}
