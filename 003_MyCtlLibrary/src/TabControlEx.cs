using System.Windows.Forms;

namespace MyCtlLibrary
{
	/// <summary>
	/// タブコントロール
	/// </summary>
	public class TabControlEx : TabControl
	{
		/// <summary>
		/// 表示中のタブページが削除され、選択位置が変わらないときは、その位置に来たページを表示する。
		/// (Mono の TabControl はこのときページを非表示のままにするため、ここで表示する)
		/// </summary>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			if (e.Control.Visible && SelectedIndex >= 0 && SelectedIndex < TabCount)
			{
				SelectedTab.Show();
			}
		}
	}
}
