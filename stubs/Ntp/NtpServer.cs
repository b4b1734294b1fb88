// Stand-in for a network time server: a loopback SNTP answerer (RFC 4330). It listens on
// 127.0.0.1 and answers each client request with this machine's clock as a stratum 1 server.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ntp
{
	public class NtpServer : IDisposable
	{
		private const int PacketSize = 48;
		private const int ModeClient = 3;
		private const int ModeServer = 4;
		private static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private readonly int requestedPort;
		private volatile Socket socket;
		private Thread thread;

		// port 0 lets the system choose a free port; Port then tells which.
		public NtpServer(int port = 0)
		{
			requestedPort = port;
		}

		// The UDP port the server listens on (0 before Start).
		public int Port { get; private set; }

		public void Start()
		{
			if (socket != null)
			{
				return;
			}
			socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.Bind(new IPEndPoint(IPAddress.Loopback, requestedPort));
			Port = ((IPEndPoint)socket.LocalEndPoint).Port;

			Socket listening = socket;
			thread = new Thread(() => Serve(listening));
			thread.IsBackground = true;
			thread.Name = "NtpServer";
			thread.Start();
		}

		public void Stop()
		{
			Socket s = socket;
			socket = null;
			if (s == null)
			{
				return;
			}
			s.Close();
			thread.Join();
			thread = null;
		}

		public void Dispose()
		{
			Stop();
		}

		private void Serve(Socket s)
		{
			byte[] request = new byte[512];
			while (true)
			{
				EndPoint client = new IPEndPoint(IPAddress.Any, 0);
				int length;
				try
				{
					length = s.ReceiveFrom(request, ref client);
				}
				catch (SocketException)
				{
					if (socket != s)
						return;  // stopped
					continue;
				}
				catch (ObjectDisposedException)
				{
					return;
				}

				DateTime received = DateTime.UtcNow;
				byte[] reply = Answer(request, length, received);
				if (reply == null)
				{
					continue;
				}
				try
				{
					s.SendTo(reply, client);
				}
				catch (SocketException)
				{
				}
				catch (ObjectDisposedException)
				{
					return;
				}
			}
		}

		// Builds the server reply to a client request, or null if the packet is not one.
		private static byte[] Answer(byte[] request, int length, DateTime received)
		{
			if (length < PacketSize)
			{
				return null;
			}
			int version = (request[0] >> 3) & 7;
			int mode = request[0] & 7;
			if (mode != ModeClient || version < 1 || version > 4)
			{
				return null;
			}

			byte[] reply = new byte[PacketSize];
			reply[0] = (byte)((0 << 6) | (version << 3) | ModeServer);  // no leap warning
			reply[1] = 1;                // stratum 1: a primary server
			reply[2] = request[2];       // the client's poll interval
			reply[3] = unchecked((byte)-20);  // precision: about a microsecond
			// root delay (4-7) and root dispersion (8-11) are zero: the clock is local
			reply[12] = (byte)'L';       // reference id: the local clock
			reply[13] = (byte)'O';
			reply[14] = (byte)'C';
			reply[15] = (byte)'L';
			// Here this is the request's arrival time. A real server gives the time its clock was
			// last set or corrected.
			WriteTimestamp(reply, 16, received);                 // reference: clock last set
			Array.Copy(request, 40, reply, 24, 8);               // originate: the client's transmit time
			WriteTimestamp(reply, 32, received);                 // receive
			WriteTimestamp(reply, 40, DateTime.UtcNow);          // transmit
			return reply;
		}

		// Writes a time as an NTP timestamp: seconds since 1900-01-01 UTC in the current 32-bit era,
		// then the fraction of a second in units of 2^-32, both big-endian.
		private static void WriteTimestamp(byte[] buffer, int offset, DateTime utc)
		{
			long ticks = (utc - Epoch).Ticks;
			ulong seconds = (ulong)(ticks / TimeSpan.TicksPerSecond);
			ulong fraction = ((ulong)(ticks % TimeSpan.TicksPerSecond) << 32) / TimeSpan.TicksPerSecond;
			WriteUInt32(buffer, offset, (uint)seconds);  // the era wraps in 2036
			WriteUInt32(buffer, offset + 4, (uint)fraction);
		}

		private static void WriteUInt32(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}
}
