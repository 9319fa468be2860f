// Stand-in for the docking library's visual style (Crownwood.Magic.Common): only the value MainForm sets.
namespace Crownwood.Magic.Common
{
	/// <summary>
	/// 描画スタイル(代替実装では見た目は変わらない)
	/// </summary>
	public enum VisualStyle
	{
		IDE,
		Plain
	}
}
