using System.Windows.Forms;

namespace Ayuda.Views {
	/// <summary>
	/// データベースビュー
	/// </summary>
	public class DBView : Control {
	}
}
