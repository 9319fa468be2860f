// Stand-in for the docking library's popup menu (Crownwood.Magic.Menus): handed to the ContextMenu event only.
namespace Crownwood.Magic.Menus
{
	/// <summary>
	/// キャプションの右クリックで渡されるメニュー(代替実装は項目を持たない)
	/// </summary>
	public class PopupMenu
	{
	}
}
