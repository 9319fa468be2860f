/*
 * Saves the main window's state to a project file and reads it back in a new window: template tabs
 * and their text, the format table, the Excel format, which views are docked, and the window's
 * bounds. Console, Run and Menu wrap the clicks these tests repeat. The other tests check New, the
 * view menu's check marks, and the layout kept under config across restarts or when the layout
 * file is damaged.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ayuda.Common;
using Ayuda.Forms;
using Xunit;

namespace Ayuda.Tests
{
	public class ProjectTests
	{
		static string Console(int index)
		{
			// The first control of a console tab holds the text a run wrote for that tab.
			return Cache.ConsoleView.TabPages[index].Controls[0].Text;
		}

		static void Run(MainForm form)
		{
			// A run ends with a dialog, which is closed here.
			Ui.WithDialogs(delegate { Ui.Field<ToolStripButton>(form, "tsb_Run").PerformClick(); }, delegate(Form f) { f.Close(); });
		}

		static void Menu(MainForm form, int top, int item, params string[] files)
		{
			System.Action<Form>[] answers = new System.Action<Form>[files.Length];
			// Each file is copied into its own local before the delegate captures it; capturing
			// files[i] would read the loop variable after the loop has ended.
			for (int i = 0; i < files.Length; i++) { string file = files[i]; answers[i] = delegate(Form f) { Ui.ChooseFile(f, file); }; }
			Ui.WithDialogs(delegate { form.Menu.MenuItems[top].MenuItems[item].PerformClick(); }, answers);
		}

		[Fact]
		public void OpenRestoresTabsTemplatesFormatsLayoutAndPlace() { Ui.Run(delegate {
			string project = Path.GetFullPath("open-test.aya");
			File.Delete(project);
			MainForm form = Ui.Open();
			ExcelTests.Drop(form, ExcelTests.Book);
			TabControl tabs = Ui.Field<TabControl>(form, "tbc_format");
			// With this template, a run's output {user_name:String\}\n{age:\}\n shows that the
			// braces and backslash are kept and that an empty type gives nothing.
			tabs.TabPages[0].Controls[0].Text = "{$フィールド名:$オブジェクト型\\}\n";
			form.AddTabPage("upper");
			Cache.ConsoleView.AddTabPage("upper");
			tabs.TabPages[1].Controls[0].Text = "@Upper($フィールド名)\n";
			Cache.FormatView.Rows[1].Cells[1].Value = "String";
			Cache.ExcelFormat.StartRow = 5;
			// Toggles view item 2; the reopened window has to show it unchecked too.
			form.Menu.MenuItems[1].MenuItems[2].PerformClick();
			Ui.Field<DockingManagerExtender.DockingManagerExtender>(form, "dmx").DockingManager.HideContent(
				Ui.Field<DockingManagerExtender.DockingManagerExtender>(form, "dmx").DockingManager.Contents["sheet"]);
			// Bounds set before saving are compared with the reopened window's bounds.
			form.Bounds = new Rectangle(30, 40, 700, 500);
			Run(form);
			// Output kept from before saving is compared with a run in the reopened window.
			string first = Console(0), second = Console(1);
			// Menu 0, item 4 writes the project to the file given; 0, 1 below reads it.
			Menu(form, 0, 4, project);
			form.Close();

			form = Ui.Open();
			Menu(form, 0, 1, project);
			tabs = Ui.Field<TabControl>(form, "tbc_format");
			Assert.Equal(2, tabs.TabPages.Count);
			Assert.Equal("upper", tabs.TabPages[1].Text);
			Assert.Equal("@Upper($フィールド名)\n", tabs.TabPages[1].Controls[0].Text);
			Assert.Same(Cache.FormatSet, Cache.FormatView.DataSource);
			Assert.Equal("String", Cache.FormatSet.Tables[0].Rows[1][1]);
			Assert.Equal(5, Cache.ExcelFormat.StartRow);
			Assert.False(form.Menu.MenuItems[1].MenuItems[2].Checked);
			Assert.Equal(new Rectangle(30, 40, 700, 500), form.Bounds);
			// The workbook is dropped again before the run, as in the first window.
			ExcelTests.Drop(form, ExcelTests.Book);
			Run(form);
			Assert.Equal("{user_name:String\\}\n{age:\\}\n", Console(0));
			Assert.Equal(first, Console(0));
			Assert.Equal(second, Console(1));
			form.Close();
		}); }

		[Fact]
		public void SaveAsksForANameOnceAndSaveAsWritesAnotherFile() { Ui.Run(delegate {
			string first = Path.GetFullPath("save-test.aya"), second = Path.GetFullPath("save-as-test.aya"), third = Path.GetFullPath("save-new-test.aya");
			File.Delete(first);
			File.Delete(second);
			File.Delete(third);
			MainForm form = Ui.Open();
			Ui.Field<TabControl>(form, "tbc_format").TabPages[0].Controls[0].Text = "one";
			Menu(form, 0, 3, first);
			Ui.Field<TabControl>(form, "tbc_format").TabPages[0].Controls[0].Text = "two";
			// The second save is given no file, and the checks below show save-test.aya took the
			// text "two".
			Menu(form, 0, 3);
			Menu(form, 0, 4, second);
			// after 新規作成, save asks for a name again and leaves the last file as it was
			form.Menu.MenuItems[0].MenuItems[0].PerformClick();
			// third only takes the name asked for after New; the loop checks first and second.
			Menu(form, 0, 3, third);
			form.Close();
			// Both files hold the default tab name, the later text, the layout and place XML, and
			// a format whose PrimaryColumn is フィールド名.
			foreach (string file in new string[] { first, second }) {
				Ayuda.Items.ProfileItem profile = new Ayuda.Items.ProfileItem();
				profile.load(file);
				Assert.Equal("formatter", profile.TabNames[0]);
				Assert.Contains("two", (string)profile.Formatters[0]);
				Assert.Contains("Title=\"console\"", profile.WindowXml);
				Assert.Contains("<Width>", profile.MainFormXml);
				Ayuda.Items.ExcelFormatItem format = new Ayuda.Items.ExcelFormatItem();
				format.loadXml(profile.ExcelFormatItemXml);
				Assert.Equal("フィールド名", format.PrimaryColumn);
			}
		}); }

		[Fact]
		public void NewClearsTheWindowBackToOneTemplate() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			ExcelTests.Drop(form, ExcelTests.Book);
			form.AddTabPage("second");
			Cache.ConsoleView.AddTabPage("second");
			// 7 differs from the 4 that New is expected to restore.
			Cache.ExcelFormat.StartRow = 7;
			// the caret in the template box: Mono moves the focus off the removed page
			TabControl tabs = Ui.Field<TabControl>(form, "tbc_format");
			tabs.SelectedIndex = 1;
			Assert.True(tabs.TabPages[1].Controls[0].Focus());
			form.Menu.MenuItems[0].MenuItems[0].PerformClick();
			// Lets the messages posted while the focused page is removed run before the checks.
			Application.DoEvents();
			Assert.Equal(1, tabs.TabPages.Count);
			Assert.Equal(0, tabs.SelectedIndex);
			Assert.Equal("formatter", Cache.ConsoleView.TabPages[0].Text);
			Assert.Equal(1, Cache.ConsoleView.TabPages.Count);
			Assert.Empty(Cache.SheetView.Nodes);
			Assert.Empty(Ui.Field<ToolStripComboBox>(form, "tsc_sheet").Items);
			Assert.Empty(Cache.ItemView.Items);
			Assert.Equal(4, Cache.ExcelFormat.StartRow);
			form.Close();
		}); }

		[Fact]
		public void ViewMenuShortcutsAndCloseButtonsShowAndHideViewsWithCheckMarks() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			MenuItem view = form.Menu.MenuItems[1];
			// View item 7 clears all five marks and item 6 below sets them all; a hidden view has
			// no parent.
			view.MenuItems[7].PerformClick();
			for (int i = 0; i < 5; i++) { Assert.False(view.MenuItems[i].Checked); }
			Assert.Null(Cache.ItemView.Parent);
			view.MenuItems[0].PerformClick();
			Assert.True(view.MenuItems[0].Checked);
			Assert.NotNull(Cache.ItemView.Parent);
			Message msg = new Message();
			// Ctrl+Shift+O checks view item 4, the console, which the caption's close button then
			// clears.
			Ui.Call(form, "ProcessCmdKey", msg, Keys.Control | Keys.Shift | Keys.O);
			Assert.True(view.MenuItems[4].Checked);
			Control caption = Cache.ConsoleView.Parent.Controls[1];
			Ui.Call(caption.Controls[1], "OnClick", System.EventArgs.Empty);
			Assert.False(view.MenuItems[4].Checked);
			Assert.Null(Cache.ConsoleView.Parent);
			view.MenuItems[6].PerformClick();
			for (int i = 0; i < 5; i++) { Assert.True(view.MenuItems[i].Checked); }
			form.Close();
		}); }

		[Fact]
		public void LayoutAndPlaceComeBackAfterRestartAndABrokenLayoutShowsAll() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			form.Menu.MenuItems[1].MenuItems[6].PerformClick();
			// Closes the function view from its caption's second control; after the restart view
			// item 1 stays clear.
			Ui.Call(Cache.FunctionView.Parent.Controls[1].Controls[1], "OnClick", System.EventArgs.Empty);
			form.Bounds = new Rectangle(50, 60, 640, 480);
			form.Close();
			form = Ui.Open();
			Assert.False(form.Menu.MenuItems[1].MenuItems[1].Checked);
			Assert.True(form.Menu.MenuItems[1].MenuItems[0].Checked);
			Assert.Equal(new Rectangle(50, 60, 640, 480), form.Bounds);
			form.Close();
			// A damaged layout file makes the next window show every view.
			File.WriteAllText("config/window.xml", "<broken");
			form = Ui.Open();
			for (int i = 0; i < 5; i++) { Assert.True(form.Menu.MenuItems[1].MenuItems[i].Checked); }
			form.Close();
		}); }
	}
}
