// Stand-in for the upstream market feed (the MSMQ / MIS source this machine lacks). It listens
// on a TCP port, waits for the server's receiver to connect, and sends one frame for each line
// read from standard input:
//     segment code token timestamp [payload text]
// Frame: int32 Length (bytes after it), int16 segment, int16 code, int32 token, int32
// timestamp, payload. Lines that are empty or start with '#' are skipped. After the input ends
// it keeps the connection open until it is stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

class Upstream
{
	static readonly List<Stream> Clients = new List<Stream>();

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 9100;
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.Error.WriteLine("Upstream stand-in listening on 127.0.0.1:" + port);
		new Thread(() =>
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				Console.Error.WriteLine("Receiver connected from " + client.Client.RemoteEndPoint);
				lock (Clients)
				{
					Clients.Add(client.GetStream());
					Monitor.PulseAll(Clients);
				}
			}
		}) { IsBackground = true }.Start();

		lock (Clients)
		{
			while (Clients.Count == 0)
			{
				Monitor.Wait(Clients);
			}
		}
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			string[] parts = line.Split(new char[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);
			byte[] payload = Encoding.UTF8.GetBytes(parts.Length > 4 ? parts[4] : "");
			MemoryStream frame = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(frame);
			writer.Write(12 + payload.Length);
			writer.Write(short.Parse(parts[0]));
			writer.Write(short.Parse(parts[1]));
			writer.Write(int.Parse(parts[2]));
			writer.Write(int.Parse(parts[3]));
			writer.Write(payload);
			Send(frame.ToArray());
		}
		Console.Error.WriteLine("Input ended; press Ctrl+C to stop");
		Thread.Sleep(Timeout.Infinite);
	}

	static void Send(byte[] frame)
	{
		lock (Clients)
		{
			foreach (Stream client in Clients.ToArray())
			{
				try
				{
					client.Write(frame, 0, frame.Length);
				}
				catch (IOException)
				{
					Clients.Remove(client);
					Console.Error.WriteLine("Receiver went away");
				}
			}
		}
	}
}
