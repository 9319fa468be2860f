// Stand-in for the docking library's DockingManagerExtender component: holds the settings that
// the form designer gives it and hands the docking work to DockingManager.
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Crownwood.Magic.Common;
using Crownwood.Magic.Docking;

namespace DockingManagerExtender
{
	/// <summary>
	/// フォームにドッキング機能を付けるコンポーネント
	/// </summary>
	public class DockingManagerExtender : Component
	{
		private DockingManager manager;

		public DockingManagerExtender(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>状態の自動保存(代替実装では行わない)</summary>
		public bool AutomaticStatePersistence { get; set; }
		/// <summary>ドッキング先のコントロール</summary>
		public Control ContainerControl { get; set; }
		/// <summary>残りの領域を埋めるコントロール</summary>
		public Control InnerControl { get; set; }
		/// <summary>ペインより外側に置くコントロール</summary>
		public Control OuterControl { get; set; }
		public bool PlainTabBorder { get; set; }
		public VisualStyle VisualStyle { get; set; }

		/// <summary>ドッキングマネージャ(初めて使うときに作る)</summary>
		public DockingManager DockingManager
		{
			get
			{
				// Built once from ContainerControl and OuterControl; InnerControl is never read
				// here, while the docking library's manager uses the inner control to keep docked
				// panes from covering it.
				if (manager == null) { manager = new DockingManager(ContainerControl, OuterControl); }
				return manager;
			}
		}

		// デザイナが設定するコントロールごとの値。代替実装はドッキングマネージャに登録された
		// ビューだけをドッキングするので、これらの値は使わない。
		public void SetADockingEnable(Control c, bool val) { }
		public void SetCloseButton(Control c, bool val) { }
		public void SetCloseOnHide(Control c, bool val) { }
		public void SetDockingStyle(Control c, DockStyle val) { }
		public void SetFullTitle(Control c, string val) { }
		public void SetIcon(Control c, Icon val) { }
		public void SetTabbedMode(Control c, bool val) { }
		public void SetTitle(Control c, string val) { }

		/// <summary>レイアウトを読み込む</summary>
		public void LoadConfigFromStream(Stream stream)
		{
			DockingManager.LoadConfigFromStream(stream);
		}

		/// <summary>レイアウトを保存する</summary>
		public void SaveConfigToStream(Stream stream)
		{
			DockingManager.SaveConfigToStream(stream);
		}
	}
}
