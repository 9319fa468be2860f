namespace Ayuda.Functions {
	/// <summary>
	/// テンプレートの@関数の基底クラス。
	/// クラス名は「関数名 + Fnc」とする。
	/// </summary>
	public abstract class BaseFnc {
		/// <summary>
		/// 関数を実行する
		/// </summary>
		/// <param name="val">引数の文字列</param>
		/// <returns>結果の文字列</returns>
		public abstract string function(string val);
	}
}
