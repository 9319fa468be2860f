using System.Windows.Forms;
using Ayuda.Common;

namespace Ayuda.Views {
	/// <summary>
	/// 書式を一つ持つタブページ
	/// </summary>
	public class FormatPage : TabPage {
		private FormatBox formatBox;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="tabName">タブの名前</param>
		public FormatPage(string tabName) : this(tabName, new FormatBox()) {
		}

		/// <summary>
		/// 書式(RTF)を指定したコンストラクタ
		/// </summary>
		/// <param name="tabName">タブの名前</param>
		/// <param name="text">書式(RTF)</param>
		public FormatPage(string tabName, string text) : this(tabName, new FormatBox(text)) {
		}

		private FormatPage(string tabName, FormatBox box) : base(tabName) {
			formatBox = box;
			this.Controls.Add(formatBox);
		}

		/// <summary>
		/// 書式の文字を着色し直す
		/// </summary>
		public void textColorFormat() {
			formatBox.SuspendColor();
			formatBox.changeColor();
		}
	}
}
