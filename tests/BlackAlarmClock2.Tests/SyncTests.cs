/*
 * Checks the clock's online synchronisation against a one-shot UDP time server on the loopback
 * address. The server is chosen through the NTP_SERVER variable, which the constructor sets and
 * Dispose clears. Each test starts a clock through ClockTest, then ticks its checkbox or calls its
 * timer handler. It reads the outcome from a stderr trace or from the warning dialogs.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using AllaFen.Applications.BlackAlarmClock2;
using Xunit;
using static BlackAlarmClock2.Tests.ClockDriver;

namespace BlackAlarmClock2.Tests
{
	/// <summary>
	/// Synchronize asks the time server that NTP_SERVER names, here one on this machine.
	/// </summary>
	public class SyncTests : ClockTest
	{
		public SyncTests()
		{
			Environment.SetEnvironmentVariable("NTP_SERVER", "127.0.0.1");
		}

		public override void Dispose()
		{
			base.Dispose();
			Environment.SetEnvironmentVariable("NTP_SERVER", null);
		}

		/// <summary>A time server that answers one request with a clock 90 seconds ahead.</summary>
		static Thread ServeOnce(UdpClient server)
		{
			Thread thread = new Thread(() =>
			{
				IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
				server.Receive(ref from);
				// A 48-byte NTP reply. Bytes 32 and 40 receive the same timestamp, as the receive
				// and transmit times.
				byte[] answer = new byte[48];
				answer[0] = 0x1C;
				TimeSpan ahead = DateTime.UtcNow.AddSeconds(90) - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				// An NTP timestamp keeps whole seconds since 1900 in the upper 32 bits and the
				// fraction of a second, scaled to 2^32, in the lower 32. For example, 0.25 s is
				// 2500000 ticks, times 4294967296, divided by 10000000, giving 1073741824.
				ulong stamp = ((ulong)ahead.TotalSeconds << 32) | (ulong)((ahead.Ticks % TimeSpan.TicksPerSecond) * 4294967296L / TimeSpan.TicksPerSecond);
				for (int i = 0; i < 8; i++)
					answer[32 + i] = answer[40 + i] = (byte)(stamp >> (56 - 8 * i));
				server.Send(answer, answer.Length, from);
			});
			thread.Start();
			return thread;
		}

		[Fact]
		public void TickingSynchronizeAsksTheTimeServerAtOnce()
		{
			Clock clock = Start();
			string trace;
			using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123)))
			{
				Thread serving = ServeOnce(server);
				trace = StdErr.Capture(() => Get<CheckBox>(clock, "chkSyncNet").Checked = true);
				// If Join returns false after five seconds, the clock never sent its request.
				Assert.True(serving.Join(5000));
			}

			Assert.True(Clock.Settings.SynchronizeOnline);
			// The offset is taken from the trace. The server runs 90 seconds ahead, and the range
			// 89 to 91 allows for the time the exchange takes.
			double offset = double.Parse(System.Text.RegularExpressions.Regex.Match(trace, "127.0.0.1 says .* would move this clock by (\\S+) s").Groups[1].Value);
			Assert.InRange(offset, 89, 91);
		}

		[Fact]
		public void SynchronizeRepeatsAfterAnHourOfClockTicks()
		{
			Clock clock = Start();
			Clock.Settings.SynchronizeOnline = true;
			// 3598 puts the counter two ticks short of an hour of seconds. The first tick reaches
			// 3599 and does nothing visible. The second reaches the hour, tries the server, which
			// does not answer here, and resets the counter to 0.
			Set(clock, "SyncCounter", 3598);

			Dialogs dialogs = Dialogs.Dismissing();
			using (dialogs)
			{
				Click(clock, "ClockTimer_Tick");
				Assert.Empty(dialogs.Texts);
				Click(clock, "ClockTimer_Tick");
			}

			Assert.Equal(new[] { "Could not synchronize" }, dialogs.Texts);
			Assert.Equal(0, Get<int>(clock, "SyncCounter"));
		}

		[Fact]
		public void ATimeServerThatDoesNotAnswerGivesAWarning()
		{
			Clock clock = Start();

			Dialogs dialogs = Dialogs.Dismissing();
			using (dialogs)
				Get<CheckBox>(clock, "chkSyncNet").Checked = true;

			// Nothing listens on port 123 in this test, so the failed request shows up as exactly
			// one warning dialog.
			Assert.Equal(new[] { "Could not synchronize" }, dialogs.Texts);
		}
	}
}
