// Stand-in for the docking library's DockingManager: docks each shown content as a pane with a
// caption bar between the outer control (toolbar) and the inner control (which fills the rest),
// and keeps the layout as a small XML document of its own.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Crownwood.Magic.Menus;

namespace Crownwood.Magic.Docking
{
	/// <summary>
	/// ビューのドッキングを管理する
	/// </summary>
	public class DockingManager
	{
		public delegate void ContentHandler(Content c, EventArgs cea);
		public delegate void ContextMenuHandler(PopupMenu pm, CancelEventArgs cea);

		/// <summary>ビューが表示されたとき</summary>
		public event ContentHandler ContentShown;
		/// <summary>ビューが閉じられたとき</summary>
		public event ContentHandler ContentHidden;
		/// <summary>キャプションを右クリックしたとき</summary>
		public event ContextMenuHandler ContextMenu;

		private ContentCollection contents = new ContentCollection();
		private Control container;
		private Control outer;
		private int seq;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="container">ドッキング先</param>
		/// <param name="outer">ペインより外側に置くコントロール(null可)</param>
		public DockingManager(Control container, Control outer)
		{
			this.container = container;
			this.outer = outer;
		}

		/// <summary>ビューの一覧</summary>
		public ContentCollection Contents
		{
			get { return contents; }
		}

		/// <summary>ビューを表示する</summary>
		public void ShowContent(Content c)
		{
			if (c.visible) { return; }
			dock(c);
			c.visible = true;
			if (ContentShown != null) { ContentShown(c, EventArgs.Empty); }
		}

		/// <summary>ビューを閉じる</summary>
		public void HideContent(Content c)
		{
			if (!c.visible) { return; }
			undock(c);
			c.visible = false;
			if (ContentHidden != null) { ContentHidden(c, EventArgs.Empty); }
		}

		/// <summary>すべてのビューを表示する</summary>
		public void ShowAllContents()
		{
			foreach (Content c in contents) { ShowContent(c); }
		}

		/// <summary>すべてのビューを閉じる</summary>
		public void HideAllContents()
		{
			foreach (Content c in contents) { HideContent(c); }
		}

		/// <summary>
		/// ペインを作り、外側のコントロールのすぐ内側にドッキングする。
		/// 後から表示したものほど外側に並ぶ。
		/// </summary>
		private void dock(Content c)
		{
			Panel caption = new Panel();
			caption.Dock = DockStyle.Top;
			caption.Height = 18;
			caption.BackColor = SystemColors.ActiveCaption;
			Label title = new Label();
			title.Text = c.Title;
			title.Dock = DockStyle.Fill;
			title.ForeColor = SystemColors.ActiveCaptionText;
			title.TextAlign = ContentAlignment.MiddleLeft;
			Label close = new Label();
			close.Text = "x";
			close.Dock = DockStyle.Right;
			close.Width = 16;
			close.ForeColor = SystemColors.ActiveCaptionText;
			close.TextAlign = ContentAlignment.MiddleCenter;
			close.Click += delegate { HideContent(c); };
			MouseEventHandler rightClick = delegate(object sender, MouseEventArgs e) {
				if (e.Button == MouseButtons.Right && ContextMenu != null) {
					// Handlers always get a new, empty menu, and nothing is shown whatever they
					// set in Cancel; the docking library fills the menu with entries for its
					// contents and shows it unless a handler cancels.
					ContextMenu(new PopupMenu(), new CancelEventArgs());
				}
			};
			caption.MouseUp += rightClick;
			title.MouseUp += rightClick;
			caption.Controls.Add(title);
			caption.Controls.Add(close);

			c.pane = new Panel();
			c.pane.Dock = c.side;
			if (c.side == DockStyle.Left || c.side == DockStyle.Right) {
				c.pane.Width = c.size;
			} else {
				c.pane.Height = c.size;
			}
			c.control.Dock = DockStyle.Fill;
			c.pane.Controls.Add(c.control);
			c.pane.Controls.Add(caption);
			c.splitter = new Splitter();
			c.splitter.Dock = c.side;

			int index = (outer == null) ? container.Controls.Count : container.Controls.GetChildIndex(outer);
			container.Controls.Add(c.pane);
			container.Controls.SetChildIndex(c.pane, index);
			container.Controls.Add(c.splitter);
			container.Controls.SetChildIndex(c.splitter, index);
			c.order = ++seq;
		}

		/// <summary>ペインを外す(ビューのコントロールは残す)</summary>
		private void undock(Content c)
		{
			c.size = (c.side == DockStyle.Left || c.side == DockStyle.Right) ? c.pane.Width : c.pane.Height;
			c.pane.Controls.Remove(c.control);
			container.Controls.Remove(c.splitter);
			container.Controls.Remove(c.pane);
			c.splitter.Dispose();
			c.pane.Dispose();
			c.pane = null;
		}

		/// <summary>
		/// レイアウトをXMLのバイト列で返す。ドッキングした順に、タイトル・表示・位置・大きさを持つ。
		/// </summary>
		public byte[] SaveConfigToArray(Encoding encoding)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("DockingConfig");
			doc.AppendChild(root);
			ArrayList list = new ArrayList();
			foreach (Content c in contents) { list.Add(c); }
			list.Sort(new OrderComparer());
			foreach (Content c in list) {
				if (c.visible) {
					c.size = (c.side == DockStyle.Left || c.side == DockStyle.Right) ? c.pane.Width : c.pane.Height;
				}
				XmlElement e = doc.CreateElement("Content");
				e.SetAttribute("Title", c.Title);
				e.SetAttribute("Visible", c.visible.ToString());
				e.SetAttribute("Side", c.side.ToString());
				e.SetAttribute("Size", c.size.ToString());
				root.AppendChild(e);
			}
			return encoding.GetBytes(doc.OuterXml);
		}

		/// <summary>レイアウトをストリームに書き出す</summary>
		public void SaveConfigToStream(Stream stream)
		{
			byte[] data = SaveConfigToArray(Encoding.UTF8);
			stream.Write(data, 0, data.Length);
		}

		/// <summary>
		/// レイアウトを読み込み、ビューの表示・非表示と位置を合わせる。
		/// 読めないレイアウトは何も変えずに例外を投げる。
		/// </summary>
		public void LoadConfigFromStream(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			XmlNodeList nodes = doc.SelectNodes("/DockingConfig/Content");
			// 先にすべて解釈してから反映する
			object[][] entries = new object[nodes.Count][];
			for (int i = 0; i < nodes.Count; i++) {
				XmlElement e = (XmlElement)nodes[i];
				entries[i] = new object[] {
					contents[e.GetAttribute("Title")],
					bool.Parse(e.GetAttribute("Visible")),
					Enum.Parse(typeof(DockStyle), e.GetAttribute("Side")),
					int.Parse(e.GetAttribute("Size")) };
			}
			foreach (object[] entry in entries) {
				Content c = (Content)entry[0];
				if (c == null) { continue; }
				bool wasVisible = c.visible;
				if (wasVisible) { undock(c); }
				c.visible = false;
				c.side = (DockStyle)entry[2];
				c.size = (int)entry[3];
				if ((bool)entry[1]) {
					dock(c);
					c.visible = true;
					if (!wasVisible && ContentShown != null) { ContentShown(c, EventArgs.Empty); }
				} else if (wasVisible && ContentHidden != null) {
					ContentHidden(c, EventArgs.Empty);
				}
			}
		}

		private class OrderComparer : System.Collections.IComparer
		{
			public int Compare(object x, object y)
			{
				return ((Content)x).order.CompareTo(((Content)y).order);
			}
		}
	}
}
