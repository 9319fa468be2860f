namespace Ayuda.Common {
	/// <summary>
	/// クライアント上の定数をすべてのクラスにて共有する。。
	/// </summary>
	public class Const {
		//viewの名前
		public const string VIEW_NAME_ITEM = "item";
		/// <summary>
		/// View names used to look up each view; each must be distinct.
		/// </summary>
		public const string VIEW_NAME_FUNCTION = "function";
		public const string VIEW_NAME_CONSOLE = "console";
		public const string VIEW_NAME_FORMAT = "format";
		public const string VIEW_NAME_SHEET = "sheet";
		public const string VIEW_NAME_DB = "DB";


		///<summary>
		///　定義書画面を作るときのタブの名前
		///</summary>
		public const string TAB_NAME_DEF						  = "formatter";
		///<summary>
		///　フォーマットを生成するときのデータセット名
		///</summary>
		public const string DATASET_NAME_FORMAT					  = "formatSet";
		///<summary>
		///　エクセルを読み込むときのデータセット名
		///</summary>
		public const string DATASET_NAME_EXCEL					  = "excelSet";
		///<summary>
		///　フォーマットを生成するときのデータテーブル名
		///</summary>
		public const string DATATBL_NAME_FORMAT					  = "formatTbl";

		///<summary>
		///　強調表示文字をもつデータテーブルの名前
		///</summary>
		public const string DATATBL_NAME_EMPHASIS = "emphasisTbl";
		///<summary>
		///　タブ名を入力するときのタイトル
		///</summary>
		public const string NAME_TITLE_TABNAME = "タブの名前を入力して下さい";
	}
}
