using System.Windows.Forms;

namespace MyCtlLibrary
{
	/// <summary>
	/// タブコントロール
	/// </summary>
	public class TabControlEx : TabControl
	{
	}
}
