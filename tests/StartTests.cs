using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class StartTests
{
	// Runs the program's start with these arguments, hands the form it opens to check while it
	// is on screen, then closes it.
	internal static void Start(Action<Form> check, params string[] args)
	{
		Form shown = null;
		Exception failure = null;
		EventHandler idle = null;
		idle = (s, e) =>
		{
			Application.Idle -= idle;
			shown = Application.OpenForms.Cast<Form>().Last();
			try { check(shown); } catch (Exception x) { failure = x; }
			if (!shown.IsDisposed)
				shown.Close();
		};
		Application.Idle += idle;
		Module1.Main(args);
		Assert.NotNull(shown);
		if (failure != null)
			throw failure;
	}

	// Hands the next form that opens, of a type whose name holds kind, to answer.
	static void OnNextForm(string kind, Action<Form> answer)
	{
		EventHandler idle = null;
		idle = (s, e) =>
		{
			Form form = Application.OpenForms.Cast<Form>().Last();
			if (!form.GetType().FullName.Contains(kind))
				return;
			Application.Idle -= idle;
			answer(form);
		};
		Application.Idle += idle;
	}

	// Answers the next file dialog that opens with this file name and its Save or Open button.
	// The file's folder should hold no images: Mono's dialog can hang closing while it makes
	// thumbnails. It opens in the desktop folder, which must exist, as on Windows.
	internal static void AcceptFileDialog(string fileName)
	{
		System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
		OnNextForm("DialogForm", dialog =>
		{
			dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
			dialog.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
		});
	}

	// Answers the next message box with OK and gives its caption.
	internal static Func<string> AnswerMessageBox()
	{
		string caption = null;
		OnNextForm("MessageBox", box =>
		{
			caption = box.Text;
			box.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
		});
		return () => caption;
	}

	internal static T Find<T>(Control parent, string name) where T : Control =>
		(T)parent.Controls.Find(name, true).Single();

	[Theory]
	[InlineData("AF_Setup", "Auto-Focus Module Setup")]
	[InlineData("Focus_Check", "Focus_Check")]
	[InlineData("Form_FiberID", "Fiber ID Barcode Setup")]
	[InlineData("Form_Scope_Profile", "Scope Profile")]
	[InlineData("Form_SysConfig", "File & Directory Configuration")]
	[InlineData("Load_Video", "Open Video File")]
	public void Start_OpensTheNamedForm(string name, string title)
	{
		Start(form =>
		{
			Assert.Equal("WinFormsApp." + name, form.GetType().FullName);
			Assert.True(form.Visible);
			Assert.Equal(title, form.Text);
		}, name);
	}

	[Fact]
	public void Start_WithNoName_OpensSetupWithItsMenusAndModes()
	{
		Start(form =>
		{
			Assert.Equal("Form_Setup2", form.Name);
			var menus = form.Controls.OfType<MenuStrip>().ToList();
			Assert.Equal(2, menus.Count);
			foreach (MenuStrip menu in menus)
			{
				var options = (ToolStripMenuItem)menu.Items[0];
				Assert.Equal("Options", options.Text);
				Assert.Contains(options.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "FiberID Barcode Setup");
				Assert.Equal("Mode:", menu.Items[1].Text);
				Assert.Equal(new[] { "Basic", "Advanced", "Reader" }, ((ToolStripComboBox)menu.Items[2]).Items.Cast<string>());
			}
		});
	}

	[Fact]
	public void AFSetup_DualExposureToggles_ConnectedIsDisabled()
	{
		Start(form =>
		{
			var dual = Find<CheckBox>(form, "chk_AF_dual_exposure");
			bool before = dual.Checked;
			dual.Checked = !before;
			Assert.NotEqual(before, dual.Checked);
			Assert.False(Find<CheckBox>(form, "chk_AF_connected").Enabled);
		}, "AF_Setup");
	}
}
