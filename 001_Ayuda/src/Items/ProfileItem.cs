/*
 * Holds profile settings as values stored by key through BaseItem's getKey and setKey. Each
 * property reads and writes under a key equal to its own name. The constructor gives every XML
 * setting an empty string and seeds both per-tab lists, so a new profile starts with one default
 * tab.
 */
using System.Collections;
using Ayuda.Common;

namespace Ayuda.Items
{
	/// <summary>
	/// プロファイルのアイテムクラス
	/// </summary>
	public class ProfileItem : BaseItem
	{

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ProfileItem()
		{
			// Each XML setting starts as "" rather than unset, so the string getters have a value
			// to return before anything is assigned.
			EmphasisXml = "";
			ExcelFormatItemXml ="";
			FormatXml ="";
			WindowXml ="";
			MainFormXml = "";

            // The tab list starts with the single default name Const.TAB_NAME_DEF.
            TabNames = new ArrayList();
            TabNames.Add(Const.TAB_NAME_DEF);

            // The formatter list also starts with one entry, "". This makes index 0 of Formatters
            // pair with the default tab at index 0 of TabNames.
            Formatters = new ArrayList();
            Formatters.Add("");

		}

		/// <summary>
		/// 強調文字のルール
		/// </summary>
		public string EmphasisXml
		{
			// Each getter casts the stored value, so a value of another type stored under this key
			// throws InvalidCastException.
			get { return (string) getKey("EmphasisXml"); } 
			set { setKey("EmphasisXml",value); }
		}

		/// <summary>
		/// Excel出力のフォーマット
		/// </summary>
		public string ExcelFormatItemXml 
		{
			get { return (string) getKey("ExcelFormatItemXml");}      
			set { setKey("ExcelFormatItemXml",value);}
		}
        public string FormatXml
        {
            get { return (string)getKey("FormatXml"); }
            set { setKey("FormatXml", value); }
        }
		public string WindowXml 
		{
			get { return (string) getKey("WindowXml");}      
			set { setKey("WindowXml",value);}
		}
        public string MainFormXml
        {
            get { return (string)getKey("MainFormXml"); }
            set { setKey("MainFormXml", value); }
        }
        /// <summary>
        /// タブページの名前
        /// <remarks>
        /// タブページの数だけ存在します。
        /// </remarks>
        /// </summary>
        public ArrayList TabNames
        {
            get { return (ArrayList)getKey("TabNames"); }
            set { setKey("TabNames", value); }
        }
        /// <summary>
        /// タブページごとのフォーマッタ
        /// <remarks>
        /// タブページの数だけ存在します。
        /// </remarks>
        /// </summary>
        public ArrayList Formatters
        {
            get { return (ArrayList)getKey("Formatters"); }
            set { setKey("Formatters", value); }
        }


    }
}
