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

		/// <summary>
		/// 選択位置がまだ削除されたタブページを指しているときは、ページの Enter を送らない。
		/// (Mono の TabControl はフォーカスのあるページを削除すると、選択位置を直す前にフォーカスをここへ移すため)
		/// </summary>
		protected override void OnEnter(System.EventArgs e)
		{
			if (SelectedIndex < TabCount)
			{
				base.OnEnter(e);
			}
		}
	}
}
