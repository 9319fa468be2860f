/*
 * An options page that binds a grid to Cache.EmphasisTable, so the user edits emphasis strings and
 * their colours directly in the shared table. Colours are picked through a ColorDialog, and each
 * colour cell is drawn in the colour it names. Mouse enter and leave raise SelectedItemChange with
 * a hint text, or an empty string to clear it. Cell edits and the load button raise
 * ItemValueChange. The save button writes the table to an XML file.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Ayuda.Interfaces;
using Ayuda.Events;

namespace Ayuda.Dialogs.Options
{
	public class EmphasisPanel : UserControl ,IOptionPanel
	{
		public EmphasisPanel() {
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
			// Added alongside the designer's handler for the same event, so one edit both
			// recolours the cell and raises ItemValueChange.
			dgv.CellValueChanged += new DataGridViewCellEventHandler(commonValueChange);
			cmdLoad.Click += new EventHandler(commonValueChange);
		}
		#region IOptionPanel メンバ

		public void save() {
			throw new Exception("The method or operation is not implemented.");
		}

		public void load() {
			throw new Exception("The method or operation is not implemented.");
		}

		public event SelectedItemChangeEventHandler SelectedItemChange;

		public event ItemValueChangeEventHandler ItemValueChange;

		public string getTitle() {
			return "強調表示する文字色の設定を行います。";
		}

		#endregion
		#region イベント発生メソッド
		/// <summary>
		/// 変更イベントの発生させる。
		/// </summary>
		/// <param name="e">選択アイテムのイベント引数</param>
		private void OnSelectedItemChange(SelectedItemChangeEventArg e) {
			// Raising an event with no subscribers would dereference null, hence the check.
			if (SelectedItemChange != null) {
				this.SelectedItemChange(this,e);
			}
		}
		/// <summary>
		/// 変更イベントの発生させる。
		/// </summary>
		/// <param name="tips">選択アイテムの説明文</param>
		private void OnSelectedItemChange(string tips) {
			OnSelectedItemChange(new SelectedItemChangeEventArg(tips));
		}
		/// <summary>
		/// 変更値イベントの発生させる。
		/// </summary>
		/// <param name="e">選択アイテムのイベント引数</param>
		private void OnItemValueChange(ItemValueChangeEventArg e) {
			if (ItemValueChange != null) {
				ItemValueChange(this,e);
			}
		}
		/// <summary>
		/// 変更値イベントの発生させる。
		/// </summary>
		private void OnItemValueChange() {
			OnItemValueChange(new ItemValueChangeEventArg());
		}
		#endregion
		/// <summary>
		/// 文字色のチェック
		/// </summary>
		/// <param name="rowIndex"></param>
		private void colorChange(int rowIndex) {
			// Reads the cell's HTML colour string and uses it as the cell's own text colour; for
			// example, "#0000FF" draws that cell's text in blue.
			dgv.Rows[rowIndex].Cells[1].Style.ForeColor =
					ColorTranslator.FromHtml((string)dgv.Rows[rowIndex].Cells[1].Value);
		}
		/// <summary>
		/// 項目変更時に発生したイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void commonValueChange(object sender, EventArgs e) {
			OnItemValueChange();
		}

		private void dgv_CellClick(object sender, DataGridViewCellEventArgs e) {
			// Row index -1 is the column header, so clicks there open no dialog.
			if (e.ColumnIndex == 1 && e.RowIndex != -1) {
				ColorDialog cd = new ColorDialog();
				cd.AllowFullOpen = true;
				cd.ShowHelp = true;
				// The dialog opens on the cell's current colour.
				cd.Color = ColorTranslator.FromHtml((string)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
				if (cd.ShowDialog() == DialogResult.OK) {
					// Writing Value fires CellValueChanged, which recolours the cell and raises
					// ItemValueChange. The colour is stored as an HTML string that FromHtml can
					// read back.
					dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value =
							ColorTranslator.ToHtml(cd.Color);
				}
			}
		}

		private void cmdSave_Click(object sender, EventArgs e) {
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = "Xmlファイル|*.xml";
			if (sfd.ShowDialog(this) == DialogResult.OK) {
				// WriteSchema puts the column types and key into the file together with the rows.
				Cache.EmphasisTable.WriteXml(sfd.FileName,XmlWriteMode.WriteSchema);
			}
		}
		#region イベント操作
		private void cmdSave_MouseEnter(object sender, EventArgs e) {
			OnSelectedItemChange("強調表示定義をファイルに保存します。");
		}

		private void dgv_CellMouseEnter(object sender, DataGridViewCellEventArgs e) {
			// Column 0 holds the text to emphasise and column 1 its colour; any other column gives
			// no hint.
			switch (e.ColumnIndex) {
				case 0:
					OnSelectedItemChange("強調表示したい文字を入力して下さい。");
					break;
				case 1:
					OnSelectedItemChange("表示色を入力して下さい。");
					break;
				default:
					break;
			}
		}

		private void cmdSave_MouseLeave(object sender, EventArgs e) {
			OnSelectedItemChange("");
		}

		private void dgv_CellMouseLeave(object sender, DataGridViewCellEventArgs e) {
			OnSelectedItemChange("");
		}
		#endregion
		private void dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
			if (e.ColumnIndex == 1) {
				this.colorChange(e.RowIndex);
			}
		}

		/// <summary>
		/// Runs on every row paint, recolouring the two marker rows and keeping their names
		/// read-only so they cannot be renamed.
		/// </summary>
		private void dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e) {
			this.colorChange(0);
			this.colorChange(1);
			this.dgv[0,0].ReadOnly = true;
			this.dgv[0,1].ReadOnly = true;
		}

		/// <summary>
		/// The binding happens at Load because only then does the grid generate its columns from
		/// the table.
		/// </summary>
		private void EmphasisPanel_Load(object sender, EventArgs e) {
			dgv.AutoGenerateColumns = true;
			dgv.DataSource = Cache.EmphasisTable;
			// Sorting is turned off so that the marker rows stay at positions 0 and 1, where
			// RowPostPaint expects them.
			dgv.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
			dgv.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
			// With the column read-only, a colour can be changed only through the dialog in
			// dgv_CellClick.
			dgv.Columns[1].ReadOnly = true;
		}

		private void cmdLoad_Click(object sender, EventArgs e) {

		}

		private void cmdLoad_MouseEnter(object sender, EventArgs e) {
			OnSelectedItemChange("強調表示定義をファイルから読み込みます。");
		}

		private void cmdLoad_MouseLeave(object sender, EventArgs e) {
			OnSelectedItemChange("");
		}
		#region コンポーネント デザイナで生成されたコード
		/// <summary> 
		/// 使用されているすべてのリソースをクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing) {
			// Disposes the designer's component container together with the control.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.dgv = new System.Windows.Forms.DataGridView();
			this.cmdSave = new System.Windows.Forms.Button();
			this.cmdLoad = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
			this.SuspendLayout();
			// 
			// dgv
			// 
			this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgv.Location = new System.Drawing.Point(22, 3);
			this.dgv.MultiSelect = false;
			this.dgv.Name = "dgv";
			this.dgv.RowTemplate.Height = 21;
			this.dgv.Size = new System.Drawing.Size(321, 207);
			this.dgv.TabIndex = 2;
			this.dgv.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellMouseLeave);
			this.dgv.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellClick);
			this.dgv.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellMouseEnter);
			this.dgv.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellValueChanged);
			this.dgv.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgv_RowPostPaint);
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(283, 216);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size(60, 26);
			this.cmdSave.TabIndex = 3;
			this.cmdSave.Text = "保存";
			this.cmdSave.UseVisualStyleBackColor = true;
			this.cmdSave.MouseLeave += new System.EventHandler(this.cmdSave_MouseLeave);
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			this.cmdSave.MouseEnter += new System.EventHandler(this.cmdSave_MouseEnter);
			// 
			// cmdLoad
			// 
			this.cmdLoad.Location = new System.Drawing.Point(200, 216);
			this.cmdLoad.Name = "cmdLoad";
			this.cmdLoad.Size = new System.Drawing.Size(60, 26);
			this.cmdLoad.TabIndex = 4;
			this.cmdLoad.Text = "読込";
			this.cmdLoad.UseVisualStyleBackColor = true;
			this.cmdLoad.MouseLeave += new System.EventHandler(this.cmdLoad_MouseLeave);
			this.cmdLoad.Click += new System.EventHandler(this.cmdLoad_Click);
			this.cmdLoad.MouseEnter += new System.EventHandler(this.cmdLoad_MouseEnter);
			// 
			// EmphasisPanel
			// 
			this.Controls.Add(this.cmdLoad);
			this.Controls.Add(this.cmdSave);
			this.Controls.Add(this.dgv);
			this.Name = "EmphasisPanel";
			this.Size = new System.Drawing.Size(373, 268);
			this.Load += new System.EventHandler(this.EmphasisPanel_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		#region ＧＵＩコンポーネント
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.DataGridView dgv;
		private System.Windows.Forms.Button cmdSave;
		private System.Windows.Forms.Button cmdLoad;
		#endregion
	}
}
