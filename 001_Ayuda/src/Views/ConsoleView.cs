/*
 * A tab control whose pages are FormatPage instances named by the caller. InitTabPage empties it
 * and adds one page named Const.TAB_NAME_DEF, while the remaining methods add, remove or rename
 * single pages; remove and rename take a position that must lie within TabPages, or the collection
 * throws.
 */
using System.Windows.Forms;
using MyCtlLibrary;
using Ayuda.Interfaces;
using Ayuda.Common;

namespace Ayuda.Views
{
	/// <summary>
	/// 多重TAB用コントロール<br></br>
	/// 同時にエディタ上の複数ファイルを管理する
	/// </summary>
	public class ConsoleView : TabControlEx , ITabControl
	{
		public ConsoleView(){
			InitializeComponent();
		}

		public void InitTabPage(){
			this.ClearTabPage();
			this.AddTabPage(Const.TAB_NAME_DEF);
		}
		public void ClearTabPage(){
			this.TabPages.Clear();
		}

		public void AddTabPage(string tabName){
			this.TabPages.Add(new FormatPage(tabName));	
		}

		public void AddTabPage(string tabName , string text){
			this.TabPages.Add(new FormatPage(tabName , text));	
		}

		public void RemoveTabPage(int index){
			this.TabPages.RemoveAt(index);
		}
		public void RenameTabPage(string tabName , int index){
			this.TabPages[index].Text = tabName;
		}

		#region Windows フォーム デザイナで生成されたコード
		// プロパティ ページ/プロジェクトの設定ページの [デザイン ビュー] 上で
		// この領域を変更してください。
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ConsoleView
			// 
			this.ResumeLayout(false);

		}
		#endregion

	}
}
