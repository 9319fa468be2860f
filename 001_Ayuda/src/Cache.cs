/*
 * Keeps the program's shared state in static members: one instance of each view, built in the
 * static constructor, plus the profile, Excel format settings, two data sets and the emphasis
 * table. Other classes reach each other only through these properties; for example, FormatView
 * reads ExcelSet and FormatSet and then calls ItemView. The getters for Profile, ExcelFormat,
 * FormatSet and ExcelSet create a default object whenever the field is null. A setter therefore
 * replaces the shared object for every later reader, and assigning null just yields a fresh
 * default on the next read.
 */
using System.Windows.Forms;
using System.Data;
using Ayuda.Views;
using Ayuda.Items;
using Ayuda.Common;

namespace Ayuda {
	public class Cache {
		#region フィールド
		private static ConsoleView _consoleView;
		private static ItemView _itemView;
		private static FunctionForm _functionView;
		private static FormatView _formatView;
		private static SheetView _sheetView;
		private static DBView _dbView;

		private static ProfileItem _profile;
		private static ExcelFormatItem _excelFormat;
		private static DataSet _formatSet;
		private static DataSet _excelSet;
		private static DataTable _emphasisTable;
		#endregion
		#region プロパティ
		/// <summary>
		/// プロファイル情報
		/// </summary>
		public static ProfileItem Profile {
			get {
				if (_profile == null) { _profile = new ProfileItem(); }
				return _profile;
			}
			set {
				_profile = value;
			}
		}
		/// <summary>
		/// 書式管理
		/// </summary>
		public static ExcelFormatItem ExcelFormat {
			get {
				if (_excelFormat == null) { _excelFormat = new ExcelFormatItem(); }
				return _excelFormat;
			}
			set {
				_excelFormat = value;
			}
		}
		/// <summary>
		/// フォーマットデータセット
		/// </summary>
		public static DataSet FormatSet {
			get {
				// The data set name comes from Const, so every caller receives a data set with the
				// same name.
				if (_formatSet == null) { _formatSet = new DataSet(Const.DATASET_NAME_FORMAT); }
				return _formatSet;
			}
			set {
				_formatSet = value;
			}
		}
		/// <summary>
		/// エクセルデータセット
		/// </summary>
		public static DataSet ExcelSet {
			get {
				if (_excelSet == null) { _excelSet = new DataSet(Const.DATASET_NAME_EXCEL); }
				return _excelSet;
			}
			set {
				_excelSet = value;
			}
		}
		/// <summary>
		/// 強調表示リソース
		/// </summary>
		public static DataTable EmphasisTable {
			// Unlike the other properties, this getter creates nothing: the table comes from the
			// static constructor, and a null assigned through the setter stays null.
			get {
				return _emphasisTable;
			}
			set {
				_emphasisTable = value;
			}
		}
		#endregion
		#region ビュー
		/// <summary>
		/// Runs once, before the first use of any Cache member, so every view and the emphasis
		/// table exist before anyone reads them.
		/// </summary>
		static Cache() {
			_consoleView = new ConsoleView();
			_itemView = new ItemView();
			_functionView = new FunctionForm();
			_sheetView = new SheetView();
			_formatView = new FormatView();
			_dbView = new DBView();

			//　強調表示定義テーブルの生成
			_emphasisTable = new DataTable(Const.DATATBL_NAME_EMPHASIS);
			_emphasisTable.Columns.Add("項目名",typeof(string));
			_emphasisTable.Columns.Add("文字色",typeof(string));
			// Keying on the item-name column makes a second row with the same name fail on
			// Rows.Add with a constraint error instead of being added.
			_emphasisTable.PrimaryKey = new DataColumn[] { _emphasisTable.Columns[0] };
			// A row added with only a name gets black as its colour.
			_emphasisTable.Columns[1].DefaultValue = "#000000";
			//　デフォルトの強調表示文字を定義
			_emphasisTable.Rows.Add("@関数名","#0000FF");
			_emphasisTable.Rows.Add("$アイテム名","#FF0000");
		}
		#region ビュー定義
		/// <summary>
		/// コンソールビュー
		/// </summary>
		public static ConsoleView ConsoleView {
			get { return Cache._consoleView; }
		}
		/// <summary>
		/// アイテムビュー
		/// </summary>
		public static ItemView ItemView {
			get { return Cache._itemView; }
		}
		/// <summary>
		/// 関数ビュー
		/// </summary>
		public static FunctionForm FunctionView {
			get { return Cache._functionView; }
		}
		/// <summary>
		/// シートビュー
		/// </summary>
		public static SheetView SheetView {
			get { return Cache._sheetView; }
		}
		/// <summary>
		/// フォーマットビュー
		/// </summary>
		public static FormatView FormatView {
			get {
				return Cache._formatView;
			}
		}
		/// <summary>
		/// DBビュー
		/// </summary>
		public static DBView DBView {
			get { return Cache._dbView; }
		}
		#endregion
		#endregion
	}
}
