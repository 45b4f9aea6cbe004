// Stand-in for a subscriber terminal (the trading terminals this machine lacks). It connects
// to the server's delivery port, plain or over SSL, logs in, subscribes to the keys given, can
// send UDPAlive, and prints each frame it gets until the server closes the connection.
//     Subscriber.exe [--host H] [--port P] [--ssl] --dealer D [--password W] [--udpalive] [segment:token ...]
// Frame: int32 Length (bytes after it), int16 segment, int16 code, int32 token, int32
// timestamp, payload. Login is code 20 (payload "D" or "D|W"), Subscribe 21, UDPAlive 22.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;

class Subscriber
{
	static void Main(string[] args)
	{
		string host = "127.0.0.1", dealer = "", password = null;
		int port = 9200;
		bool ssl = false, udpAlive = false;
		List<string> keys = new List<string>();
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--host": host = args[++i]; break;
				case "--port": port = int.Parse(args[++i]); break;
				case "--ssl": ssl = true; break;
				case "--dealer": dealer = args[++i]; break;
				case "--password": password = args[++i]; break;
				case "--udpalive": udpAlive = true; break;
				default: keys.Add(args[i]); break;
			}
		}

		TcpClient client = new TcpClient(host, port);
		Stream stream = client.GetStream();
		if (ssl)
		{
			// The server's certificate is a test one, so it is taken as it is.
			SslStream sslStream = new SslStream(stream, false, (s, c, ch, e) => true);
			sslStream.AuthenticateAsClient(host);
			stream = sslStream;
		}
		Write(stream, 0, 20, 0, password == null ? dealer : dealer + "|" + password);
		foreach (string key in keys)
		{
			string[] parts = key.Split(':');
			Write(stream, short.Parse(parts[0]), 21, int.Parse(parts[1]), "");
		}
		if (udpAlive)
		{
			Write(stream, 0, 22, 0, "");
		}
		Console.WriteLine("Connected to " + host + ":" + port + (ssl ? " over SSL" : "") + " as " + dealer);

		BinaryReader reader = new BinaryReader(stream);
		try
		{
			while (true)
			{
				int length = reader.ReadInt32();
				short segment = reader.ReadInt16();
				short code = reader.ReadInt16();
				int token = reader.ReadInt32();
				int timeStamp = reader.ReadInt32();
				byte[] payload = reader.ReadBytes(length - 12);
				Console.WriteLine("code " + code + " segment " + segment + " token " + token + " time " + timeStamp
					+ " payload " + Encoding.UTF8.GetString(payload));
			}
		}
		catch (EndOfStreamException)
		{
		}
		catch (IOException)
		{
		}
		Console.WriteLine("Connection closed");
	}

	static void Write(Stream stream, short segment, short code, int token, string text)
	{
		byte[] payload = Encoding.UTF8.GetBytes(text);
		MemoryStream frame = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(frame);
		writer.Write(12 + payload.Length);
		writer.Write(segment);
		writer.Write(code);
		writer.Write(token);
		writer.Write(0);
		writer.Write(payload);
		byte[] bytes = frame.ToArray();
		stream.Write(bytes, 0, bytes.Length);
		stream.Flush();
	}
}
