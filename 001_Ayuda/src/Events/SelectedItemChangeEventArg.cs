using System;
using System.Windows.Forms;

namespace Ayuda.Events
{
	/// <summary>
	/// Itemが選択された場合のイベント用ハンドラ
	/// </summary>
	public class SelectedItemChangeEventArg : EventArgs
	{
		private string _tips;
		/// <summary>ヒント文章</summary>
		public string Tips{
			get{return _tips;}
			set{_tips=value;}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="value">ヒント文章</param>
		public SelectedItemChangeEventArg(string value){	
			// The text is kept as given; handlers can replace it through Tips.
			_tips = value;
		}
	}
}
