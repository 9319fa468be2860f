/*
 * Lists template item names, each with a leading $: first the Excel column names, then the column
 * names of the first table in Cache.FormatSet, with each name kept once.
 */
using System.Data;
using System.Windows.Forms;
using MyCtlLibrary;

namespace Ayuda.Views {
	/// <summary>
	/// テンプレートで使える$アイテムの一覧
	/// </summary>
	public class ItemView : ListViewEx {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ItemView() {
			this.MultiSelect = false;
			this.View = View.List;
		}

		/// <summary>
		/// Excelのカラム名とフォーマットテーブルの列名から、アイテムを一つずつ登録する。
		/// </summary>
		public void SetItem() {
			clearView();
			foreach (string name in Cache.ExcelFormat.ColumnNames) {
				addItem(name);
			}
			// A FormatSet with no tables adds only the Excel names.
			if (Cache.FormatSet.Tables.Count > 0) {
				foreach (DataColumn dc in Cache.FormatSet.Tables[0].Columns) {
					addItem(dc.ColumnName);
				}
			}
		}

		private void addItem(string name) {
			// The $-prefixed name is also the item key, so a name found in both sources, e.g.
			// "Name", appears once as "$Name".
			if (this.Items.ContainsKey("$" + name)) { return; }
			this.Items.Add("$" + name, "$" + name, -1);
		}

		/// <summary>
		/// ビューをクリアする
		/// </summary>
		public void clearView() {
			this.Items.Clear();
		}
	}
}
