/*
 * Status bar with a 150-pixel progress bar docked at its right edge; its methods pass the maximum,
 * value, step and step-forward calls straight to that bar.
 */
using System.Windows.Forms;

namespace MyCtlLibrary
{
	/// <summary>
	/// 進捗を表示するステータスバー
	/// </summary>
	public class StatusBarEx : StatusBar
	{
		private ProgressBar progress;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public StatusBarEx()
		{
			progress = new ProgressBar();
			progress.Dock = DockStyle.Right;
			progress.Width = 150;
			this.Controls.Add(progress);
		}

		/// <summary>進捗の最大値を設定する</summary>
		public void SetMaximum(int max)
		{
			progress.Maximum = max;
		}

		/// <summary>進捗の現在値を設定する</summary>
		public void SetValue(int val)
		{
			// ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum to Maximum, so
			// set the maximum first.
			progress.Value = val;
		}

		/// <summary>進捗の増分を設定する</summary>
		public void SetStep(int step)
		{
			progress.Step = step;
		}

		/// <summary>進捗を増分だけ進める</summary>
		public void PerformStep()
		{
			progress.PerformStep();
		}
	}
}
