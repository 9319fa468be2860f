// Stand-in for the docking library's Content: one control docked under a title.
using System.Collections;
using System.Windows.Forms;

namespace Crownwood.Magic.Docking
{
	/// <summary>
	/// ドッキングされる一つのビュー
	/// </summary>
	public class Content
	{
		internal Control control;
		internal bool visible;
		internal DockStyle side = DockStyle.Left;
		internal int size = 150;
		// ドッキングした順番(レイアウトの保存順)
		internal int order;
		internal Panel pane;
		internal Splitter splitter;
		private string title;

		internal Content(Control control, string title)
		{
			this.control = control;
			this.title = title;
		}

		/// <summary>タイトル</summary>
		public string Title
		{
			// Read-only in this stub, whereas the docking library's Content also lets Title be
			// set.
			get { return title; }
		}
	}

	/// <summary>
	/// タイトルで引けるビューの一覧
	/// </summary>
	public class ContentCollection : IEnumerable
	{
		private ArrayList list = new ArrayList();

		/// <summary>コントロールをタイトル付きで追加する</summary>
		public Content Add(Control control, string title)
		{
			Content c = new Content(control, title);
			list.Add(c);
			return c;
		}

		/// <summary>タイトルで取得する(無い場合はnull)</summary>
		public Content this[string title]
		{
			get
			{
				foreach (Content c in list)
				{
					if (c.Title == title) { return c; }
				}
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}
