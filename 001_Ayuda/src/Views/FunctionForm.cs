/*
 * A details list of the built-in functions, each with a description. FormatBox reads these item
 * texts when colouring function names. A mouse press selects only the item under the pointer and
 * gives the list focus.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MyCtlLibrary;

namespace Ayuda.Views {
	/// <summary>
	/// Function フォームの処理を行います。
	/// </summary>
	public class FunctionForm : ListViewEx {
		#region クラスの配置
		System.Windows.Forms.ColumnHeader function;
		System.Windows.Forms.ColumnHeader Content;
		#endregion
		#region コンストラクタ・デストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FunctionForm() {
			InitializeComponent();
			#region カラムの幅設定
			// A width of -1 sizes each column to its longest item.
			foreach (ColumnHeader ch in this.Columns) { ch.Width=-1; }
			#endregion
		}
		#endregion
		#region 初期化・終了
		// <summary>
		// コントロールの初期化を行います。
		// </summary>
		private void InitializeComponent() {
			this.function = new System.Windows.Forms.ColumnHeader();
			this.Content = new System.Windows.Forms.ColumnHeader();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "@Upper()",
            "大文字に変換します。"}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "@Lower()",
            "小文字に変換します。"}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "@TitleCase()",
            "頭文字を大文字に変換します。"}, -1);
			this.SuspendLayout();
			// 
			// function
			// 
			this.function.Text = "関数名";
			// 
			// Content
			// 
			this.Content.Text = "説明";
			// 
			// FunctionForm
			// 
			this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.function,
            this.Content});
			this.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
			this.MultiSelect = false;
			this.View = System.Windows.Forms.View.Details;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FunctionForm_MouseDown);
			this.ResumeLayout(false);

		}

		private void FunctionForm_MouseDown(object sender,MouseEventArgs e) {

			ListViewItem lvi = this.GetItemAt(e.X,e.Y);
			// A press on empty space leaves the current selection unchanged.
			if (lvi == null) { return; }
			foreach (ListViewItem item in this.Items) { item.Selected = false; }
			lvi.Selected = true;
			this.Select();
		}
		#endregion
	}
}
