using System.Windows.Forms;

namespace MyCtlLibrary
{
	/// <summary>
	/// 選択文字列の置き換えができるリッチテキストボックス
	/// </summary>
	public class RichTextBoxEx : RichTextBox
	{
		/// <summary>
		/// 選択中の文字列を指定した文字列で置き換える。
		/// キャレットは挿入した文字列の先頭に置く。
		/// </summary>
		/// <param name="val">挿入する文字列</param>
		public void replaceSelectedText(string val)
		{
			int start = this.SelectionStart;
			this.SelectedText = val;
			this.SelectionStart = start;
			this.SelectionLength = 0;
		}
	}
}
