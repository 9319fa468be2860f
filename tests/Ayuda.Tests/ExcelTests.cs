/*
 * Drives the main window and the format dialog against data/book.xls, then checks the sheet tree,
 * the sheet combo box, the format table, the item list and the format stored in Cache.ExcelFormat.
 * The helpers pass a handler or method name, with the arguments a real event carries, to Ui.Call.
 * Shows and Ticked judge what is painted by copying screen pixels, so those checks need the window
 * shown and painted. Keys reads the first column of Cache.FormatSet's first table, so it reflects
 * the format in force at the last read or drop.
 */
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ayuda.Common;
using Ayuda.Forms;
using Xunit;

namespace Ayuda.Tests
{
	public class ExcelTests
	{
		/// <summary>
		/// Resolved once against the working directory when the type is initialised; LibraryTests
		/// and ProjectTests reuse it, so changing this workbook changes their expected values too.
		/// </summary>
		public static readonly string Book = Path.GetFullPath("data/book.xls");

		/// <summary>
		/// A drop carries a data object holding one path under the FileDrop format, Copy as the
		/// allowed effect and None as the current one, with the form as sender.
		/// </summary>
		internal static void Drop(MainForm form, string path)
		{
			Ui.Call(form, "Form_DragDrop", form, new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None));
		}

		internal static string Keys()
		{
			// The typed ToArray below requires every key to be a string; a DBNull or numeric key
			// would throw instead of joining, e.g. keys user_id and age give "user_id,age".
			ArrayList keys = new ArrayList();
			foreach (DataRow dr in Cache.FormatSet.Tables[0].Rows) { keys.Add(dr[0]); }
			return string.Join(",", (string[])keys.ToArray(typeof(string)));
		}

		/// <summary>Clicks the 使用する box of a row twice, as a user does: the first click selects the cell, the second changes it.</summary>
		static void Tick(DataGrid grid, int row)
		{
			// Column 2 is the 使用する box; aiming at the cell's centre keeps the click inside the
			// cell whatever the row height.
			Rectangle cell = grid.GetCellBounds(row, 2);
			MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
			for (int i = 0; i < 2; i++) { Ui.Call(grid, "OnMouseDown", click); Ui.Call(grid, "OnMouseUp", click); }
		}

		/// <summary>Clicks a button of the dialog: it takes the focus, which ends the grid's edit, then acts.</summary>
		static void Press(Form dlg, string name)
		{
			Button button = Ui.Field<Button>(dlg, name);
			button.Focus();
			button.PerformClick();
		}

		/// <summary>Whether the screen shows a pixel darker than the given brightness in an area of a control.</summary>
		static bool Dark(Control control, Rectangle area, float below)
		{
			// Refresh paints now, so the screen copy sees the control's current state and not a
			// paint still pending.
			control.Refresh();
			using (Bitmap shot = new Bitmap(area.Width, area.Height))
			using (Graphics g = Graphics.FromImage(shot)) {
				// CopyFromScreen reads real screen pixels at the area's screen position, so
				// another window over the control would change the answer.
				g.CopyFromScreen(control.PointToScreen(area.Location), Point.Empty, area.Size);
				for (int x = 0; x < area.Width; x++) {
					// Brightness runs from 0 for black to 1 for white; the scan stops at the first
					// pixel below the threshold.
					for (int y = 0; y < area.Height; y++) { if (shot.GetPixel(x, y).GetBrightness() < below) { return true; } }
				}
			}
			return false;
		}

		/// <summary>Whether the spinner draws its number where it can be seen (left of its arrows).</summary>
		static bool Shows(NumericUpDown spinner, string text)
		{
			Assert.Equal(text, spinner.Text);
			// Skips a 2-pixel border and 22 pixels of arrows on the right, e.g. a 120x20 spinner
			// is scanned over 98x16 pixels from (2,2).
			return Dark(spinner, new Rectangle(2, 2, spinner.Width - 22, spinner.Height - 4), 0.3f);
		}

		/// <summary>Whether the screen shows a tick in the 使用する box of a row.</summary>
		static bool Ticked(DataGrid grid, int row)
		{
			// Scans the whole cell at 0.15, stricter than the 0.3 used for spinner text.
			return Dark(grid, grid.GetCellBounds(row, 2), 0.15f);
		}

		[Fact]
		public void FileMenuReadsWorkbookIntoViews() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			FormatBox box = (FormatBox)Ui.Field<TabControl>(form, "tbc_format").TabPages[0].Controls[0];
			// Set before the read so the colour check at the end sees whether the read recolours
			// text already in the box.
			box.Text = "x $データ型";
			Ui.WithDialogs(delegate { form.Menu.MenuItems[0].MenuItems[6].PerformClick(); },
				delegate(Form f) { Ui.ChooseFile(f, Book); });
			TreeNode root = Cache.SheetView.Nodes[0];
			Assert.Equal("book.xls", root.Text);
			// Sheet names keep the provider's form: a trailing $, and quotes around a name with a
			// space.
			Assert.Equal("Sheet1$", root.Nodes[0].Text);
			Assert.Equal("'My Sheet$'", root.Nodes[1].Text);
			ToolStripComboBox sheets = Ui.Field<ToolStripComboBox>(form, "tsc_sheet");
			Assert.Equal(2, sheets.Items.Count);
			Assert.Equal("Sheet1$", sheets.Text);
			// One format row per column of the first sheet, keyed by column name in sheet order.
			Assert.Equal("user_id,user_name,age,dept_code", Keys());
			Assert.Same(Cache.FormatSet, Cache.FormatView.DataSource);
			Assert.Equal(7, Cache.ItemView.Items.Count);
			Assert.True(Cache.ItemView.Items.ContainsKey("$フィールド名") && Cache.ItemView.Items.ContainsKey("$初期値"));
			// In "x $データ型" the item covers indices 2 to 6, so index 3 is デ, inside the item.
			box.Select(3, 1);
			Assert.Equal(ColorTranslator.FromHtml("#FF0000").ToArgb(), box.SelectionColor.ToArgb());
			form.Close();
		}); }

		[Fact]
		public void DroppedWorkbookOfAnyCaseReplacesSheetsAndKeepsTabsAndFormats() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			// An upper-case .XLS name is accepted and the effect becomes Copy.
			DragEventArgs enter = new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { "DATA.XLS" }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
			Ui.Call(form, "Form_DragEnter", form, enter);
			Assert.Equal(DragDropEffects.Copy, enter.Effect);
			// An .xlsx name is refused, taking the effect from Copy back to None.
			enter = new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { "data.xlsx" }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
			Ui.Call(form, "Form_DragEnter", form, enter);
			Assert.Equal(DragDropEffects.None, enter.Effect);

			Drop(form, Book);
			// An added tab and an edited type for user_id (row 0, column 1) before the next drop
			// show what a drop keeps.
			form.AddTabPage("second");
			Cache.FormatSet.Tables[0].Rows[0][1] = "Integer";
			Drop(form, Path.GetFullPath("data/BOOK2.XLS"));
			Assert.Equal("BOOK2.XLS", Cache.SheetView.Nodes[0].Text);
			Assert.Equal(1, Cache.SheetView.Nodes[0].Nodes.Count);
			Assert.Equal(1, Ui.Field<ToolStripComboBox>(form, "tsc_sheet").Items.Count);
			Assert.Equal(2, Ui.Field<TabControl>(form, "tbc_format").TabPages.Count);
			// BOOK2.XLS adds created_at, yet user_id keeps the Integer set before the drop.
			Assert.Equal("user_id,user_name,age,dept_code,created_at", Keys());
			Assert.Equal("Integer", Cache.FormatSet.Tables[0].Rows[0][1]);

			// the root node (the file) can't be selected, a sheet can
			Cache.SheetView.SelectedNode = Cache.SheetView.Nodes[0];
			Assert.Null(Cache.SheetView.SelectedNode);
			Cache.SheetView.SelectedNode = Cache.SheetView.Nodes[0].Nodes[0];
			Assert.Equal("Other$", Cache.SheetView.SelectedNode.Text);
			form.Close();
		}); }

		[Fact]
		public void FormatDialogReadsRowsStoresSavesAndOpensTheFormat() { Ui.Run(delegate {
			MainForm form = Ui.Open();
			// Deleted first, so only the save below can produce the file the second dialog opens.
			string xml = Path.GetFullPath("format-test.xml");
			File.Delete(xml);
			MenuItem setting = form.Menu.MenuItems[2].MenuItems[0];
			Ui.WithDialogs(delegate { setting.PerformClick(); }, delegate(Form dlg) {
				// cancelling the sheet choice reads nothing
				Ui.WithDialogs(delegate { Ui.Field<Button>(dlg, "cmd_read").PerformClick(); },
					delegate(Form f) { Ui.ChooseFile(f, Book); },
					delegate(Form f) { f.CancelButton.PerformClick(); });
				Ui.WithDialogs(delegate { Ui.Field<Button>(dlg, "cmd_read").PerformClick(); },
					delegate(Form f) { Ui.ChooseFile(f, Book); },
					delegate(Form f) { Ui.Find<ListBox>(f).SelectedIndex = 1; ((Button)f.AcceptButton).PerformClick(); });
				NumericUpDown nowRow = Ui.Field<NumericUpDown>(dlg, "nupNowRow");
				DataTable rows = Ui.Field<DataSet>(dlg, "setting").Tables[0];
				DataGrid grid = Ui.Field<DataGrid>(dlg, "dgd_setting");
				// the first read, with the spinner still at 0, shows the sheet's columns, not the cached format
				Assert.Equal("F3", rows.Rows[2][1]);
				nowRow.Value = nowRow.Maximum;
				Assert.Equal("ユーザーID", rows.Rows[2][1]);
				nowRow.Value = 0;
				Assert.Equal("F3", rows.Rows[2][1]);
				// Four steps of the up arrow, as a user clicks, reach sheet row 4, where the third
				// column reads 内容.
				for (int i = 0; i < 4; i++) { nowRow.UpButton(); }
				Assert.Equal("内容", rows.Rows[2][1]);
				Assert.True(Shows(nowRow, "4"));
				// Ticks rows 2, 3 and 4, which come back after OK as ColumnIndexs 2, 3, 4.
				for (int i = 2; i <= 4; i++) { Tick(grid, i); }
				Ui.Field<ComboBox>(dlg, "cbo_PrimaryKey").SelectedIndex = 3;
				NumericUpDown startRow = Ui.Field<NumericUpDown>(dlg, "nupStartRow");
				// One step up from the start row gives 5, the StartRow asserted after OK.
				startRow.UpButton();
				Assert.True(Shows(startRow, "5"));
				Press(dlg, "cmd_apply");
				// Writes the applied format to format-test.xml, which the second and third dialogs
				// open.
				Ui.WithDialogs(delegate { Ui.Field<Button>(dlg, "cmd_save").PerformClick(); },
					delegate(Form f) { Ui.ChooseFile(f, xml); });
				Ui.Field<Button>(dlg, "cmd_ok").PerformClick();
			});
			Assert.Equal(5, Cache.ExcelFormat.StartRow);
			Assert.Equal("フィールド名", Cache.ExcelFormat.PrimaryColumn);
			Assert.Equal(new object[] { 2, 3, 4 }, Cache.ExcelFormat.ColumnIndexs.ToArray());
			Drop(form, Book);
			// Once the format is applied, a new drop yields only the ticked rows' names, in this
			// order.
			Assert.Equal("user_name,age,user_id", Keys());

			// 9 differs from the saved 5, so the 5 asserted after OK shows that the start row came
			// from the file.
			Cache.ExcelFormat.StartRow = 9;
			Ui.WithDialogs(delegate { setting.PerformClick(); }, delegate(Form dlg) {
				// 開く after a workbook row was shown brings the saved columns, not the workbook's
				Ui.WithDialogs(delegate { Ui.Field<Button>(dlg, "cmd_read").PerformClick(); },
					delegate(Form f) { Ui.ChooseFile(f, Book); },
					delegate(Form f) { Ui.Find<ListBox>(f).SelectedIndex = 1; ((Button)f.AcceptButton).PerformClick(); });
				Ui.Field<NumericUpDown>(dlg, "nupNowRow").UpButton();
				// a box ticked before 開く shows the opened format's value after it
				DataGrid grid = Ui.Field<DataGrid>(dlg, "dgd_setting");
				Tick(grid, 1);
				Button open = Ui.Field<Button>(dlg, "cmd_open");
				// Taking the focus first ends the grid's edit of the tick before the file replaces
				// the table.
				open.Focus();
				Ui.WithDialogs(delegate { open.PerformClick(); }, delegate(Form f) { Ui.ChooseFile(f, xml); });
				Assert.False(Ticked(grid, 1));
				Assert.True(Ticked(grid, 2));
				DataTable rows = Ui.Field<DataSet>(dlg, "setting").Tables[0];
				Assert.Equal("内容", rows.Rows[2][1]);
				// True in column 2 of row 4 is the tick saved for row 4.
				Assert.Equal(true, rows.Rows[4][2]);
				Assert.Equal(5, Ui.Field<NumericUpDown>(dlg, "nupStartRow").Value);
				// Clearing row 4 before OK leaves ColumnIndexs 2 and 3.
				Tick(grid, 4);
				Press(dlg, "cmd_ok");
			});
			Assert.Equal(5, Cache.ExcelFormat.StartRow);
			Assert.Equal(new object[] { 2, 3 }, Cache.ExcelFormat.ColumnIndexs.ToArray());

			string broken = Path.GetFullPath("format-broken-test.xml");
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.Load(xml);
			// The copy keeps everything except the StartRow element under the document element's
			// root child.
			doc.DocumentElement["root"].RemoveChild(doc.DocumentElement["root"]["StartRow"]);
			doc.Save(broken);
			// 7 differs from the file's start row, so seeing 7 after the open shows that the
			// missing element left the spinner as it was.
			Cache.ExcelFormat.StartRow = 7;
			Ui.WithDialogs(delegate { setting.PerformClick(); }, delegate(Form dlg) {
				// a format file without 開始行 keeps the one shown
				Ui.WithDialogs(delegate { Ui.Field<Button>(dlg, "cmd_open").PerformClick(); }, delegate(Form f) { Ui.ChooseFile(f, broken); });
				Assert.Equal(7, Ui.Field<NumericUpDown>(dlg, "nupStartRow").Value);
				// rows without a name can be ticked and stored; with nothing ticked the dialog still opens
				DataGrid grid = Ui.Field<DataGrid>(dlg, "dgd_setting");
				// The file ticked rows 2 to 4 and each Tick toggles, so ticking all five leaves
				// rows 0 and 1, the ColumnIndexs asserted after apply.
				for (int i = 0; i < 5; i++) { Tick(grid, i); }
				Press(dlg, "cmd_apply");
				Assert.Equal(new object[] { 0, 1 }, Cache.ExcelFormat.ColumnIndexs.ToArray());
				Assert.Equal("", Cache.ExcelFormat.ColumnNames[0]);
				grid.Focus();
				// Clearing rows 0 and 1 leaves nothing ticked, so OK stores an empty ColumnIndexs
				// while the start row stays 7.
				Tick(grid, 0);
				Tick(grid, 1);
				Press(dlg, "cmd_ok");
			});
			Assert.Equal(7, Cache.ExcelFormat.StartRow);
			Assert.Empty(Cache.ExcelFormat.ColumnIndexs);
			Ui.WithDialogs(delegate { setting.PerformClick(); }, delegate(Form dlg) { Press(dlg, "cmd_cancel"); });
			form.Close();
		}); }
	}
}
