using System.Windows.Forms;

namespace MyCtlLibrary
{
	/// <summary>
	/// リストビュー
	/// </summary>
	public class ListViewEx : ListView
	{
	}
}
