// Stand-in for the TimeSync NTP client that the clock was built with, which no package registry
// serves: a small SNTP client (RFC 4330). It asks a time server and works out this clock's offset,
// but never sets this machine's clock: asked to, it writes the offset it would apply to standard
// error. The environment variable NTP_SERVER, where set, names the server to ask in place of the
// host the caller gives.
using System;
using System.Net;
using System.Net.Sockets;

namespace TimeSync
{
	public class NTPClient
	{
		private const int Port = 123;
		private const int TimeoutMilliseconds = 5000;
		private static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		private string host;

		public NTPClient(string host)
		{
			string setting = Environment.GetEnvironmentVariable("NTP_SERVER");
			this.host = string.IsNullOrEmpty(setting) ? host : setting;
		}

		public void Connect(bool updateSystemTime)
		{
			byte[] request = new byte[48];
			// Leap indicator 0, version 3, mode 3 (client).
			request[0] = 0x1B;
			// The server's transmit time, in UTC, and how far this clock is behind it.
			DateTime transmitted;
			TimeSpan offset;
			UdpClient udp = new UdpClient();
			try
			{
				udp.Client.ReceiveTimeout = TimeoutMilliseconds;
				udp.Connect(host, Port);
				DateTime sent = DateTime.UtcNow;
				udp.Send(request, request.Length);
				IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
				byte[] answer = udp.Receive(ref from);
				DateTime received = DateTime.UtcNow;
				if (answer.Length < 48 || (answer[0] & 0x07) != 4)
					throw new Exception("The time server " + host + " gave no valid answer.");
				DateTime serverReceived = ReadTimestamp(answer, 32);
				transmitted = ReadTimestamp(answer, 40);
				offset = TimeSpan.FromTicks(((serverReceived - sent) + (transmitted - received)).Ticks / 2);
			}
			finally
			{
				udp.Close();
			}
			if (updateSystemTime)
				Console.Error.WriteLine("NTP client stand-in: " + host + " says " + transmitted.ToString("o") + "; would move this clock by " + offset.TotalSeconds + " s");
		}

		private static DateTime ReadTimestamp(byte[] data, int offset)
		{
			ulong seconds = 0, fraction = 0;
			for (int i = 0; i < 4; i++)
			{
				seconds = (seconds << 8) | data[offset + i];
				fraction = (fraction << 8) | data[offset + 4 + i];
			}
			return Epoch.AddTicks((long)seconds * TimeSpan.TicksPerSecond + (long)((fraction * TimeSpan.TicksPerSecond) >> 32));
		}
	}
}
