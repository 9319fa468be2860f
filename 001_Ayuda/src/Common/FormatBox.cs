using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MyCtlLibrary;
using Ayuda.Views;

namespace Ayuda.Common
{
	/// <summary>
	/// ファイルフォーマットを表す書式オブジェクト
	/// </summary>
	public class FormatBox : RichTextBoxEx
	{
		bool suspend = false;
		bool suspendColor = true;
		/// <summary>
		/// 描画を停止する
		/// </summary>
		public void SuspendPaint() {
			this.suspend = true;
		}
		/// <summary>
		/// 描画を再開する
		/// </summary>
		public void ResumePaint() {
			this.suspend = false;
		}
		/// <summary>
		/// フォント色の変更を停止する
		/// </summary>
		public void SuspendColor() {
			suspendColor = true;
		}
		/// <summary>
		/// フォント色の変更を再開する
		/// </summary>
		public void ResumeColor() {
			this.suspendColor = false;
		}
		/// <summary>
		/// 再描画メッセージを処理するため、ウィンドウプロシージャをオーバーライドします。
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref Message m) {
			// 再描画メッセージの場合
			if (suspend && m.Msg == 0x000f) {
				Console.WriteLine("suspend");
				return;
			}
			if (m.Msg == 0x000f) {
				Console.WriteLine("change");
				Console.WriteLine(suspendColor);
				// Recolouring runs on each paint; when a text change or focus enter flagged it,
				// the flag is cleared and the paint, passed through, shows the new colours. (A
				// swallowed paint is never sent again under Mono, and the box would stay blank.)
				this.changeColor();
				if (suspendColor) {
					Console.WriteLine("return");
					this.ResumeColor();
				}
				Console.WriteLine(suspendColor);
				Console.WriteLine(" ");
			}
			base.WndProc(ref m);
		}
		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public FormatBox() : base() {
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
			this.DragEnter += new DragEventHandler(FormatBox_DragEnter);
			this.DragDrop += new DragEventHandler(FormatBox_DragDrop);
			this.TextChanged += new EventHandler(FormatBox_TextChanged);
		}

		void FormatBox_TextChanged(object sender, EventArgs e) {
			Console.WriteLine("FormatBox_TextChanged");
			// Any text change marks the text as needing recolouring on the next paint.
			this.SuspendColor();
		}
		/// <summary>
		/// アイテムや関数の文字を設定に応じて色を変える。
		/// </summary>
		public void changeColor() {
			Console.WriteLine("changeColor");
			// Recolouring runs only while the flag set by SuspendColor is up.
			if (!suspendColor) {
				return;
			}
			this.SuspendPaint();
			// The caret position is saved because Find and SelectAll move the selection.
			int curIndex = this.SelectionStart;
			this.SelectAll();
			// Everything is reset to black first so words no longer in the table lose their old
			// colour.
			this.SelectionColor = Color.Black;
			this.Select(curIndex,0);
			foreach (DataRow dr in Cache.EmphasisTable.Rows) {
				// "$アイテム名" stands for every item listed in the item view, coloured with that row's
				// colour.
				if (dr[0].Equals("$アイテム名")) {
					foreach (System.Windows.Forms.ListViewItem lvi in Cache.ItemView.Items) {
						this.changeColor(lvi.Text,
								ColorTranslator.FromHtml((string)dr[1]));
					}
				}else if (dr[0].Equals("@関数名")){
					foreach (System.Windows.Forms.ListViewItem lvi in Cache.FunctionView.Items) {
						// Function entries end in "()", so the last two characters are cut and
						// "@Upper()" is matched as "@Upper".
						this.changeColor(lvi.Text.Substring(0,lvi.Text.Length - 2),
								ColorTranslator.FromHtml((string)dr[1]));
					}
				} else {
					this.changeColor((string)dr[0],
							ColorTranslator.FromHtml((string)dr[1]));
				}
			}
			this.Select(curIndex,0);
			this.SelectionColor = Color.Black;
			ResumePaint();
		}
		/// <summary>
		/// 指定した文字を指定した色に設定する
		/// </summary>
		/// <param name="findString"></param>
		/// <param name="cor"></param>
		private void changeColor(string findString,Color cor) {
			int stPos = 0;
			// Matching is case-sensitive; each hit is selected by Find, coloured, and the search
			// resumes after it so every occurrence is reached.
			while ((stPos < Text.Length) && (Find(findString,stPos,RichTextBoxFinds.MatchCase) != -1)) {
				SelectionColor = cor;
				stPos = SelectionStart + SelectionLength;
			}
		}
		#region フォーマット受付処理
		/// <summary>
		/// ドロップ確認
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void FormatBox_DragDrop(object sender, DragEventArgs e) {
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// ドラッグ確認
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void FormatBox_DragEnter(object sender, DragEventArgs e) {

		}
		#endregion
		/// <summary>
		/// 書式の文字列を指定した、コンストラクタ
		/// </summary>
		/// <param name="val">書式</param>
		public FormatBox(string val) : this() {
			Console.WriteLine("FormatBox");
			// The value is RTF, so stored colours and formatting come back with the text.
			this.Rtf = val;
			Console.WriteLine("FormatBoxEnd");
		}
		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// Windows Form　デザイナーのデザインサポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// FormatBox
			// 
			this.AcceptsTab = true;
			this.AllowDrop = true;
			this.AutoWordSelection = true;
			this.DetectUrls = false;
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.EnableAutoDragDrop = true;
			this.Name = "RichTextBox";
			this.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
			this.ShowSelectionMargin = true;
			this.WordWrap = false;
			this.Enter += new System.EventHandler(this.FormatBox_Enter);
			this.ResumeLayout(false);

		}

		private void FormatBox_Enter(object sender, EventArgs e) {
			this.SuspendColor();
		}
		#endregion
	}
}
