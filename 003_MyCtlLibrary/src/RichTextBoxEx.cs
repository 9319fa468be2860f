using System.Windows.Forms;

namespace MyCtlLibrary
{
	/// <summary>
	/// 選択文字列の置き換えができるリッチテキストボックス
	/// </summary>
	public class RichTextBoxEx : RichTextBox
	{
		/// <summary>
		/// 指定位置から文字列を検索し、見つかった文字列を選択する。
		/// (Mono の RichTextBox.Find は見つけた文字列を選択しないため、ここで選択する)
		/// </summary>
		/// <returns>見つかった位置。見つからない場合は-1</returns>
		public new int Find(string str, int start, RichTextBoxFinds options)
		{
			int pos = base.Find(str, start, options);
			if (pos != -1)
			{
				this.Select(pos, str.Length);
			}
			return pos;
		}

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
