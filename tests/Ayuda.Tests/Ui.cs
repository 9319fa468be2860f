using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Ayuda.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ayuda.Tests
{
	/// <summary>
	/// Test helpers: private members of forms, and modal dialogs answered from a timer.
	/// </summary>
	static class Ui
	{
		private static BlockingCollection<Action> queue = new BlockingCollection<Action>();

		static Ui()
		{
			Thread thread = new Thread(delegate() { foreach (Action a in queue.GetConsumingEnumerable()) { a(); } });
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		/// <summary>
		/// Runs the test body on the one thread that owns every window (Mono's X11 driver wants one).
		/// </summary>
		public static void Run(Action body)
		{
			Exception error = null;
			ManualResetEvent done = new ManualResetEvent(false);
			queue.Add(delegate { try { body(); } catch (Exception e) { error = e; } done.Set(); });
			done.WaitOne();
			if (error != null) { ExceptionDispatchInfo.Capture(error).Throw(); }
		}

		/// <summary>
		/// Opens the main window. The views live in Cache for the whole process, so when the window
		/// closes (after its own Closed handler has saved the layout) they are taken out of it
		/// before it is disposed, and its handlers leave them, for the next test's window.
		/// </summary>
		public static MainForm Open()
		{
			MainForm form = new MainForm();
			form.Show();
			form.Closed += delegate {
				Field<DockingManagerExtender.DockingManagerExtender>(form, "dmx").DockingManager.HideAllContents();
				Cache.ItemView.DoubleClick -= form.itemView_DoubleClick;
				Cache.FunctionView.DoubleClick -= form.functionView_DoubleClick;
			};
			return form;
		}

		public static T Field<T>(object owner, string name)
		{
			Type t = owner.GetType();
			while (t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null) { t = t.BaseType; }
			return (T)t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		public static object Call(object owner, string name, params object[] args)
		{
			return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
		}

		/// <summary>
		/// Runs action; each modal form that opens meanwhile is handed to the next answer, which must
		/// close it. A modal form left open after the answers run out is closed after a while, and
		/// the test fails.
		/// </summary>
		public static void WithDialogs(Action action, params Action<Form>[] answers)
		{
			int next = 0, waited = 0;
			string unexpected = null;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate {
				Form top = null;
				foreach (Form f in Application.OpenForms) { if (f.Modal && f.Visible) { top = f; } }
				if (top == null) { waited = 0; return; }
				if (next < answers.Length) {
					timer.Stop();
					answers[next++](top);
					timer.Start();
				} else if (++waited > 20) {
					unexpected = top.Text;
					top.Close();
				}
			};
			timer.Start();
			try { action(); } finally { timer.Stop(); timer.Dispose(); }
			Assert.Null(unexpected);
			Assert.Equal(answers.Length, next);
		}

		/// <summary>Answers a file dialog with a path.</summary>
		public static void ChooseFile(Form f, string path)
		{
			foreach (Control c in f.Controls) {
				ComboBox cb = c as ComboBox;
				if (cb != null && cb.DropDownStyle != ComboBoxStyle.DropDownList) { cb.Text = path; }
			}
			((Button)f.AcceptButton).PerformClick();
		}

		public static T Find<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls) {
				if (c is T) { return (T)c; }
				T inner = Find<T>(c);
				if (inner != null) { return inner; }
			}
			return null;
		}
	}
}
