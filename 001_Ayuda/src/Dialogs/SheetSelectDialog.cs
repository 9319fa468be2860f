/*
 * Lists the given sheet names and returns the chosen one: the constructor fills the list and
 * preselects the first entry, and ShowDialog turns the dialog result into a name, or null when the
 * dialog is not closed with OK. Double-clicking the list also closes it as OK.
 */
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Ayuda.Dialogs
{
	/// <summary>
	/// Excelのシートを選択するダイアログ
	/// </summary>
	public class SheetSelectDialog : AyudaDialog
	{
		private System.Windows.Forms.ListBox lst_sheet;
		private System.Windows.Forms.Button cmd_ok;
		private System.Windows.Forms.Button cmd_cancel;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="sheetNames">選択肢のシート名</param>
		public SheetSelectDialog(StringCollection sheetNames)
		{
			InitializeComponent();
			foreach (string name in sheetNames)
			{
				this.lst_sheet.Items.Add(name);
			}
			// With the first entry preselected, OK gives a name at once; with no names nothing is
			// selected, so OK then returns null as well.
			if (this.lst_sheet.Items.Count > 0)
			{
				this.lst_sheet.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// ダイアログを表示して、選択したシート名を返す。
		/// </summary>
		/// <param name="owner">親ウィンドウ</param>
		/// <returns>シート名。キャンセルした場合はnull</returns>
		public new string ShowDialog(IWin32Window owner)
		{
			// This method hides Form.ShowDialog rather than overriding it, so a call through a
			// Form or AyudaDialog reference skips it and gets a DialogResult instead of a name.
			if (base.ShowDialog(owner) != DialogResult.OK)
			{
				return null;
			}
			return (string)this.lst_sheet.SelectedItem;
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.lst_sheet = new System.Windows.Forms.ListBox();
			this.cmd_ok = new System.Windows.Forms.Button();
			this.cmd_cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lst_sheet
			// 
			this.lst_sheet.ItemHeight = 12;
			this.lst_sheet.Location = new System.Drawing.Point(12, 12);
			this.lst_sheet.Name = "lst_sheet";
			this.lst_sheet.Size = new System.Drawing.Size(220, 136);
			this.lst_sheet.TabIndex = 0;
			this.lst_sheet.DoubleClick += new System.EventHandler(this.lst_sheet_DoubleClick);
			// 
			// cmd_ok
			// 
			this.cmd_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmd_ok.Location = new System.Drawing.Point(96, 156);
			this.cmd_ok.Name = "cmd_ok";
			this.cmd_ok.Size = new System.Drawing.Size(65, 24);
			this.cmd_ok.TabIndex = 1;
			this.cmd_ok.Text = "OK";
			// 
			// cmd_cancel
			// 
			this.cmd_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmd_cancel.Location = new System.Drawing.Point(167, 156);
			this.cmd_cancel.Name = "cmd_cancel";
			this.cmd_cancel.Size = new System.Drawing.Size(65, 24);
			this.cmd_cancel.TabIndex = 2;
			this.cmd_cancel.Text = "キャンセル";
			// 
			// SheetSelectDialog
			// 
			this.AcceptButton = this.cmd_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.cmd_cancel;
			this.ClientSize = new System.Drawing.Size(244, 192);
			this.Controls.Add(this.cmd_cancel);
			this.Controls.Add(this.cmd_ok);
			this.Controls.Add(this.lst_sheet);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SheetSelectDialog";
			this.Text = "シート選択";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Setting DialogResult on a modal form closes it, so a double-click acts like OK with the
		/// current selection.
		/// </summary>
		private void lst_sheet_DoubleClick(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
	}
}
