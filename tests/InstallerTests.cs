/*
 * Runs the EndFaceData5 installer form in a temporary folder that is made the current directory. A
 * Store subfolder there holds the files and the manifest EndFaceData-fls.csv. Each manifest line
 * gives a name, a time, a length and an Adler-32 checksum, built here by Line and Adler. Showing
 * Form1 compares each installed file with its line and copies it from Store; the tests then read
 * the status lines from TextBox1 and the installed files.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EndFaceData5;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InstallerTests : IDisposable
{
	const string Time = "2020/01/02 03:04:05";
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "efd" + Guid.NewGuid().ToString("N"))).FullName;
	/// <summary>
	/// The current directory is saved so that Dispose can restore what the constructor changes.
	/// </summary>
	readonly string oldDir = Environment.CurrentDirectory;

	public InstallerTests()
	{
		Directory.CreateDirectory(Path.Combine(dir, "Store"));
		// The stub shortcut's Save needs its folder to exist, so the desktop folder is created up
		// front.
		Directory.CreateDirectory(EndFaceData5.My.MyProject.Computer.FileSystem.SpecialDirectories.Desktop);
		Environment.CurrentDirectory = dir;
	}

	public void Dispose() => Environment.CurrentDirectory = oldDir;

	/// <summary>
	/// The program's C:\EndFaceData target lands in a folder named C: inside the temporary folder.
	/// </summary>
	string Installed(string name) => Path.Combine(dir, "C:", "EndFaceData", name);

	void Store(string name, string content) => File.WriteAllText(Path.Combine(dir, "Store", name), content);

	static string Line(string name, string content, string time = Time) =>
		name + ", " + time + ", " + content.Length + ", " + Adler(content);

	/// <summary>
	/// Adler-32: a starts at 1 and b at 0, both taken modulo 65521, with b in the high 16 bits; an
	/// empty string therefore gives 1.
	/// </summary>
	static long Adler(string s)
	{
		long a = 1, b = 0;
		foreach (char c in s) { a = (a + c) % 65521; b = (b + a) % 65521; }
		return b * 65536 + a;
	}

	void Manifest(params string[] lines) => File.WriteAllLines(Path.Combine(dir, "Store", "EndFaceData-fls.csv"), lines);

	// Runs the installer as Main does: the default instance, shown, so that Load installs.
	static Form1 Run()
	{
		// Show raises Load, which performs the install, and DoEvents lets its queued messages run
		// before the test reads the result.
		Form1 form = EndFaceData5.My.MyProject.Forms.Form1;
		form.Show();
		Application.DoEvents();
		return form;
	}

	static string[] Status(Form1 form)
	{
		// TextBox1 gives a check line and then a copy line for each file, so index 1 is the first
		// file's check and index 2 its copy report.
		string[] text = form.TextBox1.Text.Split(new[] { "\r\n" }, StringSplitOptions.None);
		form.Close();
		return text;
	}

	[Fact]
	public void Install_CopiesMissingFiles_AndSecondRunIsOK()
	{
		Store("a.txt", "hello");
		Manifest(Line("a.txt", "hello"), "");
		Form1 form = Run();
		Assert.Contains("Installation of EndFaceData Completed", form.TextBox2.Text);
		string[] first = Status(form);
		// -X marks a file that is not installed; once it is copied, the second run reports -OK and
		// an empty copy line.
		Assert.EndsWith("-X", first[1]);
		Assert.Equal("++++ File Copied ++++ ", first[2]);
		Assert.Contains(first, l => l.Contains("Installation of EndFaceData Completed"));
		Assert.Equal("hello", File.ReadAllText(Installed("a.txt")));
		// The copy stamps the file with the manifest time, read back here as UTC.
		Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), File.GetLastWriteTimeUtc(Installed("a.txt")));

		string[] second = Status(Run());
		Assert.EndsWith("-OK", second[1]);
		Assert.Equal("", second[2].Trim());
	}

	[Fact]
	public void Install_ReportsEachMismatch_AndFailsOnABadStoreFile()
	{
		// Each of three installed files differs from its manifest line in one way only: length,
		// checksum at equal length, or time. The store copy of bad.txt does not match its own
		// line, so it is reported -X, its copy fails and it is never installed.
		Directory.CreateDirectory(Installed(""));
		File.WriteAllText(Installed("len.txt"), "old");
		File.WriteAllText(Installed("sum.txt"), "abcd");
		File.WriteAllText(Installed("time.txt"), "same");
		File.SetLastWriteTimeUtc(Installed("time.txt"), new DateTime(2019, 1, 1));
		Store("len.txt", "new one");
		Store("sum.txt", "wxyz");
		Store("time.txt", "same");
		Store("bad.txt", "not what the manifest says");
		Manifest(Line("len.txt", "new one"), Line("sum.txt", "wxyz"), Line("time.txt", "same"), Line("bad.txt", "expected"));

		string[] text = Status(Run());
		Assert.EndsWith("-L", text[1]);
		Assert.EndsWith("-C", text[3]);
		Assert.EndsWith("-T", text[5]);
		Assert.EndsWith("-X", text[7]);
		Assert.Equal("++++ File Copied ++++  -Fail!", text[8]);
		Assert.Equal("new one", File.ReadAllText(Installed("len.txt")));
		Assert.Equal("wxyz", File.ReadAllText(Installed("sum.txt")));
		Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), File.GetLastWriteTimeUtc(Installed("time.txt")));
		Assert.False(File.Exists(Installed("bad.txt")));
	}

	[Fact]
	public void Install_MakesShortcutsOnDesktopAndStartMenu_CreatingTheStartMenuFolder()
	{
		// An empty manifest leaves only the shortcut work, and the Start Menu folder is deleted
		// first so that the run must create it.
		Manifest("");
		var fs = EndFaceData5.My.MyProject.Computer.FileSystem.SpecialDirectories;
		if (Directory.Exists(Path.Combine(fs.Programs, "EndFaceData")))
			Directory.Delete(Path.Combine(fs.Programs, "EndFaceData"), true);
		Status(Run());
		foreach (string folder in new[] { fs.Desktop, Path.Combine(fs.Programs, "EndFaceData") })
		{
			// The stub shortcut saves its values as text lines, which are compared here.
			string[] lnk = File.ReadAllLines(Path.Combine(folder, "EndFaceData5.lnk"));
			Assert.Equal(new[] {
				"TargetPath=C:\\EndFaceData\\EndFaceData5.exe",
				"WorkingDirectory=C:\\EndFaceData\\",
				"WindowStyle=1",
				"IconLocation=C:\\EndFaceData\\EndFaceData5.exe,0" }, lnk);
		}
	}

	[Fact]
	public void ListFiles_WritesTheManifestThatCopyFilesReads()
	{
		Manifest("");
		string work = Directory.CreateDirectory(Path.Combine(dir, "a", "b")).FullName;
		Store("x.dat", "payload");
		File.SetLastWriteTimeUtc(Path.Combine(dir, "Store", "x.dat"), new DateTime(2020, 1, 2, 3, 4, 5));
		File.Delete(Path.Combine(dir, "Store", "EndFaceData-fls.csv"));
		// The form runs from a folder two levels below dir, yet the manifest is expected in
		// dir/Store.
		Environment.CurrentDirectory = work;
		Form1 form = Run();
		// But_ListFiles_Click is private, so reflection calls it the way the button would.
		typeof(Form1).GetMethod("But_ListFiles_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
		string[] text = Status(form);
		// The written manifest must equal what Line builds, so listing and installing share one
		// format.
		Assert.Equal(new[] { Line("x.dat", "payload") }, File.ReadAllLines(Path.Combine(dir, "Store", "EndFaceData-fls.csv")));
		Assert.StartsWith("x.dat", text[1]);
	}

	[Fact]
	public void Adler32_MatchesKnownChecksums()
	{
		Manifest("");
		Form1 form = Run();
		File.WriteAllText("w.txt", "Wikipedia");
		File.WriteAllText("e.txt", "");
		Assert.Equal(0x11E60398L, form.adler32("w.txt"));
		// An empty file must give the starting value 1 (a = 1, b = 0).
		Assert.Equal(1L, form.adler32("e.txt"));
		form.Close();
	}
}
