// Stand-in for the studio's update server, which tells the game the newest version. It listens on
// 127.0.0.1 at the port it is given and answers every GET (also one sent to it as a proxy, with a
// full address) with {"version": V, "human_version": "H"}.
//   dotnet run --project stubs/UpdateServer -- PORT V H
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

public static class UpdateServer
{
	public static void Main(string[] args)
	{
		int port = int.Parse(args[0], CultureInfo.InvariantCulture);
		decimal version = decimal.Parse(args[1], CultureInfo.InvariantCulture);
		string body = "{\"version\": " + version.ToString(CultureInfo.InvariantCulture) + ", \"human_version\": " + JsonSerializer.Serialize(args[2]) + "}";
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("listening on " + port);
		while (true)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			using (NetworkStream stream = client.GetStream())
			{
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string request = reader.ReadLine();
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				bool get = request != null && request.StartsWith("GET ");
				string status = get ? "200 OK" : "405 Method Not Allowed";
				string content = get ? body : string.Empty;
				byte[] reply = Encoding.UTF8.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: "
					+ Encoding.UTF8.GetByteCount(content) + "\r\nConnection: close\r\n\r\n" + content);
				stream.Write(reply, 0, reply.Length);
				Console.WriteLine((request ?? "(nothing)") + " -> " + status);
			}
		}
	}
}
