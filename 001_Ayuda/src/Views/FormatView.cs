/*
 * A grid that shows a format table built from the loaded Excel sheets. getFormatSet creates the
 * single table the first time Excel data exists: a key column named after
 * ExcelFormat.PrimaryColumn plus four string columns. SetFormatTable then adds one row per
 * distinct non-null key value found from StartRow in each sheet. A context menu appears only over
 * a column and adds, deletes or renames columns in that table. After each menu action the grid
 * rebinds and ItemView.SetItem is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MyCtlLibrary;
using Ayuda.Items;
using Ayuda.Common;
using Ayuda.Forms;

namespace Ayuda.Views
{
	public class FormatView : DataGridView {
		private System.Windows.Forms.ContextMenuStrip cms_dataGrid;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripMenuItem tsm_add;
		private System.Windows.Forms.ToolStripMenuItem tsm_delete;
		private System.Windows.Forms.ToolStripMenuItem tsm_reName;
		private int activeColumn;

		public FormatView() {
			InitializeComponent();
		}
		#region Windowの入力設定
		/// <summary>
		/// 入力表を初期化する。
		/// </summary>
		private void InitializeWindow() {

		}
		#endregion
		#region フォーマットデータテーブル操作
		public DataSet getFormatSet() {
			// Without Excel data, the format set is returned with no tables.
			if (Cache.ExcelSet.Tables.Count == 0) { return Cache.FormatSet; }
			if (Cache.FormatSet.Tables.Count == 0) {
				DataTable dt = new DataTable(Const.DATATBL_NAME_FORMAT);
				DataColumn dc;
				dc = dt.Columns.Add(Cache.ExcelFormat.PrimaryColumn,typeof(string));
				// The key lets SetFormatTable look up existing rows with Rows.Find and makes
				// duplicate values fail.
				dt.PrimaryKey = new DataColumn[] { dc };
				dt.Columns.Add("オブジェクト型",typeof(string));
				dt.Columns.Add("プリフィックス",typeof(string));
				dt.Columns.Add("サフィックス",typeof(string));
				dt.Columns.Add("初期値",typeof(string));
				Cache.FormatSet.Tables.Add(dt);
			}
			return Cache.FormatSet;
		}
		/// <summary>
		/// 書式データテーブルを作成します。
		/// </summary>
		public void SetFormatTable() {
			//　エクセルの読込が無い場合には処理を行わない
			if (Cache.ExcelSet.Tables.Count == 0) { return; }
			//　フォーマットを集約するテーブルの生成がない場合には生成する。
			if (Cache.FormatSet.Tables.Count == 0) {
				this.getFormatSet();
				//　テーブルが生成できない場合には処理を行わない
				if (Cache.FormatSet.Tables.Count == 0) {
					return;
				}
			}
			try {
				// With the default settings this is 3, so each sheet's fourth column supplies the
				// key values.
				int pk = Cache.ExcelFormat.PrimaryKey;
				DataTable fmtTbl = Cache.FormatSet.Tables[0];
				int colCount = fmtTbl.Columns.Count;
				foreach (DataTable dt in Cache.ExcelSet.Tables) {
					// フィールド列まで列がないシートは飛ばして、ほかのシートを読む
					if (dt.Columns.Count <= pk) { continue; }
					// With the default StartRow of 4, rows 0 to 3 of each sheet are skipped.
					for (int rIndex = Cache.ExcelFormat.StartRow; rIndex < dt.Rows.Count; rIndex++) {
						DataRow dr = dt.Rows[rIndex];
						// Find removes duplicates across all sheets, so a field name found on two
						// sheets gives only one row.
						if ((!(dr[pk] is DBNull)) && (fmtTbl.Rows.Find(dr[pk]) == null)) {
							// Only the key column is filled; the other columns stay null until the
							// user enters values.
							object[] names = new object[colCount];
							names[0] = dr[pk];
							fmtTbl.Rows.Add(names);
						}
					}
				}
			} catch (Exception) {

			}
		}
		#endregion

		/// <summary>
		/// テーブルの結び付け
		/// </summary>
		/// <param name="dataSource"></param>
		/// <param name="dataMember"></param>
		public void SetDataBinding(object dataSource,string dataMember) {
			this.DataSource = dataSource;
			this.DataMember = dataMember;
		}
		private void FormatView_Enter(object sender,EventArgs e) {
		}
		private void FormatView_MouseMove(object sender,MouseEventArgs e) {
			try {
				// HitTest gives -1 outside any column; the column found is remembered for the menu
				// handlers.
				activeColumn = this.HitTest(e.X,e.Y).ColumnIndex;
				if (activeColumn != -1) {
					this.ContextMenuStrip = cms_dataGrid;
				} else {
					this.ContextMenuStrip = null;
				}

			} catch (Exception) {
			}
		}
		#region コンポーネント デザイナで生成されたコード
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.cms_dataGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsm_add = new System.Windows.Forms.ToolStripMenuItem();
			this.tsm_delete = new System.Windows.Forms.ToolStripMenuItem();
			this.tsm_reName = new System.Windows.Forms.ToolStripMenuItem();
			this.cms_dataGrid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// cms_dataGrid
			// 
			this.cms_dataGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsm_add,
            this.tsm_delete,
            this.tsm_reName});
			this.cms_dataGrid.Name = "cms_dataGrid";
			this.cms_dataGrid.Size = new System.Drawing.Size(129, 70);
			// 
			// tsm_add
			// 
			this.tsm_add.Name = "tsm_add";
			this.tsm_add.Size = new System.Drawing.Size(128, 22);
			this.tsm_add.Text = "列を追加";
			this.tsm_add.Click += new System.EventHandler(this.tsm_add_Click);
			// 
			// tsm_delete
			// 
			this.tsm_delete.Name = "tsm_delete";
			this.tsm_delete.Size = new System.Drawing.Size(128, 22);
			this.tsm_delete.Text = "列を削除";
			this.tsm_delete.Click += new System.EventHandler(this.tsm_delete_Click);
			// 
			// tsm_reName
			// 
			this.tsm_reName.Name = "tsm_reName";
			this.tsm_reName.Size = new System.Drawing.Size(128, 22);
			this.tsm_reName.Text = "名前の変更";
			this.tsm_reName.Click += new System.EventHandler(this.tsm_reName_Click);
			// 
			// FormatView
			// 
			this.AllowUserToAddRows = false;
			this.AllowUserToDeleteRows = false;
			this.AllowUserToOrderColumns = true;
			this.RowTemplate.Height = 21;
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormatView_MouseMove);
			this.cms_dataGrid.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 列の変更を表示に反映する。
		/// (Mono の DataGridView は列の追加・削除・名前の変更を自動では反映しないため、結び付け直す)
		/// </summary>
		private void refreshColumns() {
			// 並べ替えていた列が削除・名前の変更でなくなったときは、並べ替えを解く
			// (並べ替えがなくなった列を指したままだと、次の値の入力で例外になるため)
			if (this.SortedColumn != null && !Cache.FormatSet.Tables[0].Columns.Contains(this.SortedColumn.DataPropertyName)) {
				((IBindingList)((CurrencyManager)this.BindingContext[this.DataSource, this.DataMember]).List).RemoveSort();
			}
			string member = this.DataMember;
			// Assigning the same value again would not count as a change, so the member is cleared
			// first to force the grid to rebind.
			this.DataMember = null;
			this.DataMember = member;
		}

		private void tsm_add_Click(object sender, EventArgs e) {
			AyudaForm form = (AyudaForm)this.FindForm();
			try {
				string name = "";
				// The column is added only when showNameDialog returns true, using the name
				// written back through ref.
				if (form.showNameDialog("列の名前を入力して下さい", ref name)) {
					Cache.FormatSet.Tables[0].Columns.Add(name,typeof(string));
				}
			} catch (Exception ex) {
				// 同じ名前の列があるときはエラーを表示する
				form.ErrorProcess(ex);
			}
			// Runs after a failed add as well, so the grid and ItemView always end up matching the
			// table.
			this.refreshColumns();
			Cache.ItemView.SetItem();
		}

		private void tsm_delete_Click(object sender, EventArgs e) {
			try {
				Cache.FormatSet.Tables[Const.DATATBL_NAME_FORMAT].Columns.RemoveAt(activeColumn);
			} catch (Exception ex) {
				// フィールド列(主キー)は削除できないのでエラーを表示する
				((AyudaForm)this.FindForm()).ErrorProcess(ex);
			}
			this.refreshColumns();
			Cache.ItemView.SetItem();
		}

		private void tsm_reName_Click(object sender, EventArgs e) {
			AyudaForm form = (AyudaForm)this.FindForm();
			try {
				// The rename dialog opens with the current column name already filled in.
				string name = Cache.FormatSet.Tables[0].Columns[activeColumn].ColumnName;
				if (form.showNameDialog("列の名前を入力して下さい", ref name)) {
					Cache.FormatSet.Tables[0].Columns[activeColumn].ColumnName = name;
				}
			} catch (Exception ex) {
				// 同じ名前の列があるときはエラーを表示する
				form.ErrorProcess(ex);
			}
			this.refreshColumns();
			Cache.ItemView.SetItem();
		}
	}
}
