/*
 * Tests the Focus_Check form against PNG images drawn into a temporary folder, which a temporary
 * configuration names as ImageDir. Image draws a disk on a flat ground and can blur it, so the
 * greys, diameter and relative sharpness are known in advance. The tests press the form's buttons
 * and read the results as text from the cells of the lv_focus list view, where the measure columns
 * stay empty until an image is checked.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class FocusCheckTests : IDisposable
{
	/// <summary>
	/// A unique folder name for each test instance keeps runs from seeing each other's images.
	/// </summary>
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "focus" + Guid.NewGuid().ToString("N"))).FullName;
	readonly string config = Path.GetTempFileName();

	public FocusCheckTests()
	{
		File.WriteAllLines(config, new[] { "ImageDir=" + dir });
		Module1.SysCnfgFile = config;
	}

	public void Dispose()
	{
		Directory.Delete(dir, true);
		File.Delete(config);
	}

	// A bright disk of radius 30 on a darker ground, blurred over a square of 2 blur + 1 pixels.
	void Image(string name, int ground, int disk, int blur)
	{
		// The disk is centred at (80, 60), and the test dx² + dy² ≤ 900 gives it radius 30, so its
		// diameter is 60 pixels.
		int w = 160, h = 120;
		var grey = new double[w, h];
		for (int x = 0; x < w; x++)
			for (int y = 0; y < h; y++)
				grey[x, y] = (x - 80) * (x - 80) + (y - 60) * (y - 60) <= 900 ? disk : ground;
		using (var bitmap = new Bitmap(w, h))
		{
			for (int x = 0; x < w; x++)
				for (int y = 0; y < h; y++)
				{
					double sum = 0;
					int n = 0;
					// n counts only the neighbours that lie inside the image, so edge pixels
					// average fewer values; blur 0 copies each pixel, and blur 3 averages up to 49
					// pixels.
					for (int dx = -blur; dx <= blur; dx++)
						for (int dy = -blur; dy <= blur; dy++)
							if (x + dx >= 0 && x + dx < w && y + dy >= 0 && y + dy < h) { sum += grey[x + dx, y + dy]; n++; }
					int v = (int)(sum / n);
					bitmap.SetPixel(x, y, Color.FromArgb(v, v, v));
				}
			bitmap.Save(Path.Combine(dir, name), ImageFormat.Png);
		}
	}

	static void Click(Form form, string name) => StartTests.Find<Button>(form, name).PerformClick();

	static ListView List(Form form) => StartTests.Find<ListView>(form, "lv_focus");

	static double Cell(ListView list, int row, int column) => double.Parse(list.Items[row].SubItems[column].Text);

	[Fact]
	public void GetList_ShowsOneRowPerImage_AnEmptyFolderNone()
	{
		StartTests.Start(form =>
		{
			// Pressing the button before any file exists checks that an empty folder gives no
			// rows.
			Click(form, "but_getList");
			Assert.Empty(List(form).Items);
			// The images are written out of name order and beside a text file, so the expected
			// rows show sorting by name and that the non-image file is skipped.
			Image("b.png", 60, 200, 0);
			Image("a.png", 60, 200, 0);
			File.WriteAllText(Path.Combine(dir, "notes.txt"), "not an image");
			Click(form, "but_getList");
			var list = List(form);
			Assert.Equal(new[] { "1 a.png", "2 b.png" }, list.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text));
			Assert.Equal("", list.Items[0].SubItems[5].Text);
		}, "Focus_Check");
	}

	[Fact]
	public void CheckAll_AndCheckSel_MeasureSharpnessBrightnessAndDiameter()
	{
		Image("1_sharp.png", 60, 200, 0);
		Image("2_blur.png", 60, 200, 3);
		Image("3_bright.png", 120, 250, 0);
		using (var ramp = new Bitmap(256, 8))
		{
			for (int x = 0; x < 256; x++)
				for (int y = 0; y < 8; y++)
					ramp.SetPixel(x, y, Color.FromArgb(x, x, x));
			ramp.Save(Path.Combine(dir, "4_ramp.png"), ImageFormat.Png);
		}
		StartTests.Start(form =>
		{
			Click(form, "but_getList");
			var list = List(form);
			// Only the second row is selected, so ChkSel must fill column 5 for that row alone.
			list.Items[1].Selected = true;
			Click(form, "but_ChkSel");
			Assert.Equal("", list.Items[0].SubItems[5].Text);
			Assert.NotEqual("", list.Items[1].SubItems[5].Text);
			Assert.Equal("", list.Items[2].SubItems[5].Text);

			Click(form, "but_ChkAll");
			Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.NotEqual("", i.SubItems[10].Text));
			// Columns 10 and 9 must be higher for the sharp disk than for the blurred one, and
			// column 5 higher for the brighter image.
			Assert.True(Cell(list, 0, 10) > Cell(list, 1, 10));
			Assert.True(Cell(list, 0, 9) > Cell(list, 1, 9));
			Assert.True(Cell(list, 2, 5) > Cell(list, 0, 5));
			// For the sharp image, 60 and 200 are the ground and disk greys and 140 is their
			// difference; columns 13 and 14 both bracket the 60-pixel diameter.
			Assert.Equal(60, Cell(list, 0, 11), 0);
			Assert.Equal(200, Cell(list, 0, 12), 0);
			Assert.Equal(140, Cell(list, 0, 6), 0);
			Assert.InRange(Cell(list, 0, 13), 59, 62);
			Assert.InRange(Cell(list, 0, 14), 59, 62);
			Assert.Equal("", list.Items[0].SubItems[2].Text);
			// Every grey once: the median and the grey that the brightest 5% reach.
			Assert.InRange(Cell(list, 3, 11), 127, 128);
			Assert.InRange(Cell(list, 3, 12), 243, 244);
		}, "Focus_Check");
	}
}
