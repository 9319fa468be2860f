/*
 * Holds the titles shown on input-error and system-error message boxes.
 */
namespace Ayuda.Common
{
	/// <summary>
	/// メッセージ用の定数
	/// </summary>
	public class MessageConst
	{
		/// <summary>入力エラーのタイトル</summary>
		public const string TITLE_INPUT_ERR = "入力エラー";
		/// <summary>システムエラーのタイトル</summary>
		public const string TITLE_SYSTEM_ERR = "システムエラー";

		public MessageConst(){}
	}
}
