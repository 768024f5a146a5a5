// Stand-in for the game's online server (the database behind MainMenu.DatabaseURL and the track editor's upload address), written
// from the game's calls, not the maker's code: plain HTTP on 127.0.0.1, reached through the game's proxy setting. What is posted is
// kept in a folder, as text tables (one row a line, fields tab-separated) and files, and every answer comes from what it holds.
// The valid bonus codes, the competition's codes and the running competition are data files shipped beside it (Data/), copied into
// the folder when it lacks them.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public class Server
{
	string folder;
	readonly object gate = new object();

	// Usage: Server <port> <folder>
	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]), args[1]);
		Console.WriteLine("Server on 127.0.0.1:" + args[0] + ", data in " + args[1]);
		Thread.Sleep(Timeout.Infinite);
	}

	public static Server Start(int port, string folder)
	{
		Server server = new Server();
		server.Use(folder);
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(() => { while (true) { TcpClient c = listener.AcceptTcpClient(); ThreadPool.QueueUserWorkItem(_ => server.Serve(c)); } }) { IsBackground = true }.Start();
		return server;
	}

	// Keeps its data in this folder from now on.
	public void Use(string folder)
	{
		lock (gate)
		{
			this.folder = folder;
			Directory.CreateDirectory(folder);
			foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "ServerData")))
				if (!File.Exists(Path.Combine(folder, Path.GetFileName(f)))) File.Copy(f, Path.Combine(folder, Path.GetFileName(f)));
		}
	}

	// One request a connection: the request line (a proxy's absolute address or a path), the headers, the body.
	void Serve(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			string[] request = ReadLine(stream).Split(' ');
			if (request.Length < 2) return;	// a connection that asks nothing (the start's check that the server is up)
			int length = 0;
			string type = "";
			for (string line; (line = ReadLine(stream)) != "";)
			{
				string name = line.Substring(0, line.IndexOf(':')).ToLowerInvariant(), value = line.Substring(line.IndexOf(':') + 1).Trim();
				if (name == "content-length") length = int.Parse(value);
				if (name == "content-type") type = value;
			}
			byte[] body = new byte[length];
			for (int read = 0; read < length;) read += stream.Read(body, read, length - read);
			byte[] answer;
			lock (gate) answer = Answer(new Uri(new Uri("http://127.0.0.1"), request[1]), type, body);
			byte[] head = Encoding.ASCII.GetBytes((answer == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
				+ (answer ?? new byte[0]).Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			if (answer != null) stream.Write(answer, 0, answer.Length);
		}
	}

	static string ReadLine(Stream stream)
	{
		StringBuilder line = new StringBuilder();
		for (int b; (b = stream.ReadByte()) >= 0 && b != '\n';) if (b != '\r') line.Append((char)b);
		return line.ToString();
	}

	byte[] Answer(Uri uri, string type, byte[] body)
	{
		NameValueCollection q = HttpUtility.ParseQueryString(uri.Query);
		string text;
		switch (Path.GetFileName(uri.AbsolutePath))
		{
			case "BrireRoF1_PostLB.php":
				text = Keep("scores.txt", q["trackid"], q["mode"], q["facebookid"], q["facebookusername"], q["totaltimems"], q["bestlapms"], q["countrycode"], q["facebookemail"]);
				break;
			case "BrireRoF1_GetLB.php":	// a track's scores, best first
				text = Answer(Rows("scores.txt").Where(r => r[0] == q["trackid"]).OrderBy(r => Number(r[4])).Select(r => new[] { r[3], r[4], r[5], r[6], r[1] }));
				break;
			case "BrireRoF1_PostTrackInfo.php":
				text = Keep("ratings.txt", q["trackid"], q["rating"]);
				break;
			case "Tracks_UploadTrackData.php":	// the form's file, kept under the uploader's id
				string form = Encoding.Latin1.GetString(body), boundary = "\r\n--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"');
				int nameAt = form.IndexOf("filename=\"") + 10, start = form.IndexOf("\r\n\r\n", nameAt) + 4;
				text = Path.GetFileName(form.Substring(nameAt, form.IndexOf('"', nameAt) - nameAt));
				Directory.CreateDirectory(Path.Combine(folder, "Tracks", q["fbid"]));
				File.WriteAllBytes(Path.Combine(folder, "Tracks", q["fbid"], text), body.Skip(start).Take(form.IndexOf(boundary, start) - start).ToArray());
				break;
			case "Tracks_PostNewTrack.php":	// ids 1 to 5 are the pro circuit's tracks
				text = (6 + Rows("tracks.txt").Count).ToString();
				Keep("tracks.txt", text, q["creatorfacebookid"], q["creatorfacebookusername"], q["locationtype"], q["featured"], q["RatingCount"], q["RatingTotal"], q["trackname"]);
				break;
			case "Tracks_GetUserTracks.php":	// a creator's tracks, with the ratings posted since
				List<string[]> ratings = Rows("ratings.txt");
				text = Answer(Rows("tracks.txt").Where(r => r[1] == q["creatorfacebookid"]).Select(r =>
				{
					string[] mine = ratings.Where(x => x[0] == r[0]).Select(x => x[1]).ToArray();
					r[5] = (int.Parse(r[5]) + mine.Length).ToString();
					r[6] = (Number(r[6]) + mine.Sum(Number)).ToString(CultureInfo.InvariantCulture);
					return r;
				}));
				break;
			case "BrireRoF1_BonusCode.php":
				text = Rows("codes.txt").Any(r => r[0] == q["code"]) ? "1" : "0";
				break;
			case "BrireRoF1_GetCompetition.php":
				text = File.ReadAllText(Path.Combine(folder, "competition.txt"));
				break;
			case "BrireRoF1_CompetitionCode.php":	// an entry; with no code, no code was required
				string code = q["code"] ?? "";
				string[] valid = Rows("competition_codes.txt").FirstOrDefault(r => r[0] == code);
				if (code != "" && valid == null) text = "invalid";
				else if (code != "" && Rows("entries.txt").Any(r => r[1] == code)) text = "used";
				else
				{
					Keep("entries.txt", q["competitionid"], code, q["facebookid"], q["facebookusername"], q["totaltimems"], q["trackid"]);
					text = valid == null ? "valid" : "valid\t" + valid[1] + "\t" + valid[2];
				}
				break;
			default:	// a kept file: /transfer/<path in the folder>
				string file = Path.Combine(folder, uri.AbsolutePath.Substring(uri.AbsolutePath.IndexOf('/', 1) + 1));
				return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}
		return Encoding.UTF8.GetBytes(text);
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static string Answer(IEnumerable<string[]> rows) { return string.Concat(rows.Select(r => string.Join("\t", r) + "\n")); }

	List<string[]> Rows(string table)
	{
		string file = Path.Combine(folder, table);
		return File.Exists(file) ? File.ReadAllLines(file).Where(l => l != "").Select(l => l.Split('\t')).ToList() : new List<string[]>();
	}

	string Keep(string table, params string[] row)
	{
		File.AppendAllText(Path.Combine(folder, table), string.Join("\t", row.Select(v => v ?? "")) + "\n");
		return "OK";
	}
}
