/*
 * Rich text box with caret and text handling adjusted: Find also selects the match, Rtf is built
 * by hand from the text and each character's colour, and mouse and arrow-key handling move the
 * caret back before a line break when it lands just after one. Page keys are replayed as a page's
 * worth of Up or Down presses so the same correction applies. replaceSelectedText swaps the
 * selection and leaves the caret at the start of the inserted text.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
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
		/// 文字列と文字色をRTFで取得・設定する。
		/// (Mono の RichTextBox.Rtf は日本語や \ { } を正しく書き出さないため、取得時はここで書き出す)
		/// </summary>
		public new string Rtf
		{
			get
			{
				ArrayList colors = new ArrayList();
				StringBuilder body = new StringBuilder();
				int start = this.SelectionStart;
				int length = this.SelectionLength;
				int current = -1;
				string text = this.Text;
				for (int i = 0; i < text.Length; i++)
				{
					// SelectionColor is read through a one-character selection, so the getter
					// walks the text one character at a time and restores the saved selection
					// afterwards.
					this.Select(i, 1);
					int index = colors.IndexOf(this.SelectionColor);
					if (index == -1)
					{
						index = colors.Count;
						colors.Add(this.SelectionColor);
					}
					// A \cf switch is written only when the colour changes; the index is offset by
					// one because entry 0 of the colour table is the empty default after
					// \colortbl, e.g. red "ab" then black "c" gives "\cf1 ab\cf2 c".
					if (index != current)
					{
						body.Append("\\cf" + (index + 1) + " ");
						current = index;
					}
					char c = text[i];
					if (c == '\\' || c == '{' || c == '}') { body.Append('\\').Append(c); }
					else if (c == '\n') { body.Append("\\par\n"); }
					else if (c == '\t') { body.Append("\\tab "); }
					else if (c > 127) { body.Append("\\u" + (short)c + "?"); }
					else { body.Append(c); }
				}
				this.Select(start, length);
				StringBuilder rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 " + this.Font.Name + ";}}{\\colortbl;");
				foreach (Color color in colors)
				{
					rtf.Append("\\red" + color.R + "\\green" + color.G + "\\blue" + color.B + ";");
				}
				// The result has the shape {\rtf1\ansi\deff0{\fonttbl{\f0
				// FontName;}}{\colortbl;\red255\green0\blue0;}\f0 \cf1 text}.
				return rtf.Append("}\\f0 ").Append(body).Append("}").ToString();
			}
			set
			{
				// Setting passes straight to the base control; only reading is built here.
				base.Rtf = value;
			}
		}

		/// <summary>
		/// クリックした位置にキャレットを置き、入力を受け付ける。
		/// (Mono ではダイアログを閉じた後のクリックでは入力を受け付けないため、フォーカスを置き直す。
		/// 色分けで行末に空の書式が残ると、行末の右のクリックでキャレットが改行の後ろに置かれ、入力が次の行へ行くため、改行の前に戻す)
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Focus();
			base.OnMouseDown(e);
			int index = this.SelectionStart;
			// The caret moves back before the break only when nothing is selected, it sits just
			// after a line break, and the click is above the line where that position is drawn,
			// i.e. right of the end of the previous line.
			if (this.SelectionLength == 0 && index > 0 && this.Text[index - 1] == '\n' && e.Y < this.GetPositionFromCharIndex(index).Y)
			{
				this.Select(index - 1, 0);
			}
		}

		/// <summary>
		/// 上下キーとページキーでキャレットを移動する。
		/// (Mono では色分けで行末に空の書式が残ると、上下キーでもキャレットが移動先の行の改行の後ろに置かれ、入力が次の行へ行くため、改行の前に戻す。
		/// ページキーは選択位置を動かさずにキャレットを改行の後ろに置くことがあるため、1 ページ分の上下キーとして移動する)
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// 0x0100 is WM_KEYDOWN; only keys pressed without modifiers are handled, and WParam
			// holds the virtual-key code.
			Keys key = m.Msg == 0x0100 && Control.ModifierKeys == Keys.None ? (Keys)m.WParam.ToInt32() : Keys.None;
			if (key == Keys.PageUp || key == Keys.PageDown)
			{
				// A page is the number of whole font-height lines in the client area, e.g. 300
				// pixels with 12-pixel lines sends 25 presses; each goes through this WndProc so
				// the line-break correction applies to every step.
				for (int i = 0; i < this.ClientSize.Height / this.Font.Height; i++)
				{
					Message lineKey = Message.Create(m.HWnd, m.Msg, (IntPtr)(key == Keys.PageUp ? Keys.Up : Keys.Down), m.LParam);
					this.WndProc(ref lineKey);
				}
				return;
			}
			int line = -1;
			if (key == Keys.Up || key == Keys.Down)
			{
				// キーで移る先の行
				line = this.GetLineFromCharIndex(this.SelectionStart) + (key == Keys.Up ? -1 : 1);
			}
			base.WndProc(ref m);
			// After the base moves the caret, landing just after a line break on the line below
			// the target means it passed the break, so it steps back one character; Up from the
			// first line gives -1 and skips this check.
			if (line != -1 && this.SelectionLength == 0 && this.SelectionStart > 0 && this.Text[this.SelectionStart - 1] == '\n' && this.GetLineFromCharIndex(this.SelectionStart) == line + 1)
			{
				this.Select(this.SelectionStart - 1, 0);
			}
		}

		/// <summary>
		/// 選択中の文字列を指定した文字列で置き換える。
		/// キャレットは挿入した文字列の先頭に置く。
		/// </summary>
		/// <param name="val">挿入する文字列</param>
		public void replaceSelectedText(string val)
		{
			// Assigning SelectedText leaves the caret after the inserted text, so the saved start
			// is restored.
			int start = this.SelectionStart;
			this.SelectedText = val;
			this.SelectionStart = start;
			this.SelectionLength = 0;
		}
	}
}
