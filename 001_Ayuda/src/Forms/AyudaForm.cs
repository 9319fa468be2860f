/*
 * Base form that adds a modal name prompt, an error message box, and saving and restoring of
 * window placement. saveConfig writes the normal bounds and the window state as XML through
 * XmlUtility, and loadConfig reads the same element and keys back, so both must keep the same
 * names. The prompt reopens until the entered text passes the Utility.IsNull check or the user
 * cancels.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using MyLibrary.XmlTools;
using Ayuda.Common;

namespace Ayuda.Forms {
	/// <summary>
	/// Ayudaのフォームの基底クラス。
	/// 名前の入力、エラー表示、フォームの位置と大きさの保存・復元を行う。
	/// </summary>
	[Serializable]
	public class AyudaForm : Form {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AyudaForm() {
		}

		/// <summary>シリアライズ用のコンストラクタ
		/// </summary>
		public AyudaForm(SerializationInfo info, StreamingContext context) : this() {
		}

		/// <summary>
		/// 名前を入力するダイアログを表示する。
		/// </summary>
		/// <param name="title">ダイアログのタイトル</param>
		/// <param name="name">初期値と入力された名前</param>
		/// <returns>名前が確定したらtrue、キャンセルならfalse</returns>
		public bool showNameDialog(string title, ref string name) {
			// Disposing the dialog at the end of the using block also disposes the text box and
			// buttons added to it.
			using (Form dlg = new Form()) {
				TextBox txt = new TextBox();
				Button ok = new Button();
				Button cancel = new Button();
				txt.Location = new Point(12, 12);
				txt.Size = new Size(260, 19);
				txt.Text = name;
				ok.Location = new Point(116, 40);
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				cancel.Location = new Point(197, 40);
				cancel.Text = "キャンセル";
				cancel.DialogResult = DialogResult.Cancel;
				dlg.Text = title;
				dlg.ClientSize = new Size(284, 72);
				dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
				dlg.MaximizeBox = false;
				dlg.MinimizeBox = false;
				dlg.StartPosition = FormStartPosition.CenterParent;
				dlg.AcceptButton = ok;
				dlg.CancelButton = cancel;
				dlg.Controls.AddRange(new Control[] { txt, ok, cancel });
				// Each OK with text that Utility.IsNull flags shows a warning and reopens the same
				// dialog with its text kept; only Cancel or closing the window ends the loop with
				// false, leaving name unchanged.
				while (dlg.ShowDialog(this) == DialogResult.OK) {
					if (!Utility.IsNull(txt.Text)) {
						name = txt.Text;
						return true;
					}
					MessageBox.Show(this, "名前を入力して下さい。", MessageConst.TITLE_INPUT_ERR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}
		}

		/// <summary>
		/// 例外の内容をメッセージボックスで表示する。
		/// </summary>
		/// <param name="ex">例外</param>
		public void ErrorProcess(Exception ex) {
			// Only the exception's Message is shown, not its type or stack trace.
			MessageBox.Show(this, ex.Message, MessageConst.TITLE_SYSTEM_ERR, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// フォームの位置、大きさ、状態をXml文字列にする。
		/// </summary>
		/// <returns>Xml文字列</returns>
		public string saveConfig() {
			// While maximized or minimized, Bounds is that state's rectangle, so RestoreBounds is
			// used to keep the normal placement; e.g. a maximized window still saves its last
			// normal Left, Top, Width and Height.
			Rectangle r = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;
			XmlUtility xml = new XmlUtility("form");
			xml.setConfig("form", "Left", r.Left.ToString());
			xml.setConfig("form", "Top", r.Top.ToString());
			xml.setConfig("form", "Width", r.Width.ToString());
			xml.setConfig("form", "Height", r.Height.ToString());
			xml.setConfig("form", "WindowState", WindowState.ToString());
			return xml.ToString();
		}

		/// <summary>
		/// saveConfigのXml文字列からフォームの位置、大きさ、状態を戻す。
		/// </summary>
		/// <param name="val">Xml文字列</param>
		public void loadConfig(string val) {
			// When Utility.IsNull flags the value, the form keeps its current placement.
			if (Utility.IsNull(val)) { return; }
			XmlUtility xml = new XmlUtility();
			xml.readXml(val);
			// Bounds is applied in the Normal state so it sets the normal placement; the saved
			// state, e.g. Maximized, is applied last, so leaving that state later returns to these
			// bounds.
			WindowState = FormWindowState.Normal;
			// Each key must hold an integer as written by saveConfig; int.Parse throws for a
			// missing or non-numeric value.
			Bounds = new Rectangle(int.Parse(xml.getConfig("form", "Left")), int.Parse(xml.getConfig("form", "Top")),
				int.Parse(xml.getConfig("form", "Width")), int.Parse(xml.getConfig("form", "Height")));
			// Enum.Parse takes the name written by FormWindowState.ToString, e.g. "Maximized".
			WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), xml.getConfig("form", "WindowState"));
		}
	}
}
