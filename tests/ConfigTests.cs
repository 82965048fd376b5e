/*
 * Exercises the system configuration file through Module1 and the forms built on it. Each test
 * points Module1.SysCnfgFile at a fresh temporary file and writes key=value lines into it. It then
 * either opens a form through StartTests.Start and inspects or changes its controls, or calls
 * read_sys_cnfg, set_sys_text and write_sys_cnfg directly. Results are checked by reopening the
 * form or rereading the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public unsafe class ConfigTests : IDisposable
{
	/// <summary>
	/// Path.GetTempFileName creates an empty file, so each test starts from a configuration that
	/// exists but holds no keys until the test writes some.
	/// </summary>
	readonly string file = Path.GetTempFileName();

	/// <summary>
	/// SysCnfgFile is static, so the redirect holds for every later read and write; the
	/// assembly-wide CollectionBehavior in InstallerTests.cs stops test classes running in parallel
	/// and racing on it.
	/// </summary>
	public ConfigTests() => Module1.SysCnfgFile = file;

	public void Dispose() => File.Delete(file);

	static T Find<T>(Form form, string name) where T : Control => StartTests.Find<T>(form, name);

	[Fact]
	public void FiberID_ShowsTheSavedChoices_KeepsThemOnOK_NotOnCancel()
	{
		// The form should open with the DTime radio selected, only the FAIL barcode box ticked and
		// a printer name that contains a space.
		File.WriteAllLines(file, new[] { "fiberID_DTime=1", "barcode4FAIL=1", "barcode_printer=Zebra 2" });
		StartTests.Start(form =>
		{
			Assert.True(Find<RadioButton>(form, "rad_fiberID_DTime").Checked);
			Assert.False(Find<CheckBox>(form, "chk_barcode4PASS").Checked);
			Assert.True(Find<CheckBox>(form, "chk_barcode4FAIL").Checked);
			Assert.Equal("Zebra 2", Find<TextBox>(form, "txb_barcode_printer").Text);
			Find<RadioButton>(form, "rad_fiberID_BSerial").Checked = true;
			Find<CheckBox>(form, "chk_barcode4PASS").Checked = true;
			Find<CheckBox>(form, "chk_discard_fail").Checked = true;
			Find<Button>(form, "but_OK").PerformClick();
			Assert.Equal(DialogResult.OK, form.DialogResult);
		}, "Form_FiberID");
		// This second opening shows that the changes made before OK were saved; the last opening
		// shows that unticking PASS and then cancelling wrote nothing.
		StartTests.Start(form =>
		{
			Assert.True(Find<RadioButton>(form, "rad_fiberID_BSerial").Checked);
			Assert.True(Find<CheckBox>(form, "chk_barcode4PASS").Checked);
			Assert.True(Find<CheckBox>(form, "chk_discard_fail").Checked);
			Find<CheckBox>(form, "chk_barcode4PASS").Checked = false;
			Find<Button>(form, "but_cancel").PerformClick();
		}, "Form_FiberID");
		StartTests.Start(form => Assert.True(Find<CheckBox>(form, "chk_barcode4PASS").Checked), "Form_FiberID");
	}

	[Fact]
	public void SysConfig_ShowsTheConfiguredDirectoriesAndBatchFiles()
	{
		// RecentBatchSerial holds a list separated by |, and ImageDir is left out so that its
		// default shows.
		File.WriteAllLines(file, new[] { "BatchDir=/data/batch", "NewBatchSerial=B7.csv", "RecentBatchSerial=B6.csv|B5.csv" });
		StartTests.Start(form =>
		{
			Assert.Equal("/data/batch", Find<ComboBox>(form, "cbx_BatchDir").Text);
			// An ImageDir that is not set falls back to an Image folder beside the test binaries.
			Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Image"), Find<ComboBox>(form, "cbx_ImageDir").Text);
			Assert.Equal("B7.csv", Find<ComboBox>(form, "cbx_NewBatchSerial").Text);
			var recent = Find<ComboBox>(form, "cbx_RecentBatchSerial");
			// The list splits on | into the combo's items in order, and the first item is the one
			// shown.
			Assert.Equal(new[] { "B6.csv", "B5.csv" }, recent.Items.Cast<string>());
			Assert.Equal("B6.csv", recent.Text);
		}, "Form_SysConfig");
	}

	[Fact]
	public void ConfigFile_RoundTrips_MissingValuesDefault_NonNumbersReadAsZero()
	{
		// The value yes is not a number, so it reads as 0; VideoDir's value holds a second =, so
		// only the first = may split key from value.
		File.WriteAllLines(file, new[] { "barcode4PASS=yes", "barcode4FAIL=1", "VideoDir=/v=1" });
		Module1.read_sys_cnfg();
		Assert.Equal(0, Module1.Sys->barcode4PASS);
		Assert.Equal(1, Module1.Sys->barcode4FAIL);
		Assert.Equal("/v=1", new string(Module1.Sys->VideoDir));
		// Keys missing from the file take defaults: BatchDir is a Batch folder beside the binaries
		// and barcode_printer is empty.
		Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Batch"), new string(Module1.Sys->BatchDir));
		Assert.Equal("", new string(Module1.Sys->barcode_printer));

		Module1.Sys->discard_fail = 1;
		// A value holding a space and a | checks that writing keeps the text verbatim.
		Module1.set_sys_text("RecentBatchSerial", "a b.csv|c.csv");
		// Writing and then rereading must keep both the field changed in memory and the values
		// that were only loaded from the file.
		Module1.write_sys_cnfg();
		Module1.read_sys_cnfg();
		Assert.Equal(1, Module1.Sys->discard_fail);
		Assert.Equal(1, Module1.Sys->barcode4FAIL);
		Assert.Equal("a b.csv|c.csv", new string(Module1.Sys->RecentBatchSerial));
		Assert.Equal("/v=1", new string(Module1.Sys->VideoDir));
	}
}
