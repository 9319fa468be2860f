/*
 * A read-only, scrollable window showing help text that its constructor loads once from a resource
 * embedded in the running assembly.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Text;
using Ayuda.Common;

namespace Ayuda.Dialogs
{
	/// <summary>
	/// Summary description for HelpDialog.
	/// </summary>
	public class HelpDialog : AyudaDialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBox1;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() 
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Location = new System.Drawing.Point(0, 0);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(598, 364);
			this.textBox1.TabIndex = 0;
			// 
			// HelpDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(598, 364);
			this.Controls.Add(this.textBox1);
			this.Name = "HelpDialog";
			this.Text = "ヘルプ";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion


		public HelpDialog()
		{
			InitializeComponent();

			// リソース取得
			Assembly asm = Assembly.GetExecutingAssembly();
			// GetManifestResourceStream returns null when no resource has this name, and the
			// StreamReader below then throws.
			Stream st = asm.GetManifestResourceStream("Ayuda.help.txt");

			// ヘルプファイル読込
			using (StreamReader sr = new StreamReader(st, Encoding.GetEncoding(932)))
			{
				// The text is decoded with code page 932 rather than UTF-8, so the resource must
				// be stored in that encoding.
				this.textBox1.Text = sr.ReadToEnd();
			}
			this.textBox1.BackColor = this.textBox1.BackColor;
			// Places the caret at the start with nothing selected, so the text is not shown
			// highlighted.
			this.textBox1.Select(0, 0);
		}

	}
}
