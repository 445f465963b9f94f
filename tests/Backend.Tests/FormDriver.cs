using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Backend.Tests
{
	/// <summary>
	/// Runs a window on a thread of its own and takes its steps from a timer, so that modal
	/// dialogs and message boxes are answered as a user would answer them.
	/// </summary>
	public class FormDriver
	{
		private readonly Queue<KeyValuePair<Func<bool>, Action>> _steps = new Queue<KeyValuePair<Func<bool>, Action>>();

		public FormDriver When<T>(Action<T> action) where T : Form
		{
			_steps.Enqueue(new KeyValuePair<Func<bool>, Action>(() => Top<T>() != null, () => action(Top<T>())));
			return this;
		}

		public FormDriver Answer(string caption, DialogResult result)
		{
			_steps.Enqueue(new KeyValuePair<Func<bool>, Action>(() => Box(caption) != null, () => Box(caption).DialogResult = result));
			return this;
		}

		public static T Top<T>() where T : Form
		{
			Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
			return top as T;
		}

		private static Form Box(string caption)
		{
			Form top = Top<Form>();
			return top != null && top.Text == caption ? top : null;
		}

		public static T Get<T>(object owner, string field)
		{
			return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		public static void Click(object owner, string button)
		{
			Get<Button>(owner, button).PerformClick();
		}

		/// <summary>Runs the program's start until its window closes; fails when a step is not reached in time.</summary>
		public void Run(Action start)
		{
			Exception error = null;
			Thread thread = new Thread(() =>
			{
				DateTime end = DateTime.Now.AddSeconds(90);
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
				bool failed = false;
				Action<Exception> fail = ex =>
				{
					error = error ?? ex;
					failed = true;
				};
				// A step runs from the message loop, not inside Tick: Mono's timer does not tick
				// again while its handler runs, and a step may open a modal dialog.
				timer.Tick += delegate
				{
					try
					{
						// After a failure each tick closes the top window, so the thread ends.
						Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
						if (failed && top != null)
						{
							if (top.Modal)
								top.DialogResult = DialogResult.Cancel;
							else
								top.Dispose();
						}
						else if (!failed && _steps.Count > 0 && _steps.Peek().Key())
						{
							Action step = _steps.Dequeue().Value;
							Application.OpenForms.Cast<Form>().Last(f => f.Visible).BeginInvoke((MethodInvoker)delegate
							{
								try { step(); }
								catch (Exception ex) { fail(ex); }
							});
						}
						else if (!failed && DateTime.Now > end)
							throw new TimeoutException(string.Format("step {0} from the end was not reached; showing: {1}", _steps.Count, string.Join(", ", Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.Text))));
					}
					catch (Exception ex)
					{
						fail(ex);
					}
				};
				timer.Start();
				try
				{
					start();
				}
				catch (Exception ex)
				{
					error = error ?? ex;
				}
				timer.Stop();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error is System.Reflection.TargetInvocationException)
				error = error.InnerException;
			if (error != null)
				throw new Exception("window: " + error.Message, error);
			Assert.Empty(_steps);
		}
	}
}
