using System.Windows.Forms;

namespace Ayuda.Dialogs {
	/// <summary>
	/// Ayudaのダイアログの基底クラス
	/// </summary>
	public class AyudaDialog : Form {
	}
}
