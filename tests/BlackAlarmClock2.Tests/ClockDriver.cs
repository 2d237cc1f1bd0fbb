using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AllaFen.Applications.BlackAlarmClock2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BlackAlarmClock2.Tests
{
	/// <summary>
	/// Drives the clock as a user would: its own handlers and controls, reached by name.
	/// </summary>
	static class ClockDriver
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public static T Get<T>(object owner, string field)
		{
			return (T)owner.GetType().GetField(field, All).GetValue(owner);
		}

		public static void Set(object owner, string field, object value)
		{
			owner.GetType().GetField(field, All).SetValue(owner, value);
		}

		public static object Call(object owner, string method, params object[] args)
		{
			try
			{
				return owner.GetType().GetMethod(method, All).Invoke(owner, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		/// <summary>Runs a control's click handler, as a click on it does.</summary>
		public static void Click(object owner, string handler)
		{
			Call(owner, handler, null, EventArgs.Empty);
		}

		/// <summary>A clock window, shown and loaded with the settings file given.</summary>
		public static Clock Start(string settingsFile)
		{
			Clock clock = new Clock();
			Set(clock, "SettingsFilePath", settingsFile);
			clock.Show();
			Application.DoEvents();
			return clock;
		}

		/// <summary>Lets the clock's timer run until the condition holds or the time is up.</summary>
		public static bool RunUntil(Func<bool> condition, int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return condition();
		}
	}

	/// <summary>
	/// While it lives, hands each window that is shown to the handler on a timer, so that modal
	/// dialogs can be answered; the handler returns true once it is done with a window. Texts lists
	/// the title of each window handled, in order.
	/// </summary>
	class Dialogs : IDisposable
	{
		readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		readonly List<Form> done = new List<Form>();
		public readonly List<string> Texts = new List<string>();

		public Dialogs(Func<Form, bool> handler)
		{
			timer.Interval = 100;
			timer.Tick += delegate
			{
				// A window that is hidden again counts as new when it is shown again.
				done.RemoveAll(form => !form.Visible);
				foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
				{
					if (form.Visible && !done.Contains(form) && handler(form))
					{
						done.Add(form);
						Texts.Add(form.Text);
					}
				}
			};
			timer.Start();
		}

		/// <summary>Closes every window shown but the clock's, as a user dismisses a message.</summary>
		public static Dialogs Dismissing()
		{
			return new Dialogs(form =>
			{
				if (form is Clock)
					return false;
				form.Close();
				return true;
			});
		}

		public static void ClickButton(Control owner, string text)
		{
			foreach (Control c in owner.Controls)
			{
				if (c is Button && c.Text == text)
				{
					((Button)c).PerformClick();
					return;
				}
			}
			throw new ArgumentException("No button " + text + " on " + owner.Text);
		}

		public void Dispose()
		{
			timer.Dispose();
		}
	}

	/// <summary>
	/// Captures what this process and the programs it starts write to standard error, where the
	/// stand-ins leave their trace.
	/// </summary>
	static class StdErr
	{
		[DllImport("libc")]
		static extern int dup(int fd);
		[DllImport("libc")]
		static extern int dup2(int fd, int fd2);
		[DllImport("libc")]
		static extern int close(int fd);

		/// <summary>Waits up to ten seconds for the text awaited, from a program started.</summary>
		public static string Capture(Action action, string awaited)
		{
			string path = Path.GetTempFileName();
			try
			{
				using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
				{
					Console.Error.Flush();
					int saved = dup(2);
					dup2((int)file.SafeFileHandle.DangerousGetHandle(), 2);
					try
					{
						action();
						Console.Error.Flush();
					}
					finally
					{
						dup2(saved, 2);
						close(saved);
					}
				}
				string text = File.ReadAllText(path);
				for (int i = 0; i < 100 && awaited != null && !text.Contains(awaited); i++)
				{
					Thread.Sleep(100);
					text = File.ReadAllText(path);
				}
				return text;
			}
			finally
			{
				File.Delete(path);
			}
		}

		public static string Capture(Action action)
		{
			return Capture(action, null);
		}
	}
}

namespace BlackAlarmClock2.Tests
{
	/// <summary>
	/// Each test gets its own settings file; the clock windows it opens are closed after it.
	/// </summary>
	public abstract class ClockTest : IDisposable
	{
		protected readonly string Folder = Path.Combine(Path.GetTempPath(), "clock-test-" + Guid.NewGuid().ToString("N"));
		readonly List<Clock> clocks = new List<Clock>();

		protected string SettingsFile
		{
			get { return Path.Combine(Folder, "Clock.config"); }
		}

		protected Clock Start()
		{
			Clock clock = ClockDriver.Start(SettingsFile);
			clocks.Add(clock);
			return clock;
		}

		public virtual void Dispose()
		{
			foreach (Clock clock in clocks)
			{
				if (!clock.IsDisposed)
				{
					clock.StopAlarm();
					clock.Close();
				}
			}
			if (Directory.Exists(Folder))
				Directory.Delete(Folder, true);
		}
	}
}
