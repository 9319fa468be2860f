/*
 * Starts the main window and checks its first look, the text of the help and version dialogs, and
 * that Exit writes the layout and window place under config.
 */
using System.IO;
using System.Windows.Forms;
using Ayuda.Forms;
using Xunit;

namespace Ayuda.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowOpensWithViewsDockedAndChecked() { Ui.Run(delegate {
			// Removing config means no saved layout, so the window shows its defaults.
			if (Directory.Exists("config")) { Directory.Delete("config", true); }
			MainForm form = Ui.Open();
			Assert.Equal("Ayuda", form.Text);
			TabControl tabs = Ui.Field<TabControl>(form, "tbc_format");
			Assert.Equal("formatter", tabs.TabPages[0].Text);
			MenuItem view = form.Menu.MenuItems[1];
			// The item's text is the failure message, naming the view that isn't checked.
			for (int i = 0; i < 5; i++) { Assert.True(view.MenuItems[i].Checked, view.MenuItems[i].Text); }
			Assert.Same(form, Cache.ConsoleView.Parent.Parent);
			form.Close();
		}); }

		[Fact]
		public void HelpAndVersionDialogsShowTheirText() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			MenuItem help = form.Menu.MenuItems[3];
			string helpText = null, versionText = null;
			Ui.WithDialogs(delegate { help.MenuItems[0].PerformClick(); },
				delegate(Form f) { helpText = Ui.Find<TextBox>(f).Text; f.Close(); });
			Ui.WithDialogs(delegate { help.MenuItems[1].PerformClick(); },
				delegate(Form f) { versionText = f.Controls[2].Text + " " + f.Controls[1].Text; f.Close(); });
			Assert.Contains("@Upper()", helpText);
			Assert.Contains("Ayuda Version ", versionText);
			form.Close();
		}); }

		[Fact]
		public void ExitWritesLayoutAndFormPlace() { Ui.Run(delegate {
			if (Directory.Exists("config")) { Directory.Delete("config", true); }
			MainForm form = Ui.Open();
			// Menu 0, item 8 disposes the form and writes both files read below.
			form.Menu.MenuItems[0].MenuItems[8].PerformClick();
			Assert.True(form.IsDisposed);
			Assert.Contains("Title=\"console\" Visible=\"True\"", File.ReadAllText("config/window.xml"));
			Assert.Contains("<Width>", File.ReadAllText("config/mainForm.xml"));
		}); }
	}
}
