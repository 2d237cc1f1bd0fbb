/*
 * Drives the clock's start-up end to end through Clock.Main and the Registration class, using
 * Dialogs to see and answer each form as it opens. The constructor and Dispose share one cleanup,
 * so every test begins with no registry key, no .reg or .lic file beside the executable and no
 * settings file, and leaves none behind. The private trial dates and the private registration
 * check are reached by reflection. A test can therefore put the trial start in the past and see
 * the check's own exception rather than a dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AllaFen.Applications.BlackAlarmClock2;
using Galvirel;
using Microsoft.Win32;
using Xunit;
using static BlackAlarmClock2.Tests.ClockDriver;

namespace BlackAlarmClock2.Tests
{
	/// <summary>
	/// The start as Clock.Main runs it: licence and trial check, reminder, clock. Each test starts
	/// from a fresh install and leaves none of its files or registry values behind.
	/// </summary>
	public class StartTests : IDisposable
	{
		/// <summary>
		/// Registry key under HKLM that the first registration check fills in; Dispose removes the
		/// whole tree.
		/// </summary>
		const string Key = @"Software\Northwind Labs\Black Alarm Clock 2";
		static readonly string Program = Application.ExecutablePath;
		static readonly string DefaultSettings = Application.LocalUserAppDataPath + "/Clock.config";

		public StartTests()
		{
			// Cleaning up before the test as well means leftovers from an earlier failed run
			// cannot make a first start look like a later one.
			Dispose();
		}

		public void Dispose()
		{
			// The false argument makes a missing key no error, and File.Delete does nothing for a
			// missing file, so the cleanup also works on a fresh install.
			Registry.LocalMachine.DeleteSubKeyTree(Key, false);
			File.Delete(Program + ".reg");
			File.Delete(Program + ".lic");
			File.Delete(DefaultSettings);
		}

		static void SetTrialStart(DateTime registry, DateTime file)
		{
			// The two parameters map to the registry copy and the file copy of the trial start.
			// Setting both to the same old date fakes an aged trial, and setting them apart fakes
			// a mismatch.
			typeof(Registration).GetProperty("RegDate", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, registry);
			typeof(Registration).GetProperty("FileDate", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, file);
		}

		static Exception CheckRegistration()
		{
			try
			{
				// Invoke wraps whatever the method throws in TargetInvocationException. Unwrapping
				// it below returns the method's own exception, and null means the check passed.
				typeof(Registration).GetMethod("CheckRegistration", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);
				return null;
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				return e.InnerException;
			}
		}

		[Fact]
		public void StartShowsTheReminderThenTheTickingClockThenTheReminderAgain()
		{
			List<string> reminders = new List<string>();
			string firstTime = null, laterTime = null;

			// Returning true tells Dialogs the form was handled, and false lets it run on.
			// Returning false while the clock's text still equals its first reading keeps the
			// clock open until the display changes, which shows the timer ticks. Closing it then
			// lets Main show the reminder a second time.
			using (new Dialogs(form =>
			{
				if (form is RegistrationForm)
				{
					reminders.Add(Get<Label>(form, "label1").Text);
					Dialogs.ClickButton(form, "Exit");
					return true;
				}
				if (!(form is Clock))
					return false;
				string shown = Get<Label>(form, "ClockDisplay").Text;
				if (firstTime == null)
					firstTime = shown;
				if (shown == firstTime)
					return false;
				laterTime = shown;
				form.Close();
				return true;
			}))
				Clock.Main(new string[0]);

			Assert.Equal(2, reminders.Count);
			Assert.Equal("Black Alarm Clock 2 is not known to be registered. Please register this software.", reminders[0]);
			Assert.StartsWith("Now wasn't that so nice?", reminders[1]);
			// The later reading must lie within five seconds of now. For example, 10:15:02 shown
			// against 10:15:04 now differs by 2 s and passes.
			TimeSpan shownTime = DateTime.Parse(laterTime).TimeOfDay;
			Assert.True(Math.Abs((DateTime.Now.TimeOfDay - shownTime).TotalSeconds) < 5);
			Assert.NotEqual(firstTime, laterTime);
			Assert.True(File.Exists(DefaultSettings));
		}

		[Fact]
		public void ALicenceFileIsCheckedWithTheLicenceServerWhichRefusesIt()
		{
			// The licence record is stored encoded with ASCIIEncode at shift 52, the same shift
			// the round-trip test in MiscUtilTests uses.
			File.WriteAllText(Program + ".lic", MiscUtil.ASCIIEncode("0001@@ann@example.com|Ann|2024-01-01|TXN-1", 52));

			bool registered = true;
			string trace = StdErr.Capture(() => registered = Registration.IsRegistered);

			Assert.False(registered);
			// The trace must hold both the connection check and the server's refusal naming the
			// licence's address, so the refusal comes from the server query and not from reading
			// the file alone.
			Assert.Contains("InternetGetConnectedState", trace);
			Assert.Contains("Licence server stand-in: refused Black Alarm Clock 2 for ann@example.com", trace);
		}

		[Fact]
		public void TheTrialIsRecordedAtTheFirstStartAndRefusesToStartPast30Days()
		{
			// On a fresh install the first check passes and records the trial start in both the
			// .reg file and the registry.
			Assert.Null(CheckRegistration());
			Assert.True(File.Exists(Program + ".reg"));
			Assert.NotNull(Registry.LocalMachine.OpenSubKey(Key).GetValue("l33t_haxx0r"));
			Assert.False(Registration.IsExpired);

			// 31 days back is one day past the 30-day trial. Because both copies agree, the start
			// must refuse as expired rather than as a mismatch.
			DateTime start = DateTime.Now.AddDays(-31);
			SetTrialStart(start, start);
			List<Form> seen = new List<Form>();

			Dialogs dialogs = new Dialogs(form =>
			{
				seen.Add(form);
				form.Close();
				return true;
			});
			using (dialogs)
				Clock.Main(new string[0]);

			// Three dialogs and no Clock form show that an expired start stops before the clock is
			// built.
			Assert.Equal(new[] { "Black Alarm Clock", "Register Black Alarm Clock", "?" }, dialogs.Texts);
			Assert.DoesNotContain(seen, form => form is Clock);
			// Deleting the .reg file first shows that the expired message does not depend on that
			// file being present.
			File.Delete(Program + ".reg");
			Assert.Contains("expired", CheckRegistration().Message);
		}

		[Fact]
		public void TrialDatesThatDoNotMatchRefuseToStart()
		{
			// The registry copy says today and the file copy says two days back. The dates
			// disagree, so the check refuses with UnregisteredException instead of an expiry
			// message.
			SetTrialStart(DateTime.Now, DateTime.Now.AddDays(-2));

			Exception refused = CheckRegistration();

			Assert.IsType<Registration.UnregisteredException>(refused);
			Assert.StartsWith("Haxx0r!", refused.Message);
		}

		[Fact]
		public void RegisterNowOpensThePurchasePage()
		{
			string trace = StdErr.Capture(() =>
			{
				// Any form shown gets its Register Now button clicked and is then closed, so the
				// trace ends up holding the launch of the purchase URL.
				using (new Dialogs(form =>
				{
					Dialogs.ClickButton(form, "Register Now");
					form.Close();
					return true;
				}))
					Registration.ShowRegistrationDialog("Please register.");
			}, "Explorer stand-in");

			Assert.Contains("Explorer stand-in: URL:" + Registration.RegisterUrl, trace);
		}
	}
}
