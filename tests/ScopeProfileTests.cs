/*
 * Tests the scope profile dialog and the profile store behind it. Each test points
 * Module1.ScopeFile into its own temporary folder and reloads the shared Scope through
 * Module1.InitScope. As a result, a test sees either the defaults, when no file exists, or a file
 * it wrote itself. UI tests open the form with StartTests.Start and check it while it is on
 * screen. Assertions made after Open read the unmanaged Scope that the form left behind.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public unsafe class ScopeProfileTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own empty folder, and
	/// Dispose removes that folder with its contents.
	/// </summary>
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "scope" + Guid.NewGuid().ToString("N"))).FullName;

	public ScopeProfileTests()
	{
		// Set before Reload, so InitScope looks for a file that does not exist yet and fills in
		// the defaults.
		Module1.ScopeFile = Path.Combine(dir, "ScopeProfiles.txt");
		Reload();
	}

	public void Dispose() => Directory.Delete(dir, true);

	static void Reload() => Module1.InitScope(Module1.get_scope());

	static T Find<T>(Form form, string name) where T : Control => StartTests.Find<T>(form, name);

	static void Open(Action<Form> check) => StartTests.Start(check, "Form_Scope_Profile");

	static void Slide(Form form, string name, int value)
	{
		var bar = Find<TrackBar>(form, name);
		bar.Value = value;
		// Setting Value does not raise Scroll, so the protected OnScroll is invoked to run the
		// form's Scroll handlers as a user drag would.
		typeof(TrackBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { EventArgs.Empty });
	}

	/// <summary>
	/// Names sit in one char buffer at 30 chars per profile, so profile 2 starts at offset 60; new
	/// string(char*) reads up to the first NUL.
	/// </summary>
	static string Name(int i) => new string(Module1.get_scope()->name + i * 30);

	[Fact]
	public void Open_WithoutAFile_ShowsTheDefaultProfile()
	{
		Open(form =>
		{
			Assert.Equal("SC640x480", Find<TextBox>(form, "txt_ProfileN").Text);
			Assert.Equal("640", Find<TextBox>(form, "txt_scope_width").Text);
			Assert.Equal("480", Find<TextBox>(form, "txt_scope_height").Text);
			Assert.Equal("1", Find<TextBox>(form, "txt_hori_stretch").Text);
			Assert.Equal(20, Find<TrackBar>(form, "trb_Noise_Filter").Value);
			Assert.Equal("3", Find<TextBox>(form, "txt_gaussian_filter").Text);
		});
		Assert.Equal(125, Module1.get_scope()->geometry[0]);
		// Index 6 * MaxProfiles is the first entry of the seventh block of MaxProfiles values.
		Assert.Equal(2, Module1.get_scope()->geometry[6 * Scope.MaxProfiles]);
	}

	[Fact]
	public void Edit_OK_AndOpenAgain_KeepsTheChanges()
	{
		Open(form =>
		{
			Find<TextBox>(form, "txt_ProfileN").Text = "Lab scope";
			Slide(form, "trb_Noise_Filter", 10);
			Assert.Equal("10", Find<TextBox>(form, "txt_noise_filter").Text);
			// Sensitivity reduction 3 leaves the gaussian text black, and 4 turns it red; the
			// reopened form must show that red again.
			Slide(form, "trb_SensitivityReduction", 3);
			Assert.Equal(System.Drawing.Color.Black, Find<TextBox>(form, "txt_gaussian_filter").ForeColor);
			Slide(form, "trb_SensitivityReduction", 4);
			Assert.Equal(System.Drawing.Color.Red, Find<TextBox>(form, "txt_gaussian_filter").ForeColor);
			Find<Button>(form, "but_NTSC_PAL").PerformClick();
			Find<Button>(form, "but_OK").PerformClick();
			Assert.Equal(DialogResult.OK, form.DialogResult);
		});
		Reload();
		Open(form =>
		{
			Assert.Equal("Lab scope", Find<TextBox>(form, "txt_ProfileN").Text);
			Assert.Equal(10, Find<TrackBar>(form, "trb_Noise_Filter").Value);
			Assert.Equal(4, Find<TrackBar>(form, "trb_SensitivityReduction").Value);
			Assert.Equal(System.Drawing.Color.Red, Find<TextBox>(form, "txt_gaussian_filter").ForeColor);
			// ToString uses the current culture, so the check also holds where the decimal
			// separator is a comma.
			Assert.Equal(0.832.ToString(), Find<TextBox>(form, "txt_hori_stretch").Text);
		});
	}

	[Fact]
	public void AddAndDelete_FollowInTheListAndTheFile_WithinTheirLimits()
	{
		Open(form =>
		{
			var name = Find<TextBox>(form, "txt_ProfileN");
			var add = Find<Button>(form, "but_add");
			name.Text = "B";
			add.PerformClick();
			Find<TextBox>(form, "txt_ProfileN").Text = "C";
			add.PerformClick();
			// After an add, the name box shows the profile just added.
			Assert.Equal("C", name.Text);
			Assert.Equal(new[] { "SC640x480", "B", "C" }, new[] { Name(0), Name(1), Name(2) });
			Assert.Equal(3, File.ReadAllLines(Module1.ScopeFile).Length);

			// Delete moves to the previous profile, and the last profile can't be deleted, so the
			// third click leaves scopeN at 1.
			Find<Button>(form, "but_del").PerformClick();
			Assert.Equal("B", name.Text);
			Find<Button>(form, "but_del").PerformClick();
			Assert.Equal(1, Module1.get_scope()->scopeN);
			Find<Button>(form, "but_del").PerformClick();
			Assert.Equal(1, Module1.get_scope()->scopeN);
			Assert.Equal("SC640x480", name.Text);

			// Starting from one profile, this makes 24 more adds; the count and the file's lines
			// must both stop at Scope.MaxProfiles.
			for (int i = 1; i < 25; i++)
				add.PerformClick();
			Assert.Equal(Scope.MaxProfiles, Module1.get_scope()->scopeN);
			Assert.Equal(Scope.MaxProfiles, File.ReadAllLines(Module1.ScopeFile).Length);
		});
	}

	[Fact]
	public void Delete_ClosesTheGap_NeighboursKeepTheirValues()
	{
		// One profile per line as space-separated fields; C's width and last field are read back
		// after the delete.
		File.WriteAllLines(Module1.ScopeFile, new[] {
			"A 640 480 1 1 3 20 0 0 1 2 3 4 5 6 7 8 9 10 0",
			"B 800 600 2 1 3 15 0 0 1 2 3 4 5 6 7 8 9 10 0",
			"C 1024 768 3 0.832 5 5 0 1.5 1 2 3 4 5 6 7 8 9 10 2.5" });
		Reload();
		Open(form =>
		{
			Find<TextBox>(form, "txt_ProfileN").Text = "A2";
			Find<Button>(form, "but_add").PerformClick();
			// Deleting A2 at index 1 must shift B and C down one slot with their values intact.
			Find<Button>(form, "but_del").PerformClick();
			Assert.Equal("A", Find<TextBox>(form, "txt_ProfileN").Text);
		});
		Assert.Equal(new[] { "A", "B", "C" }, new[] { Name(0), Name(1), Name(2) });
		Assert.Equal(1024, Module1.get_scope()->width[2]);
		Assert.Equal(2.5, Module1.get_scope()->dirt_SRB[2]);
		Assert.Equal(15, Module1.get_scope()->noise_filter[1]);
	}

	[Fact]
	public void Export_WritesTheProfileShown()
	{
		string exported = Path.Combine(dir, "export.txt");
		Open(form =>
		{
			Find<TextBox>(form, "txt_ProfileN").Text = "Second";
			Find<Button>(form, "but_add").PerformClick();
			// Registered before the click, because the dialog blocks the click until it closes.
			StartTests.AcceptFileDialog(exported);
			Find<Button>(form, "but_Export").PerformClick();
		});
		// The export holds exactly one line, which is the text scope_profile_line builds for
		// profile 1.
		Assert.Equal(new[] { Module1.scope_profile_line(Module1.get_scope(), 1) }, File.ReadAllLines(exported));
		Assert.StartsWith("Second 640 480 ", File.ReadAllText(exported));
	}

	[Fact]
	public void ProfilesFile_RoundTripsANameWithSpacesAndCommas()
	{
		Scope* s = Module1.get_scope();
		Module1.str2buf(s->name, 30, "Lab 2, left|bench");
		s->zoom_um_pixel[0] = 0.3125;
		Module1.write_scope(s, Module1.ScopeFile, 0, 1);
		// The name is stored as one token without spaces, so the fields still split on spaces, and
		// Reload must restore it exactly.
		Assert.StartsWith("Lab|02|1|0left||bench 640 480 0.3125 ", File.ReadAllText(Module1.ScopeFile));
		Reload();
		Assert.Equal("Lab 2, left|bench", Name(0));
		Assert.Equal(0.3125, s->zoom_um_pixel[0]);
		// The file has one line, so one profile is loaded.
		Assert.Equal(1, s->scopeN);
	}
}
