/*
 * Exercises the template boxes of the main window: paired template and console tabs, inserting
 * items and functions at the caret, typing and caret moves sent as window messages, colouring, the
 * run that fills console tabs, the format grid's column menu, and the function evaluator. Tabs on
 * tbc_format and Cache.ConsoleView are expected to stay in step, with the same names in the same
 * order. Most tests drop book.xls first, so the items and key rows come from that workbook.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Ayuda.Common;
using Ayuda.Forms;
using Xunit;

namespace Ayuda.Tests
{
	public class TemplateTests
	{
		static FormatBox Template(MainForm form, int index)
		{
			// Each template tab holds its FormatBox as its first control.
			return (FormatBox)Ui.Field<TabControl>(form, "tbc_format").TabPages[index].Controls[0];
		}

		static string Names(TabControl tabs)
		{
			// Each name ends with ";", so two tabs give "formatter;a;" and no tabs give "".
			string names = "";
			foreach (TabPage tp in tabs.TabPages) { names += tp.Text + ";"; }
			return names;
		}

		/// <summary>Clicks an item of the tab context menu as if it was opened on the template tabs.</summary>
		static void TabMenu(MainForm form, int item)
		{
			ContextMenu menu = Ui.Field<ContextMenu>(form, "cmu_tabControl");
			// Reflection stores tbc_format in ContextMenu's private src_control field, so the
			// items act on the template tabs without the menu ever being shown.
			typeof(ContextMenu).GetField("src_control", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu, Ui.Field<TabControl>(form, "tbc_format"));
			menu.MenuItems[item].PerformClick();
		}

		static Action<Form> Name(string name)
		{
			// The handler fills the name dialog's only text box and presses its accept button.
			return delegate(Form f) { Ui.Find<TextBox>(f).Text = name; ((Button)f.AcceptButton).PerformClick(); };
		}

		[Fact]
		public void TabMenuAddsRenamesAndDeletesTemplateAndConsoleTabsInPairs() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			TabControl tabs = Ui.Field<TabControl>(form, "tbc_format");
			string refused = null;
			Ui.WithDialogs(delegate { TabMenu(form, 0); },
				Name(" "), delegate(Form f) { refused = f.Text; f.Close(); }, Name("a"));
			Assert.Equal(MessageConst.TITLE_INPUT_ERR, refused);
			Ui.WithDialogs(delegate { TabMenu(form, 0); }, Name("b"));
			Assert.Equal("formatter;a;b;", Names(tabs));
			Assert.Equal("formatter;a;b;", Names(Cache.ConsoleView));

			tabs.SelectedIndex = 1;
			// Item 1 renames the selected tab, and the console tab at the same index takes the
			// same name.
			Ui.WithDialogs(delegate { TabMenu(form, 1); }, Name("renamed"));
			Assert.Equal("formatter;renamed;b;", Names(Cache.ConsoleView));

			tabs.SelectedIndex = 2;
			// Item 2 deletes the selected tab and its console tab; the two further deletes still
			// leave formatter, so the last tab stays.
			TabMenu(form, 2);
			Assert.Equal("formatter;renamed;", Names(tabs));
			Assert.Equal("formatter;renamed;", Names(Cache.ConsoleView));
			TabMenu(form, 2);
			TabMenu(form, 2);
			Assert.Equal("formatter;", Names(Cache.ConsoleView));
			form.Close();
		}); }

		[Fact]
		public void DeletingTheSelectedTabShowsTheNextTemplateAndRunWritesToItsConsoleTab() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			ExcelTests.Drop(form, ExcelTests.Book);
			TabControl tabs = Ui.Field<TabControl>(form, "tbc_format");
			Ui.WithDialogs(delegate { TabMenu(form, 0); }, Name("detail"));
			tabs.SelectedIndex = 1;
			Template(form, 1).Text = "$フィールド名\n";
			tabs.SelectedIndex = 0;
			Cache.ConsoleView.SelectedIndex = 0;
			// Deleting the selected first tab leaves detail, whose box and console box both have
			// to be visible.
			TabMenu(form, 2);
			Assert.Equal("detail;", Names(tabs));
			Assert.True(Template(form, 0).Visible);
			Assert.True(Cache.ConsoleView.TabPages[0].Controls[0].Visible);
			Ui.WithDialogs(delegate { Ui.Field<ToolStripButton>(form, "tsb_Run").PerformClick(); }, delegate(Form f) { f.Close(); });
			Assert.Equal("user_id\nuser_name\nage\n", Cache.ConsoleView.TabPages[0].Controls[0].Text);
			form.Close();
		}); }

		/// <summary>Types into the box as the keyboard does: a key message for each character, each followed by the paint that recolours the text.</summary>
		static void Type(FormatBox box, string text)
		{
			foreach (char c in text) {
				// Each character goes to WndProc as wParam, and a newline is sent as a carriage
				// return; the refresh and DoEvents after it let the recolouring paint run before
				// the next character.
				Ui.Call(box, "WndProc", Message.Create(box.Handle, 0x0102, (IntPtr)(c == '\n' ? '\r' : c), IntPtr.Zero));
				box.Refresh();
				Application.DoEvents();
			}
		}

		/// <summary>Clicks the box with the mouse at a point.</summary>
		static void Click(FormatBox box, int x, int y)
		{
			// y goes in the high 16 bits and x in the low, e.g. (30, 5) packs to 0x5001E.
			IntPtr at = (IntPtr)((y << 16) | x);
			Ui.Call(box, "WndProc", Message.Create(box.Handle, 0x0201, (IntPtr)1, at));
			Ui.Call(box, "WndProc", Message.Create(box.Handle, 0x0202, IntPtr.Zero, at));
		}

		/// <summary>Presses a key in the box, as the keyboard does.</summary>
		static void Key(FormatBox box, Keys key)
		{
			// The key code goes as wParam, with lParam zero.
			Ui.Call(box, "WndProc", Message.Create(box.Handle, 0x0100, (IntPtr)(int)key, IntPtr.Zero));
		}

		[Fact]
		public void DoubleClickInsertsItemOrFunctionAtTheCaretAndTypingGoesWhereTheCaretIs() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			ExcelTests.Drop(form, ExcelTests.Book);
			FormatBox box = Template(form, 0);
			box.Text = "ab";
			box.Select(1, 0);
			Cache.ItemView.Items[0].Selected = true;
			Ui.Call(Cache.ItemView, "OnDoubleClick", EventArgs.Empty);
			// $内容 is 3 characters, so the caret moves from 1 to 4; @Upper() adds 8 more, to 12.
			Assert.Equal("a$内容b", box.Text);
			Assert.Equal(4, box.SelectionStart);
			Cache.FunctionView.Items[0].Selected = true;
			Ui.Call(Cache.FunctionView, "OnDoubleClick", EventArgs.Empty);
			Assert.Equal("a$内容@Upper()b", box.Text);
			Assert.Equal(12, box.SelectionStart);

			form.Size = new Size(1000, 700);
			box.Text = "";
			Type(box, "@Upper(");
			Cache.ItemView.Items[Cache.ItemView.Items.IndexOfKey("$フィールド名")].Selected = true;
			// Inserted between the typed "(" and the ")" typed next, giving @Upper($フィールド名).
			Ui.Call(Cache.ItemView, "OnDoubleClick", EventArgs.Empty);
			Type(box, ") end\nline2");
			// right of each line's end
			Point end1 = box.GetPositionFromCharIndex(box.GetFirstCharIndexFromLine(1) - 1);
			Click(box, end1.X + 20, end1.Y + 3);
			Type(box, "XY");
			Point end2 = box.GetPositionFromCharIndex(box.TextLength - 1);
			Click(box, end2.X + 20, end2.Y + 3);
			Type(box, "!");
			Point middle = box.GetPositionFromCharIndex(box.GetFirstCharIndexFromLine(1) + 1);
			Click(box, middle.X, middle.Y + 3);
			Type(box, "-");
			Assert.Equal("@Upper($フィールド名) endXY\nl-ine2!", box.Text);
			Point end3 = box.GetPositionFromCharIndex(box.TextLength - 1);
			Click(box, end3.X + 20, end3.Y + 3);
			Type(box, " is a longer line and more more text\nlast\nend");
			// Up and Down onto a shorter line
			Point longer = box.GetPositionFromCharIndex(box.GetFirstCharIndexFromLine(2) - 1);
			Click(box, longer.X + 20, longer.Y + 3);
			Key(box, Keys.Up);
			Type(box, "U");
			Key(box, Keys.Down);
			Key(box, Keys.End);
			Key(box, Keys.Down);
			Type(box, "V");
			Assert.Equal("@Upper($フィールド名) endXYU\nl-ine2! is a longer line and more more text\nlastV\nend", box.Text);
			Key(box, Keys.PageUp);
			Assert.Equal(0, box.GetLineFromCharIndex(box.SelectionStart));
			Ui.WithDialogs(delegate { Ui.Field<ToolStripButton>(form, "tsb_Run").PerformClick(); }, delegate(Form f) { f.Close(); });
			// One copy of the template per key row, with @Upper applied to that row's name.
			Assert.Equal("USER_ID endXYU\nl-ine2! is a longer line and more more text\nlastV\nendUSER_NAME endXYU\nl-ine2! is a longer line and more more text\nlastV\nendAGE endXYU\nl-ine2! is a longer line and more more text\nlastV\nend", Cache.ConsoleView.TabPages[0].Controls[0].Text);
			// after the dialog a click gives the box the keyboard again
			Click(box, longer.X, longer.Y + 3);
			Assert.True(box.Focused);
			form.Close();
		}); }

		[Fact]
		public void ItemsAndFunctionsAreDrawnInTheirColoursWhenTheTextChanges() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			ExcelTests.Drop(form, ExcelTests.Book);
			FormatBox box = Template(form, 0);
			box.Text = "x @Upper($内容)";
			box.Refresh();
			Application.DoEvents();
			box.Select(0, 1);
			// In "x @Upper($内容)" index 0 is x (black), index 3 is U inside the function (blue),
			// and index 10 is 内 inside the item (red).
			Assert.Equal(Color.Black.ToArgb(), box.SelectionColor.ToArgb());
			box.Select(3, 1);
			Assert.Equal(Color.Blue.ToArgb(), box.SelectionColor.ToArgb());
			box.Select(10, 1);
			Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
			// a word far down a long text is coloured at once, without searching again from each step of its length
			box.Text = new string('x', 10000).Replace(new string('x', 50), new string('x', 49) + "\n") + " @Upper($内容)";
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			box.Refresh();
			Application.DoEvents();
			Assert.InRange(watch.ElapsedMilliseconds, 0, 500);
			box.Select(10008, 1);
			Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
			// the colour table of the options is saved to the file chosen
			string saved = System.IO.Path.GetFullPath("emphasis-test.xml");
			System.IO.File.Delete(saved);
			Ui.WithDialogs(delegate { form.Menu.MenuItems[2].MenuItems[1].PerformClick(); }, delegate(Form dlg) {
				// The save button sits on the pnl_emphasis panel; the saved file has to contain
				// @関数名.
				Ui.WithDialogs(delegate { Ui.Field<Button>(Ui.Field<Control>(dlg, "pnl_emphasis"), "cmdSave").PerformClick(); }, delegate(Form f) { Ui.ChooseFile(f, saved); });
				dlg.Close();
			});
			Assert.Contains("@関数名", System.IO.File.ReadAllText(saved));
			form.Close();
		}); }

		[Fact]
		public void RunWritesOneLinePerKeyRowIntoTheConsoleTabs() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			ToolStripButton run = Ui.Field<ToolStripButton>(form, "tsb_Run");
			// A run with no workbook loaded comes first, and nothing is asserted about it.
			Ui.WithDialogs(delegate { run.PerformClick(); });
			ExcelTests.Drop(form, ExcelTests.Book);
			Template(form, 0).Text = "$フィールド名 $データ型;\n";
			form.AddTabPage("functions");
			Cache.ConsoleView.AddTabPage("functions");
			Template(form, 1).Text = "@Upper($フィールド名) @TitleCase(@Lower($フィールド名))\n";
			form.AddTabPage("format");
			Cache.ConsoleView.AddTabPage("format");
			Template(form, 2).Text = "$フィールド名:$オブジェクト型\n";
			// Only user_id gets a type, so the third tab shows Integer for it and nothing for the
			// others.
			Cache.FormatView.Rows[0].Cells[1].Value = "Integer";
			string message = null;
			Ui.WithDialogs(delegate { run.PerformClick(); }, delegate(Form f) { message = f.Text; f.Close(); });
			Assert.Equal("完了", message);
			Assert.Equal("user_id int;\nuser_name varchar;\nage 3;\n", Cache.ConsoleView.TabPages[0].Controls[0].Text);
			// @Lower runs inside @TitleCase, so USER_ID's name becomes user_id and then User_Id.
			Assert.Equal("USER_ID User_Id\nUSER_NAME User_Name\nAGE Age\n", Cache.ConsoleView.TabPages[1].Controls[0].Text);
			Assert.Equal("user_id:Integer\nuser_name:\nage:\n", Cache.ConsoleView.TabPages[2].Controls[0].Text);
			form.Close();
		}); }

		/// <summary>A right click on a column header, which under Mono also sorts the grid by that column.</summary>
		static void HeaderRightClick(DataGridView view, Rectangle header)
		{
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Right, 1, header.X + 5, header.Y + 5, 0);
			// The move places the pointer over the header before the click.
			Ui.Call(view, "OnMouseMove", e);
			Ui.Call(view, "OnMouseClick", e);
		}

		/// <summary>Types a value into a cell of the first row and presses Enter, which takes it and moves down.</summary>
		static void Edit(DataGridView view, int column, string text, string columnName)
		{
			view.CurrentCell = view.Rows[0].Cells[column];
			// Enter commits the text and moves down to row 1; the table row is then found by its
			// key, because a header click may have sorted the grid.
			view.BeginEdit(true);
			view.EditingControl.Text = text;
			Ui.Call(view, "ProcessDialogKey", Keys.Enter);
			Assert.Equal(1, view.CurrentCell.RowIndex);
			Assert.Equal(text, Cache.FormatSet.Tables[0].Rows.Find(view.Rows[0].Cells[0].Value)[columnName]);
		}

		[Fact]
		public void FormatViewMenuChangesColumnsAndTheItemViewFollows() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			ExcelTests.Drop(form, ExcelTests.Book);
			DataGridView view = Cache.FormatView;
			ContextMenuStrip menu = Ui.Field<ContextMenuStrip>(view, "cms_dataGrid");
			string error = null, offered = null;
			Action<Form> refuse = delegate(Form f) { error = f.Text; f.Close(); };
			Ui.WithDialogs(delegate { menu.Items[0].PerformClick(); }, Name("aaa"));
			Assert.True(Cache.ItemView.Items.ContainsKey("$aaa"));
			// Adding aaa a second time is refused with TITLE_SYSTEM_ERR, and the grid keeps 6
			// columns.
			Ui.WithDialogs(delegate { menu.Items[0].PerformClick(); }, Name("aaa"), refuse);
			Assert.Equal(MessageConst.TITLE_SYSTEM_ERR, error);
			Assert.Equal(6, view.Columns.Count);
			Rectangle header = view.GetCellDisplayRectangle(5, -1, false);
			HeaderRightClick(view, header);
			// Renaming offers the clicked column's current name, aaa.
			Ui.WithDialogs(delegate { menu.Items[2].PerformClick(); }, delegate(Form f) { offered = Ui.Find<TextBox>(f).Text; Name("test")(f); });
			Assert.Equal("aaa", offered);
			Assert.Equal("test", Cache.FormatSet.Tables[0].Columns[5].ColumnName);
			Assert.Equal("test", view.Columns[5].HeaderText);
			Edit(view, 5, "T1", "test");
			Assert.True(Cache.ItemView.Items.ContainsKey("$test") && !Cache.ItemView.Items.ContainsKey("$aaa"));
			error = null;
			// A name that is already a column, 初期値, is refused, and the header stays test.
			Ui.WithDialogs(delegate { menu.Items[2].PerformClick(); }, Name("初期値"), refuse);
			Assert.Equal(MessageConst.TITLE_SYSTEM_ERR, error);
			Assert.Equal("test", view.Columns[5].HeaderText);
			header = view.GetCellDisplayRectangle(0, -1, false);
			// Column 0 is targeted by a move alone, and deleting it is refused.
			Ui.Call(view, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, header.X + 5, header.Y + 5, 0));
			error = null;
			Ui.WithDialogs(delegate { menu.Items[1].PerformClick(); }, refuse);
			Assert.Equal(MessageConst.TITLE_SYSTEM_ERR, error);
			Assert.Equal(6, view.Columns.Count);
			header = view.GetCellDisplayRectangle(5, -1, false);
			HeaderRightClick(view, header);
			// Deleting column 5 removes it from both the table and the grid, and $test leaves the
			// item view.
			menu.Items[1].PerformClick();
			Assert.Equal(5, Cache.FormatSet.Tables[0].Columns.Count);
			Assert.Equal(5, view.Columns.Count);
			Edit(view, 4, "T2", "初期値");
			Assert.False(Cache.ItemView.Items.ContainsKey("$test"));
			form.Close();
		}); }

		[Fact]
		public void FunctionCallsAreEvaluatedInnermostFirstAndEachOne() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			// The innermost call runs first: @Lower(AbC) gives abc, then @Upper gives ABC. Calls
			// side by side are each evaluated, inner parentheses in an argument are kept, and an
			// unclosed call is returned unchanged.
			Assert.Equal("ABC", Ui.Call(form, "functionRun", "@Upper(@Lower(AbC))"));
			Assert.Equal("A b C D", Ui.Call(form, "functionRun", "@Upper(a) @Lower(B) @TitleCase(c d)"));
			Assert.Equal("(A)B", Ui.Call(form, "functionRun", "@Upper((a)b)"));
			Assert.Equal("@Upper(a", Ui.Call(form, "functionRun", "@Upper(a"));
			form.Close();
		}); }
	}
}
