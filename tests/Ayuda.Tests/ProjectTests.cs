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
			return Cache.ConsoleView.TabPages[index].Controls[0].Text;
		}

		static void Run(MainForm form)
		{
			Ui.WithDialogs(delegate { Ui.Field<ToolStripButton>(form, "tsb_Run").PerformClick(); }, delegate(Form f) { f.Close(); });
		}

		static void Menu(MainForm form, int top, int item, params string[] files)
		{
			System.Action<Form>[] answers = new System.Action<Form>[files.Length];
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
			tabs.TabPages[0].Controls[0].Text = "{$フィールド名:$オブジェクト型\\}\n";
			form.AddTabPage("upper");
			Cache.ConsoleView.AddTabPage("upper");
			tabs.TabPages[1].Controls[0].Text = "@Upper($フィールド名)\n";
			Cache.FormatView.Rows[1].Cells[1].Value = "String";
			Cache.ExcelFormat.StartRow = 5;
			form.Menu.MenuItems[1].MenuItems[2].PerformClick();
			Ui.Field<DockingManagerExtender.DockingManagerExtender>(form, "dmx").DockingManager.HideContent(
				Ui.Field<DockingManagerExtender.DockingManagerExtender>(form, "dmx").DockingManager.Contents["sheet"]);
			form.Bounds = new Rectangle(30, 40, 700, 500);
			Run(form);
			string first = Console(0), second = Console(1);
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
			ExcelTests.Drop(form, ExcelTests.Book);
			Run(form);
			Assert.Equal("{user_name:String\\}\n{age:\\}\n", Console(0));
			Assert.Equal(first, Console(0));
			Assert.Equal(second, Console(1));
			form.Close();
		}); }
	}
}
