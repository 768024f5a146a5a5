// Stand-in for the Unity engine's web access (WWW, WWWForm) and its social-platform namespace: written from the game's calls,
// not Unity's code. Requests are real HTTP (HttpClient, which honours http_proxy), run in the background; coroutines poll isDone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		byte[] body = new byte[0];
		string failure;
		public string url { get; private set; }
		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						foreach (DictionaryEntry h in headers)
							if (!request.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value)) request.Content.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value);
					}
					HttpResponseMessage response = await client.SendAsync(request);
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { failure = e.InnerException != null ? e.InnerException.Message : e.Message; }
				done = true;
			});
		}
		public bool isDone { get { return done; } }
		/// <summary>
		/// Jumps from 0 to 1 when the request ends in this stub, unlike Unity, where progress rises
		/// through fractions as the download goes.
		/// </summary>
		public float progress { get { return done ? 1 : 0; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }

		// Unity's form-url escaping: space as '+', lower-case %xx for control, non-ASCII and these reserved characters.
		public static string EscapeURL(string s)
		{
			var sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || "@&;:<>=?\"'/\\!#%+$,{}|^[]`".IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			return sb.ToString();
		}
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}

	// Fields go url-encoded; once binary data is added, everything goes as multipart/form-data.
	public sealed class WWWForm
	{
		class Field { public string name, fileName, mimeType; public byte[] value; }
		List<Field> fields = new List<Field>();
		bool multipart;
		string boundary = "----UnityForm" + Guid.NewGuid().ToString("N");
		public void AddField(string fieldName, string value) { fields.Add(new Field { name = fieldName, value = Encoding.UTF8.GetBytes(value) }); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			multipart = true;
			fields.Add(new Field { name = fieldName, value = contents, fileName = fileName ?? "file.dat", mimeType = mimeType ?? "application/octet-stream" });
		}
		public Hashtable headers
		{
			get { return new Hashtable { { "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } }; }
		}
		public byte[] data
		{
			get
			{
				var s = new MemoryStream();
				void Put(string t) { byte[] b = Encoding.UTF8.GetBytes(t); s.Write(b, 0, b.Length); }
				foreach (Field f in fields)
					if (!multipart) Put((s.Length > 0 ? "&" : "") + WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.value)));
					else
					{
						Put("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" + (f.fileName == null ? "" : "; filename=\"" + f.fileName + "\"")
							+ "\r\nContent-Type: " + (f.mimeType ?? "text/plain; charset=\"utf-8\"") + "\r\n\r\n");
						s.Write(f.value, 0, f.value.Length);
						Put("\r\n");
					}
				if (multipart) Put("--" + boundary + "--\r\n");
				return s.ToArray();
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// MainMenu imports this namespace without using its types; one type makes the namespace exist.
	public enum TimeScope { Today, Week, AllTime }
}
