/*
 * Checks what each alarm type does when it rings by reading the trace lines that the player, shell
 * and system calls write to standard error. Each test sets BuzzType and AlarmResource on the
 * static Clock.Settings, rings through the clock's "Alarm" label handler, and captures the output
 * with StdErr.Capture. Alarm types that start a process are checked through a shell script that
 * appends to a log file in the test's folder, polled with RunUntil. Session and power alarms show
 * a ShutDownForm, which a Dialogs timer answers while the alarm rings.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AllaFen.Applications.BlackAlarmClock2;
using Xunit;
using static BlackAlarmClock2.Tests.ClockDriver;

namespace BlackAlarmClock2.Tests
{
	/// <summary>
	/// What each alarm type does when the alarm goes off, seen in the trace its stand-in leaves.
	/// </summary>
	public class AlarmActionTests : ClockTest
	{
		/// <summary>Sets the alarm type and rings the test alarm, as the "Alarm" label does.</summary>
		string Ring(Clock clock, AlarmType type, string resource, string awaited)
		{
			// Clock.Settings is static and shared by every clock, so the type and resource have to
			// be set before the click that rings.
			Clock.Settings.BuzzType = type;
			Clock.Settings.AlarmResource = resource;
			// When awaited is given, Capture keeps rereading the output for up to ten seconds
			// until it appears, which covers a started process writing after the click returns;
			// with null it returns as soon as the handler does.
			return StdErr.Capture(() => Click(clock, "lblAlarm_Click"), awaited);
		}

		/// <summary>A shell script in the test's folder that appends the line given to Log.</summary>
		string Script(string name, string line)
		{
			// The folder is created only on demand, and ClockTest.Dispose deletes it with
			// everything in it.
			Directory.CreateDirectory(Folder);
			string script = Path.Combine(Folder, name);
			// The script's single command appends the given text to the log. Given "$@", it writes
			// the arguments the script was started with, one line per start.
			File.WriteAllText(script, "#!/bin/sh\necho " + line + " >> " + Log + "\n");
			// The script has to be executable before the clock starts it, so the test waits for
			// chmod to finish.
			System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
			return script;
		}

		string Log
		{
			get { return Path.Combine(Folder, "log"); }
		}

		[Fact]
		public void MediaFilesAndAudioCdsPlayThroughTheMediaPlayer()
		{
			Clock clock = Start();

			// The trace names the playlist followed by each media URL appended to it, here
			// "playlist /music/wake.mp3".
			string file = Ring(clock, AlarmType.ExternalSoundFile, "/music/wake.mp3", null);
			string stop = StdErr.Capture(() => Click(clock, "AlarmOff_Click"));
			// An audio CD alarm ignores its resource and plays the first drive's CD playlist, the
			// one named "drive 0".
			string cd = Ring(clock, AlarmType.AudioCD, "", null);

			Assert.Contains("Media player stand-in: play playlist /music/wake.mp3", file);
			Assert.Contains("Media player stand-in: stop", stop);
			Assert.Contains("Media player stand-in: play audio CD in drive 0", cd);
		}

		[Fact]
		public void AProgramIsStartedOnceWithItsOwnPathAsArgument()
		{
			Clock clock = Start();
			string program = Script("wake", "\"$@\"");
			Clock.Settings.BuzzType = AlarmType.Exe;
			Clock.Settings.AlarmResource = program;
			Clock.Settings.Repeating = true;

			Click(clock, "lblAlarm_Click");
			// The extra tick with Repeating set would start the program a second time if repeating
			// applied to programs.
			clock.BuzzTick();

			// Waits up to five seconds for the first start to write the log, then half a second
			// more so a second start would have time to append a line.
			Assert.True(RunUntil(() => File.Exists(Log), 5000));
			RunUntil(() => false, 500);
			// Exactly one line, and it equals the script's path, so the program ran once and was
			// given its own path as its argument.
			Assert.Equal(new[] { program }, File.ReadAllLines(Log));
		}

		[Fact]
		public void AScriptIsRunAndAnInternalSoundIsPlayedFromTheProgramsResources()
		{
			Clock clock = Start();
			string script = Script("wake.sh", "ran");

			// Only the log file is checked for a script; its creation shows the script ran.
			Ring(clock, AlarmType.Script, script, null);
			Click(clock, "AlarmOff_Click");
			string sound = Ring(clock, AlarmType.InternalSoundFile, "Resources/alarm.wav", null);

			Assert.True(RunUntil(() => File.Exists(Log), 5000));
			// The sound named by the resource path is passed to PlaySound from memory rather than
			// as a file name.
			Assert.Contains("win32 stand-in: PlaySound RIFF in memory, flags 5", sound);
		}

		[Fact]
		public void RepeatingOpensTheUrlAgainEverySecond()
		{
			Clock clock = Start();
			// Ticking the clock's Repeating check box is expected to write straight through to
			// Clock.Settings.Repeating.
			Get<CheckBox>(clock, "Repeating").Checked = true;
			Assert.True(Clock.Settings.Repeating);

			string repeated = Ring(clock, AlarmType.Url, "http://localhost/wake", "URL:http://localhost/wake");
			// While Repeating is set, one buzz tick opens the URL again, so the two captures
			// together hold two openings.
			repeated += StdErr.Capture(() => clock.BuzzTick(), "URL:http://localhost/wake");
			Click(clock, "AlarmOff_Click");
			Get<CheckBox>(clock, "Repeating").Checked = false;
			string once = Ring(clock, AlarmType.Url, "http://localhost/once", "URL:http://localhost/once");
			// With Repeating cleared, the tick opens nothing more, and the URL is expected to
			// appear only once.
			once += StdErr.Capture(() => clock.BuzzTick());
			RunUntil(() => false, 500);

			Assert.Equal(2, Regex.Matches(repeated, "Explorer stand-in: URL:http://localhost/wake").Count);
			Assert.Single(Regex.Matches(once, "Explorer stand-in: URL:http://localhost/once"));
		}

		/// <summary>Rings the alarm and answers the shutdown dialog with the button given.</summary>
		string RingAndAnswer(Clock clock, AlarmType type, Func<Form, bool> answer)
		{
			// Only a ShutDownForm is passed to answer; other windows are left alone, and the
			// handler keeps being offered the form until answer returns true.
			using (new Dialogs(form => form is ShutDownForm && answer(form)))
			{
				string trace = Ring(clock, type, "", null);
				// Stopping the alarm after each ring leaves the clock quiet, so the next
				// RingAndAnswer starts from a fresh ring.
				Click(clock, "AlarmOff_Click");
				return trace;
			}
		}

		static bool DoItNow(Form form)
		{
			// The "Do It Now" button goes ahead without waiting for the countdown.
			Dialogs.ClickButton(form, "Do It Now");
			return true;
		}

		[Fact]
		public void SessionAndPowerAlarmsGoThroughTheCountdownToExitWindows()
		{
			Clock clock = Start();

			string restart = RingAndAnswer(clock, AlarmType.Restart, DoItNow);
			string shutdown = RingAndAnswer(clock, AlarmType.Shutdown, DoItNow);
			string lockout = RingAndAnswer(clock, AlarmType.Lockout, DoItNow);
			string logoff = RingAndAnswer(clock, AlarmType.Logoff, form =>
			{
				// The countdown's last second: at zero it goes ahead by itself.
				Get<Label>(form, "lblCountdown").Text = "1";
				return true;
			});

			Assert.Contains("win32 stand-in: ExitWindowsEx 2", restart);
			// A restart first looks up the shutdown privilege before the ExitWindowsEx call.
			Assert.Contains("LookupPrivilegeValue SeShutdownPrivilege", restart);
			Assert.Contains("win32 stand-in: ExitWindowsEx 1", shutdown);
			Assert.Contains("win32 stand-in: LockWorkStation", lockout);
			Assert.Contains("win32 stand-in: ExitWindowsEx 0", logoff);
		}

		[Fact]
		public void CancelInTheCountdownDoesNothing()
		{
			Clock clock = Start();

			string trace = RingAndAnswer(clock, AlarmType.Shutdown, form =>
			{
				Dialogs.ClickButton(form, "Cancel");
				return true;
			});

			// After Cancel, neither ExitWindowsEx nor LockWorkStation may appear in the trace.
			Assert.DoesNotContain("ExitWindowsEx", trace);
			Assert.DoesNotContain("LockWorkStation", trace);
		}
	}
}
