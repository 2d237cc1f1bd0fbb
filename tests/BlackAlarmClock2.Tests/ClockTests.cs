/*
 * Drives the clock window through its own handlers to check setting, arming, ringing and stopping
 * the alarm, choosing alarm types and display settings, the tray, the compact view, and saving and
 * loading settings. Each test starts a clock with its own settings file through ClockTest and
 * reads the results from the static Clock.Settings and from controls fetched by field name. Modal
 * dialogs that a handler opens are answered by a Dialogs timer that runs inside the dialog's
 * message loop. The object has to be created before the Click that opens the dialog and disposed
 * after it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AllaFen.Applications.BlackAlarmClock2;
using Xunit;
using static BlackAlarmClock2.Tests.ClockDriver;

namespace BlackAlarmClock2.Tests
{
	public class ClockTests : ClockTest
	{
		/// <summary>
		/// The Dialogs returned must be disposed by the caller; it fills only an AlarmTimeSelect,
		/// presses OK, and ignores every other window.
		/// </summary>
		static Dialogs SetTime(string time, bool useDate, string date)
		{
			return new Dialogs(form =>
			{
				if (!(form is AlarmTimeSelect))
					return false;
				Get<TextBox>(form, "txtTime").Text = time;
				// The check box is set before the date is typed, and its CheckedChanged handler
				// enables or disables the date box to match.
				Get<CheckBox>(form, "chkSpecifyDate").Checked = useDate;
				Get<TextBox>(form, "txtDate").Text = date;
				Dialogs.ClickButton(form, "OK");
				return true;
			});
		}

		[Fact]
		public void SetAlarmTakesADailyTimeOrADateAndTime()
		{
			Clock clock = Start();

			using (SetTime("07:30:15", false, ""))
				Click(clock, "cmdSet_Click");
			Assert.False(Clock.Settings.SpecifyDate);
			Assert.Equal(new TimeSpan(7, 30, 15), Clock.Settings.AlarmDateTime.TimeOfDay);
			// A daily alarm is shown as the long time string alone.
			Assert.Equal(Clock.Settings.AlarmDateTime.ToLongTimeString(), Get<Label>(clock, "AlarmTime").Text);

			DateTime day = DateTime.Today.AddDays(3);
			using (SetTime("06:00", true, day.ToShortDateString()))
				Click(clock, "cmdSet_Click");
			Assert.True(Clock.Settings.SpecifyDate);
			Assert.Equal(day.AddHours(6), Clock.Settings.AlarmDateTime);
			// A dated alarm is shown as its short date and short time, for example the date three
			// days ahead followed by 06:00.
			Assert.Equal(day.ToShortDateString() + " " + day.AddHours(6).ToShortTimeString(), Get<Label>(clock, "AlarmTime").Text);
		}

		[Fact]
		public void TextThatIsNoTimeIsRefusedWithAWarningAndTheDialogAgain()
		{
			Clock clock = Start();
			int shown = 0;

			// The first showing gets text that cannot be parsed and the second gets 06:45:00; any
			// other window except the clock, here the error message, is closed as a user would
			// dismiss it.
			Dialogs dialogs = new Dialogs(form =>
			{
				if (form is AlarmTimeSelect)
				{
					Get<TextBox>(form, "txtTime").Text = ++shown == 1 ? "half past seven" : "06:45:00";
					Dialogs.ClickButton(form, "OK");
					return true;
				}
				if (form is Clock)
					return false;
				form.Close();
				return true;
			});
			using (dialogs)
				Click(clock, "cmdSet_Click");

			// The titles prove the order: the dialog, an "Error" message for the bad text, then
			// the dialog again.
			Assert.Equal(new[] { "Alarm Time", "Error", "Alarm Time" }, dialogs.Texts);
			Assert.Equal(new TimeSpan(6, 45, 0), Clock.Settings.AlarmDateTime.TimeOfDay);
		}

		[Fact]
		public void ADatedAlarmAlreadyPastIsDisarmed()
		{
			Clock clock = Start();
			Click(clock, "cmdArm_Click");
			Assert.True(Clock.Settings.Armed);

			// Setting a date already past, yesterday at 06:00, is expected to disarm an armed
			// alarm and reset the button's caption.
			using (SetTime("06:00", true, DateTime.Today.AddDays(-1).ToShortDateString()))
				Click(clock, "cmdSet_Click");

			Assert.False(Clock.Settings.Armed);
			Assert.Equal("Arm", Get<Button>(clock, "cmdArm").Text);
		}

		[Fact]
		public void ArmingAndDisarmingSetTheColourButtonAndTrayMenu()
		{
			Clock clock = Start();
			Label alarmTime = Get<Label>(clock, "AlarmTime");
			MenuItem trayArm = Get<MenuItem>(clock, "mnuArmAlarm");

			Click(clock, "cmdArm_Click");
			// A clock tick follows each change, and the alarm time's colour is checked only after
			// it.
			Click(clock, "ClockTimer_Tick");
			Assert.True(Clock.Settings.Armed);
			Assert.Equal(Clock.Settings.AlarmSettingsFont.BrightColorARGB, alarmTime.ForeColor.ToArgb());
			Assert.Equal("Disarm", Get<Button>(clock, "cmdArm").Text);
			Assert.Equal("&Disarm Alarm (Turn Off)", trayArm.Text);

			Click(clock, "mnuArmAlarm_Click");
			Click(clock, "ClockTimer_Tick");
			Assert.False(Clock.Settings.Armed);
			Assert.Equal(Clock.Settings.AlarmSettingsFont.DimColorARGB, alarmTime.ForeColor.ToArgb());
			Assert.Equal("Arm", Get<Button>(clock, "cmdArm").Text);
			Assert.Equal("&Arm Alarm (Turn On)", trayArm.Text);
		}

		[Fact]
		public void AnArmedAlarmRingsAtItsTimeAndBuzzesUntilStopped()
		{
			Clock clock = Start();
			Button alarmOff = Get<Button>(clock, "AlarmOff");
			Click(clock, "cmdArm_Click");
			// The window is hidden first, so the assertion below shows that ringing brings it
			// back.
			clock.Visible = false;

			// The clock's first tick after the alarm's time comes a second late.
			Clock.Settings.AlarmDateTime = DateTime.Now;
			// Sleeping just over a second makes sure the current time has passed the alarm's time
			// before the tick.
			System.Threading.Thread.Sleep(1100);
			Click(clock, "ClockTimer_Tick");
			Assert.True(Clock.Settings.Buzzing);
			Assert.True(clock.Visible);
			Assert.True(alarmOff.Enabled);
			Color first = alarmOff.BackColor;
			// While buzzing, the AlarmOff button's colour changes on the timer; the test waits up
			// to three seconds for the first change.
			Assert.True(RunUntil(() => alarmOff.BackColor != first, 3000));
			Assert.True(Get<MenuItem>(clock, "mnuStopAlarm").Enabled);

			Click(clock, "AlarmOff_Click");
			Assert.False(Clock.Settings.Buzzing);
			Assert.False(alarmOff.Enabled);

			Clock.Settings.SpecifyDate = true;
			Clock.Settings.AlarmDateTime = DateTime.Now;
			// A dated alarm set to the current moment rings on the very next tick, with no wait
			// needed.
			Click(clock, "ClockTimer_Tick");
			Assert.True(Clock.Settings.Buzzing);
			Click(clock, "mnuStopAlarm_Click");
			Assert.False(Clock.Settings.Buzzing);
		}

		[Fact]
		public void ADisarmedAlarmDoesNotRing()
		{
			Clock clock = Start();
			Clock.Settings.AlarmDateTime = DateTime.Now;

			// Without cmdArm_Click, an alarm whose time has come neither buzzes nor enables the
			// AlarmOff button, daily or dated.
			Click(clock, "ClockTimer_Tick");
			Assert.False(Clock.Settings.Buzzing);
			Assert.False(Get<Button>(clock, "AlarmOff").Enabled);

			Clock.Settings.SpecifyDate = true;
			Clock.Settings.AlarmDateTime = DateTime.Now;
			Click(clock, "ClockTimer_Tick");
			Assert.False(Clock.Settings.Buzzing);
		}

		[Fact]
		public void TestAlarmBuzzesLikeARealAlarmUntilStopped()
		{
			Clock clock = Start();
			Button alarmOff = Get<Button>(clock, "AlarmOff");

			// The "Alarm" label rings at once, whatever the alarm time or armed state.
			Click(clock, "lblAlarm_Click");
			Assert.True(Clock.Settings.Buzzing);
			Assert.True(alarmOff.Enabled);
			Color first = alarmOff.BackColor;
			Assert.True(RunUntil(() => alarmOff.BackColor != first, 3000));

			Click(clock, "AlarmOff_Click");
			Assert.False(Clock.Settings.Buzzing);
			Assert.False(alarmOff.Enabled);
		}

		[Fact]
		public void TheAlarmTypeChosenIsKeptAndShown()
		{
			Clock clock = Start();
			Label description = Get<Label>(clock, "lblAlarmResource");

			using (new Dialogs(form =>
			{
				if (!(form is AlarmTypeSelect))
					return false;
				Get<TextBox>(form, "txtMediaFile").Text = "/music/wake up.mp3";
				Dialogs.ClickButton(form, "OK");
				return true;
			}))
				Click(clock, "cmdSelectAlarmResource_Click");
			Assert.Equal(AlarmType.ExternalSoundFile, Clock.Settings.BuzzType);
			Assert.Equal("/music/wake up.mp3", Clock.Settings.AlarmResource);
			// The resource label describes a media file as "Play file: " followed by its path.
			Assert.Equal("Play file: /music/wake up.mp3", description.Text);

			bool kept = false;
			using (new Dialogs(form =>
			{
				if (!(form is AlarmTypeSelect))
					return false;
				// Reopening the dialog is expected to show the previous choice, the media file
				// option and its path.
				kept = Get<RadioButton>(form, "rdoMediaFile").Checked && Get<TextBox>(form, "txtMediaFile").Text == "/music/wake up.mp3";
				// Choosing "Reboot" in the log-off list gives the Restart type, described as
				// "Restart / Reboot", with the Repeating box disabled.
				Get<ComboBox>(form, "cboLogoff").Text = "Reboot";
				Dialogs.ClickButton(form, "OK");
				return true;
			}))
				Click(clock, "cmdSelectAlarmResource_Click");
			Assert.True(kept);
			Assert.Equal(AlarmType.Restart, Clock.Settings.BuzzType);
			Assert.Equal("Restart / Reboot", description.Text);
			Assert.False(Get<CheckBox>(clock, "Repeating").Enabled);
		}

		[Fact]
		public void TheSoundTestButtonPlaysAndStops()
		{
			Start();
			string[] captions = new string[2];

			using (new Dialogs(form =>
			{
				if (!(form is AlarmTypeSelect))
					return false;
				Button test = Get<Button>(form, "cmdTestSndFile");
				Get<TextBox>(form, "txtMediaFile").Text = "/music/a.mp3";
				test.PerformClick();
				captions[0] = test.Text;
				test.PerformClick();
				captions[1] = test.Text;
				Dialogs.ClickButton(form, "Cancel");
				return true;
			}))
				new AlarmTypeSelect(null).ShowDialog();

			// The test button's caption toggles, to "Stop" while the file plays and back to "Test"
			// after.
			Assert.Equal(new[] { "Stop", "Test" }, captions);
			Assert.Equal(AlarmType.Beep, Clock.Settings.BuzzType);
		}

		[Fact]
		public void DisplaySettingsAreAppliedToTheClockWindow()
		{
			Clock clock = Start();

			using (new Dialogs(form =>
			{
				if (!(form is FontSettingsForm))
					return false;
				Get<ComboBox>(form, "cboClockFontSize").Text = "28";
				Get<CheckBox>(form, "chkClockFontItalic").Checked = true;
				Get<PictureBox>(form, "ClockColor").BackColor = Color.Red;
				Get<PictureBox>(form, "MiscColor2Dim").BackColor = Color.Navy;
				Dialogs.ClickButton(form, "OK");
				return true;
			}))
				Click(clock, "lblSetFont_Click");

			Label display = Get<Label>(clock, "ClockDisplay");
			Assert.Equal(28F, display.Font.Size);
			Assert.True(display.Font.Italic);
			Assert.Equal(Color.Red.ToArgb(), display.ForeColor.ToArgb());
			// The MiscColor2Dim colour becomes the clock window's background.
			Assert.Equal(Color.Navy.ToArgb(), clock.BackColor.ToArgb());

			// A size that is not a number keeps the size in use; the rest is applied.
			float alarmSize = Clock.Settings.AlarmSettingsFont.FontSize;
			// The form is never shown here, so its Load handler is called directly to fill the
			// controls before OK.
			using (FontSettingsForm form = new FontSettingsForm())
			{
				Call(form, "FontSettingsForm_Load", null, EventArgs.Empty);
				Get<ComboBox>(form, "cboAlarmFontSize").Text = "big";
				Get<CheckBox>(form, "chkAlarmFontItalic").Checked = true;
				Click(form, "cmdOK_Click");
			}
			// The unparsable size "big" leaves the alarm font's size as it was, while the italic
			// setting is still applied and the clock font keeps the 28 set above.
			Assert.Equal(alarmSize, Clock.Settings.AlarmSettingsFont.FontSize);
			Assert.True(Clock.Settings.AlarmSettingsFont.FontItalic);
			Assert.Equal(28F, Clock.Settings.MainClockFont.FontSize);
		}

		[Fact]
		public void TheTrayBringsTheWindowBackAndExitCloses()
		{
			Clock clock = Start();
			NotifyIcon tray = Get<NotifyIcon>(clock, "TrayIcon");
			// Minimizing needs a window manager; this is the state it leaves.
			clock.Visible = false;
			tray.Visible = true;

			// A double-click on the tray icon shows the window again and hides the icon.
			Click(clock, "TrayIcon_DoubleClick");
			Assert.True(clock.Visible);
			Assert.False(tray.Visible);

			clock.Visible = false;
			Click(clock, "mnuShowClock_Click");
			Assert.True(clock.Visible);

			Click(clock, "mnuExit_Click");
			// Exit disposes the window, and closing writes the settings file.
			Assert.True(clock.IsDisposed);
			Assert.True(System.IO.File.Exists(SettingsFile));
		}

		[Fact]
		public void TheCompactViewCollapsesExpandsAndIsKeptAcrossStarts()
		{
			Clock clock = Start();
			int fullHeight = clock.Height;

			Click(clock, "ToggleView_Click");
			// The compact view is 184 pixels high with a fixed border, and it is stored, so the
			// next start opens compact.
			Assert.Equal(184, clock.Height);
			Assert.Equal(FormBorderStyle.FixedSingle, clock.FormBorderStyle);
			clock.Close();

			Clock again = Start();
			// After a restart the height is accepted anywhere from 180 to 184 pixels.
			Assert.InRange(again.Height, 180, 184);
			Assert.Equal(FormBorderStyle.FixedSingle, again.FormBorderStyle);

			Click(again, "ToggleView_Click");
			// Expanding restores the full height measured before, the sizable border, and
			// SmallView false.
			Assert.Equal(fullHeight, again.Height);
			Assert.Equal(FormBorderStyle.Sizable, again.FormBorderStyle);
			Assert.False(Clock.Settings.SmallView);
		}

		[Fact]
		public void SettingsAreSavedOnCloseAndLoadedAtTheNextStart()
		{
			Clock clock = Start();
			Assert.Equal(AlarmType.Beep, Clock.Settings.BuzzType);
			Assert.Equal("", Clock.Settings.AlarmResource);
			Assert.Equal(Color.Black.ToArgb(), clock.BackColor.ToArgb());
			Clock.Settings.AlarmDateTime = new DateTime(2030, 1, 2, 3, 4, 5);
			Clock.Settings.SpecifyDate = true;
			Clock.Settings.BuzzType = AlarmType.Exe;
			Clock.Settings.AlarmResource = "/bin/true";
			Clock.Settings.Armed = true;
			Clock.Settings.Repeating = true;
			Clock.Settings.MainClockFont.FontSize = 20F;
			Clock.Settings.MainClockFont.FontBold = false;
			Clock.Settings.AlarmSettingsFont.DimColorARGB = Color.Olive.ToArgb();
			Clock.Settings.MiscDisplayFont2.BrightColorARGB = Color.Pink.ToArgb();
			// Closing saves the values set above to the test's settings file, and the next Start
			// reads them back.
			clock.Close();

			Clock again = Start();

			AlarmSettings s = Clock.Settings;
			Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5), s.AlarmDateTime);
			Assert.True(s.SpecifyDate && s.Armed && s.Repeating);
			Assert.Equal(AlarmType.Exe, s.BuzzType);
			Assert.Equal("/bin/true", s.AlarmResource);
			Assert.Equal(20F, s.MainClockFont.FontSize);
			Assert.False(s.MainClockFont.FontBold);
			Assert.Equal(Color.Olive.ToArgb(), s.AlarmSettingsFont.DimColorARGB);
			// The saved MiscDisplayFont2 bright colour comes back as the window's text colour.
			Assert.Equal(Color.Pink.ToArgb(), again.ForeColor.ToArgb());
			Assert.True(Get<CheckBox>(again, "Repeating").Checked);
			// A program alarm is described as "Execute " followed by its path.
			Assert.Equal("Execute /bin/true", Get<Label>(again, "lblAlarmResource").Text);
		}
	}
}
