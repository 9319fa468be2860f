/*
 * Shows the name and version of the assembly containing this code, read through reflection when
 * the dialog is built.
 */
using System.Reflection;
using System.Windows.Forms;

namespace Ayuda.Dialogs
{
	/// <summary>
	/// バージョン情報を表示するダイアログ
	/// </summary>
	public class VersionDialog : AyudaDialog
	{
		private System.Windows.Forms.Label lbl_name;
		private System.Windows.Forms.Label lbl_version;
		private System.Windows.Forms.Button cmd_ok;

		public VersionDialog()
		{
			InitializeComponent();
			AssemblyName asm = Assembly.GetExecutingAssembly().GetName();
			this.lbl_name.Text = asm.Name;
			this.lbl_version.Text = "Version " + asm.Version.ToString();
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.lbl_name = new System.Windows.Forms.Label();
			this.lbl_version = new System.Windows.Forms.Label();
			this.cmd_ok = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbl_name
			// 
			this.lbl_name.Location = new System.Drawing.Point(12, 12);
			this.lbl_name.Name = "lbl_name";
			this.lbl_name.Size = new System.Drawing.Size(220, 19);
			this.lbl_name.TabIndex = 0;
			// 
			// lbl_version
			// 
			this.lbl_version.Location = new System.Drawing.Point(12, 36);
			this.lbl_version.Name = "lbl_version";
			this.lbl_version.Size = new System.Drawing.Size(220, 19);
			this.lbl_version.TabIndex = 1;
			// 
			// cmd_ok
			// 
			this.cmd_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmd_ok.Location = new System.Drawing.Point(167, 64);
			this.cmd_ok.Name = "cmd_ok";
			this.cmd_ok.Size = new System.Drawing.Size(65, 24);
			this.cmd_ok.TabIndex = 2;
			this.cmd_ok.Text = "OK";
			// 
			// VersionDialog
			// 
			this.AcceptButton = this.cmd_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(244, 100);
			this.Controls.Add(this.cmd_ok);
			this.Controls.Add(this.lbl_version);
			this.Controls.Add(this.lbl_name);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VersionDialog";
			this.Text = "バージョン情報";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
