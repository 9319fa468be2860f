/*
 * Describes the sheet layout for Excel reading, stored through BaseItem's getKey and setKey.
 * ColumnNames and ColumnIndexs are parallel lists, where a header name's position picks its column
 * number. PrimaryKey uses them to turn PrimaryColumn into a column number, and StartRow is the
 * first data row.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml.Serialization;
using System.Windows.Forms;


namespace Ayuda.Items {
	/// <summary>
	/// excelの書式を表現する。
	/// </summary>
	public class ExcelFormatItem : BaseItem{
		/// <summary>
		/// デフォルトコンストラクター。
		/// </summary>
		public ExcelFormatItem(){
			this.PrimaryColumn = "フィールド名";
			//　カラム行の初期値を設定
			this.ColumnNames = new StringCollection();
			ColumnNames.Add("内容");
			ColumnNames.Add("フィールド名");
			ColumnNames.Add("データ型");
			//　カラム列番号の初期値を設定
			this.ColumnIndexs = new ArrayList();
			// The indexes are stored as boxed int, which the (int) cast in PrimaryKey needs; any
			// other numeric type would make that cast fail.
			ColumnIndexs.Add(2);
			ColumnIndexs.Add(3);
			ColumnIndexs.Add(4);
			//　開始行の初期値を設定
			this.StartRow = 4;

		}
		/// <summary>
		/// フィールド列の列番号
		/// </summary>
		public int PrimaryKey {
			// With the defaults, "フィールド名" is at index 1 in ColumnNames, so the result is
			// ColumnIndexs[1] = 3. If PrimaryColumn is missing, IndexOf gives -1 and the indexer
			// throws.
			get {
				return (int)ColumnIndexs[ColumnNames.IndexOf(PrimaryColumn)];
			}
		}
		/// <summary>
		/// カラム行
		/// </summary>
		public StringCollection ColumnNames {
			get {
				return (StringCollection)this.getKey("ColumnNames");
			}
			set {
				setKey("ColumnNames",value);
			}
		}
		/// <summary>
		/// カラム列
		/// </summary>
		public ArrayList ColumnIndexs {
			get {
				return (ArrayList)this.getKey("ColumnIndexs");
			}
			set {
				setKey("ColumnIndexs",value);
			}
		}
		/// <summary>
		/// データの開始行
		/// </summary>
		public int StartRow {
			get {
				return (int)this.getKey("StartRow");
			}
			set {
				setKey("StartRow",value);
			}
		}
		/// <summary>
		/// フィールド列を表すカラム名
		/// </summary>
		public string PrimaryColumn {
			get {
				return (string)this.getKey("PrimaryColumn");
			}
			set {
				setKey("PrimaryColumn",value);
			}
		}
	}
}
