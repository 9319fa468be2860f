/*
 * Shows the emphasis option panel under a title taken from the panel through IOptionPanel, and
 * copies the tip text of each selected-item change event into the label beside the OK button.
 */
using System.Windows.Forms;
using Ayuda.Dialogs.Options;
using Ayuda.Events;
using Ayuda.Interfaces;

namespace Ayuda.Dialogs
{
	/// <summary>
	/// オプションの設定を行うダイアログ
	/// </summary>
	public class OptionDialog : AyudaDialog
	{
		private System.Windows.Forms.Label lbl_title;
		private System.Windows.Forms.Label lbl_tips;
		private Ayuda.Dialogs.Options.EmphasisPanel pnl_emphasis;
		private System.Windows.Forms.Button cmd_ok;

		public OptionDialog()
		{
			InitializeComponent();
			IOptionPanel panel = this.pnl_emphasis;
			this.lbl_title.Text = panel.getTitle();
			panel.SelectedItemChange += new SelectedItemChangeEventHandler(panel_SelectedItemChange);
		}

		private void panel_SelectedItemChange(object sender, SelectedItemChangeEventArg e)
		{
			// The label shows only the tip from the latest event and stays empty until the panel
			// raises one.
			this.lbl_tips.Text = e.Tips;
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.lbl_title = new System.Windows.Forms.Label();
			this.pnl_emphasis = new Ayuda.Dialogs.Options.EmphasisPanel();
			this.lbl_tips = new System.Windows.Forms.Label();
			this.cmd_ok = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbl_title
			// 
			this.lbl_title.Location = new System.Drawing.Point(12, 9);
			this.lbl_title.Name = "lbl_title";
			this.lbl_title.Size = new System.Drawing.Size(373, 19);
			this.lbl_title.TabIndex = 0;
			// 
			// pnl_emphasis
			// 
			this.pnl_emphasis.Location = new System.Drawing.Point(12, 31);
			this.pnl_emphasis.Name = "pnl_emphasis";
			this.pnl_emphasis.Size = new System.Drawing.Size(373, 268);
			this.pnl_emphasis.TabIndex = 1;
			// 
			// lbl_tips
			// 
			this.lbl_tips.Location = new System.Drawing.Point(12, 305);
			this.lbl_tips.Name = "lbl_tips";
			this.lbl_tips.Size = new System.Drawing.Size(300, 19);
			this.lbl_tips.TabIndex = 2;
			// 
			// cmd_ok
			// 
			this.cmd_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmd_ok.Location = new System.Drawing.Point(320, 302);
			this.cmd_ok.Name = "cmd_ok";
			this.cmd_ok.Size = new System.Drawing.Size(65, 24);
			this.cmd_ok.TabIndex = 3;
			this.cmd_ok.Text = "OK";
			// 
			// OptionDialog
			// 
			this.AcceptButton = this.cmd_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(397, 336);
			this.Controls.Add(this.cmd_ok);
			this.Controls.Add(this.lbl_tips);
			this.Controls.Add(this.pnl_emphasis);
			this.Controls.Add(this.lbl_title);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionDialog";
			this.Text = "オプション";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
