// Stand-in for the game's online server (the database behind MainMenu.DatabaseURL and the track editor's upload address), written
// from the game's calls, not the maker's code: plain HTTP on 127.0.0.1, reached through the game's proxy setting. What is posted is
// kept in a folder, as text tables (one row a line, fields tab-separated) and files, and every answer comes from what it holds.
// The valid bonus codes, the competition's codes, the running competition and the portal's achievements (with their images) are data
// files shipped beside it (Data/), copied into the folder when it lacks them. It also stands in for the Evvivan portal's scripts.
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
			string data = Path.Combine(AppContext.BaseDirectory, "ServerData");
			foreach (string f in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(folder, Path.GetRelativePath(data, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				if (!File.Exists(to)) File.Copy(f, to);
			}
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
				text = KeepFiles(Parts(type, body), Path.Combine("Tracks", q["fbid"]));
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
			default:	// a portal script, or a kept file: /transfer/<path in the folder>
				text = uri.AbsolutePath.EndsWith(".php") ? Portal(Path.GetFileNameWithoutExtension(uri.AbsolutePath), type, body) : null;
				if (text != null) break;
				string file = Path.Combine(folder, Uri.UnescapeDataString(uri.AbsolutePath.Substring(uri.AbsolutePath.IndexOf('/', 1) + 1)));
				return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}
		return Encoding.UTF8.GetBytes(text);
	}

	// An Evvivan portal script, its form posted: the check field must be the MD5 of the fields before "type" (flipped when type is 2,
	// as the answer then is), the answer is "1" then the lines the caller reads, or "-1" and the error; the form's files are kept in
	// uploads/. A log-in with a new name signs it up; every profile is answered unpaid (subscriber 0, purchased 0), whatever its row holds.
	string Portal(string script, string type, byte[] body)
	{
		List<(string name, string file, byte[] data)> parts = type.StartsWith("multipart") ? Parts(type, body) : new List<(string, string, byte[])>();
		NameValueCollection plain = HttpUtility.ParseQueryString(type.StartsWith("multipart") ? "" : Encoding.UTF8.GetString(body));
		parts.AddRange(plain.AllKeys.Select(k => (k, (string)null, Encoding.UTF8.GetBytes(plain[k]))));
		Dictionary<string, string> f = parts.Where(p => p.file == null).ToDictionary(p => p.name, p => Encoding.UTF8.GetString(p.data));
		string F(string key) { return f.GetValueOrDefault(key) ?? ""; }
		bool flip = F("type") == "2";
		string[] names = parts.TakeWhile(p => p.name != "type").Select(p => p.name).ToArray();
		foreach (string n in names) if (flip) f[n] = Flip(f[n]);
		string Reply(params string[] lines) { string t = string.Join("\n", lines); return flip ? Flip(t) : t; }
		if (Md5(string.Concat(names.Select(n => f[n])) + "FORM_SALT_PLACEHOLDER") != F("systime")) return Reply("-1", "Failed check.");
		KeepFiles(parts, "uploads");
		string hash = F("hash");
		List<string[]> players = Rows("players.txt");	// hash, name, password, e-mail, subscriber, purchased, achievements, data
		string[] player = players.Find(r => r[0] == hash);
		switch (script)
		{
			case "player_login":
				player = players.Find(r => r[1] == F("name"));
				if (player == null) Keep("players.txt", player = new[] { Md5(F("name")), F("name"), F("password"), "", "0", "0", "", "" });
				if (player[2] != F("password")) return Reply("-1", "Wrong password.");
				string log = (Rows("game_log.txt").Count + 1).ToString();
				Keep("game_log.txt", log, player[0], "");
				return Reply("1", player[0], player[1], player[3], "0", "0", log, player[6], player[7]);
			case "player_save":
				if (player == null) return Reply("-1", "Not logged in.");
				player[6] = f.GetValueOrDefault("achievements") ?? player[6];
				player[7] = F("data");
				File.WriteAllLines(Path.Combine(folder, "players.txt"), players.Select(r => string.Join("\t", r)));
				return Reply("1");
			case "player_achievement":	// achievements.txt: id, points, name, description
				string[] a = Rows("achievements.txt").Find(r => r[0] == F("id"));
				if (player == null || a == null) return Reply("-1", player == null ? "Not logged in." : "No such achievement.");
				Keep("player_achievements.txt", hash, a[0]);
				return Reply("1", a[1], a[2], a[3]);
			case "any_new_leaderboard":	// ranked by score today and all-time; a guest's row is named Guest
				List<string[]> board = Rows("leaderboard.txt");	// id, hash, name, score, date, records
				string id = (board.Count + 1).ToString(), today = DateTime.Now.ToString("yyyy-MM-dd");
				Keep("leaderboard.txt", id, hash, player == null ? "Guest" : player[1], F("score"), today, F("records"));
				return Reply("1", Rank(board.Where(r => r[4] == today), F("score")), Rank(board, F("score")), id);
			case "any_get_leaderboard":	// the top ten and the asker's row: id, rank, name, score
				board = Rows("leaderboard.txt");
				return Reply(new[] { "1" }.Concat(board.Select(r => new[] { r[0], Rank(board, r[3]), r[2], r[3] }).Where(r => int.Parse(r[1]) <= 10 || r[0] == F("leaderboardid"))
					.OrderBy(r => int.Parse(r[1])).Select(r => string.Join("\t", r))).ToArray());
			case "player_game_log":
				Keep("game_log.txt", F("gamelogid"), hash, F("scorelog"));
				return Reply("1");
			case "set_option":	// a web player's option, kept for the player
				Keep("options.txt", hash, F("key"), F("value"));
				return Reply("1");
		}
		return null;
	}

	// 1 + the scores above it
	static string Rank(IEnumerable<string[]> board, string score) { return (1 + board.Count(r => int.Parse(r[3]) > int.Parse(score))).ToString(); }

	static string Md5(string s) { return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant(); }

	// The portal's flip of a text: digits and n..w swapped.
	static string Flip(string s) { return new string(s.Select(c => c >= '0' && c <= '9' ? (char)(c - '0' + 'n') : c >= 'n' && c <= 'w' ? (char)(c - 'n' + '0') : c).ToArray()); }

	// A multipart form's parts: the name, the file name (null for a field) and the content.
	static List<(string name, string file, byte[] data)> Parts(string type, byte[] body)
	{
		var parts = new List<(string, string, byte[])>();
		string form = Encoding.Latin1.GetString(body), boundary = "--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"');
		for (int at = form.IndexOf(boundary); at >= 0 && form.Substring(at + boundary.Length, 2) != "--"; at = form.IndexOf(boundary, at + boundary.Length))
		{
			int start = form.IndexOf("\r\n\r\n", at) + 4;
			string head = Encoding.UTF8.GetString(body, at, start - at);	// the names as the form wrote them
			string Quoted(string key) { int i = head.IndexOf(key + "=\""); return i < 0 ? null : head.Substring(i + key.Length + 2, head.IndexOf('"', i + key.Length + 2) - i - key.Length - 2); }
			parts.Add((Quoted(" name"), Quoted("filename"), body.Skip(start).Take(form.IndexOf("\r\n" + boundary, start) - start).ToArray()));
		}
		return parts;
	}

	// Keeps the parts that are files in the folder's subfolder; answers the last one's name.
	string KeepFiles(List<(string name, string file, byte[] data)> parts, string under)
	{
		string name = null;
		foreach (var p in parts.Where(p => p.file != null))
		{
			Directory.CreateDirectory(Path.Combine(folder, under));
			File.WriteAllBytes(Path.Combine(folder, under, name = Path.GetFileName(p.file)), p.data);
		}
		return name;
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
