using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZaldeRia.Controls;

// Mono's Windows Forms is not thread-safe: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RulWizTests
{
	/// <summary>
	/// One thing the user does in a window: when the top window is of the right kind, Do runs
	/// on it.
	/// </summary>
	internal class Step
	{
		public Func<Form, bool> When;
		public Action<Form> Do;
		public string Name;
	}

	/// <summary>
	/// Drives the program's modal windows as a user would: the work (say ShowWizardFile) runs on
	/// a thread of its own, and a timer in its message loop takes the steps one after the other.
	/// A window that no step closes is closed after a while, so that no test waits for ever.
	/// </summary>
	internal static class Ui
	{
		public static readonly List<string> Messages = new List<string>();

		public static T Drive<T>(Func<T> work, params Step[] steps)
		{
			T result = default(T);
			Exception error = null;
			Messages.Clear();
			Queue<Step> todo = new Queue<Step>(steps);
			Thread thread = new Thread(() =>
			{
				bool bpending = false;
				Stopwatch watch = Stopwatch.StartNew();
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 40;
				timer.Tick += delegate
				{
					Form top = Top();
					if (bpending || top == null)
						return;
					if (watch.Elapsed.TotalSeconds > 20 || error != null)
					{
						if (error == null)
							error = new Exception("Stuck in " + top.GetType().Name + " '" + top.Text + "' before: " + (todo.Count > 0 ? todo.Peek().Name : "(no step left)"));
						CloseAll();
						return;
					}
					if (todo.Count == 0 || !todo.Peek().When(top))
						return;
					Step step = todo.Dequeue();
					bpending = true;
					// Posted, so that a dialog the step opens runs while the timer goes on.
					top.BeginInvoke(new MethodInvoker(delegate
					{
						bpending = false;
						try
						{
							step.Do(top);
						}
						catch (Exception e)
						{
							error = new Exception("Step " + step.Name + " failed: " + e.Message, e);
						}
					}));
				};
				timer.Start();
				try
				{
					result = work();
				}
				catch (Exception e)
				{
					error = error ?? e;
				}
				timer.Stop();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error != null)
				throw new Exception(error.Message, error);
			Assert.True(todo.Count == 0, "Steps not taken: " + (todo.Count > 0 ? todo.Peek().Name : ""));
			return result;
		}

		/// <summary>
		/// The window the user works in: the last one shown.
		/// </summary>
		public static Form Top()
		{
			Form top = null;
			foreach (Form f in Application.OpenForms)
				if (f.Visible && !f.IsDisposed)
					top = f;
			return top;
		}

		private static void CloseAll()
		{
			List<Form> forms = new List<Form>();
			foreach (Form f in Application.OpenForms)
				forms.Add(f);
			for (int i = forms.Count - 1; i >= 0; i--)
			{
				forms[i].DialogResult = DialogResult.Cancel;
				forms[i].Close();
			}
		}

		public static Step On<TForm>(string name, Action<TForm> act) where TForm : Form
		{
			return new Step { Name = name, When = f => f is TForm, Do = f => act((TForm)f) };
		}

		/// <summary>
		/// A message box: keeps its text in Messages and presses the button.
		/// </summary>
		public static Step Box(string button)
		{
			return new Step
			{
				Name = "message box, " + button,
				When = f => f.GetType().Name == "MessageBoxForm",
				Do = f =>
				{
					Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
					Click(f, button);
				}
			};
		}

		/// <summary>
		/// A control of the window by its name, or a button by its text.
		/// </summary>
		public static T Ctl<T>(Form f, string name) where T : Control
		{
			Control[] found = f.Controls.Find(name, true);
			if (found.Length > 0)
				return (T)found[0];
			foreach (Control c in f.Controls)
				if (c is T && c.Text.Replace("&", "") == name)
					return (T)c;
			throw new ArgumentException("No control " + name + " in " + f.Name);
		}

		public static void Click(Form f, string button)
		{
			Ctl<Button>(f, button).PerformClick();
		}

		public static void Type(Form f, string textbox, string text)
		{
			TextBox tb = Ctl<TextBox>(f, textbox);
			tb.Text = text;
		}

		/// <summary>
		/// A click as the window system sends it, so that what the click does runs inside the
		/// message loop's own dispatch, as a user's click would.
		/// </summary>
		public static void PostClick(Control c, int x = 5, int y = 5)
		{
			IntPtr point = (IntPtr)((y << 16) | x);
			Type xplatui = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
			Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
			MethodInfo post = xplatui.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public,
				null, new Type[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
			// WM_LBUTTONDOWN then WM_LBUTTONUP at (x, y).
			post.Invoke(null, new object[] { c.Handle, Enum.ToObject(msg, 0x0201), (IntPtr)1, point });
			post.Invoke(null, new object[] { c.Handle, Enum.ToObject(msg, 0x0202), IntPtr.Zero, point });
		}

		#region Click lists
		public static int Row(ListBox lb, string text)
		{
			for (int i = 0; i < lb.Items.Count; i++)
				if (lb.Items[i].ToString().Contains(text))
					return i;
			throw new ArgumentException("No row '" + text + "' in " + lb.Name + ": " + string.Join(" | ", Rows(lb)));
		}

		public static string[] Rows(ListBox lb)
		{
			string[] rows = new string[lb.Items.Count];
			for (int i = 0; i < rows.Length; i++)
				rows[i] = lb.Items[i].ToString();
			return rows;
		}

		/// <summary>
		/// Selects the row with the text and presses the key on the list.
		/// </summary>
		public static void Key(Form f, string listbox, string row, Keys key)
		{
			ListBox lb = Ctl<ListBox>(f, listbox);
			lb.SelectedIndex = Row(lb, row);
			Raise(lb, "OnKeyDown", new KeyEventArgs(key));
		}

		public static void Raise(Control c, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
		}

		/// <summary>
		/// Clicks with the mouse the first point of the row that the test says is a hit: its
		/// check box or its link.
		/// </summary>
		public static void Mouse(ListBox lb, int index, Func<ClickListItem, int, int, bool> hit)
		{
			lb.Refresh();
			System.Drawing.Rectangle r = lb.GetItemRectangle(index);
			ClickListItem cli = (ClickListItem)lb.Items[index];
			cli.UpdateItemVerticalPosition(r.Y);
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
					if (hit(cli, x, y))
					{
						Raise(lb, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
						return;
					}
			throw new ArgumentException("Nothing to click in row " + index);
		}
		#endregion
	}
}
