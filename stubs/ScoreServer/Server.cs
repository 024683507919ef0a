// Stands in for the online score board server. It keeps in memory, for each stage and level, the
// best result of each device (more blast points, then more time left), and answers each post with
// that level's list, best first, as JSON.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace ScoreServer {
	public class Entry {
		public string playerName;
		public string deviceID;
		public string time;
		public int blastPoints;
		public int stars;
		public int badge;
	}

	public class Server {
		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<(int, int), List<Entry>> levels = new Dictionary<(int, int), List<Entry>>();
		readonly object gate = new object();

		public string Address { get; private set; }

		public Server(int _port) {
			Address = "http://127.0.0.1:" + _port + "/";
			listener.Prefixes.Add(Address);
			listener.Start();
			new Thread(listen) { IsBackground = true }.Start();
		}

		public void Stop() {
			listener.Close();
		}

		void listen() {
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => answer(context));
			}
		}

		void answer(HttpListenerContext _context) {
			string body = new StreamReader(_context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			byte[] reply = null;
			if (_context.Request.HttpMethod == "POST") {
				reply = post(HttpUtility.ParseQueryString(body));
			}
			if (reply == null) {
				_context.Response.StatusCode = 400;
			} else {
				_context.Response.ContentType = "application/json";
				_context.Response.OutputStream.Write(reply, 0, reply.Length);
			}
			_context.Response.Close();
		}

		/// <summary>
		/// Returns the level's ranked list as JSON, or null for a malformed post.
		/// </summary>
		byte[] post(NameValueCollection _form) {
			int stage, level, blastPoints, stars, color;
			decimal seconds;
			if (_form["name"] == null || string.IsNullOrEmpty(_form["deviceID"])
				|| !int.TryParse(_form["stage"], NumberStyles.Integer, CultureInfo.InvariantCulture, out stage)
				|| !int.TryParse(_form["level"], NumberStyles.Integer, CultureInfo.InvariantCulture, out level)
				|| !int.TryParse(_form["blastPoints"], NumberStyles.Integer, CultureInfo.InvariantCulture, out blastPoints)
				|| !int.TryParse(_form["stars"], NumberStyles.Integer, CultureInfo.InvariantCulture, out stars)
				|| !int.TryParse(_form["color"], NumberStyles.Integer, CultureInfo.InvariantCulture, out color)
				|| !decimal.TryParse(_form["time"], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out seconds)
				|| stars < 1 || stars > 3) {
				return null;
			}
			Entry entry = new Entry { playerName = _form["name"], deviceID = _form["deviceID"], time = _form["time"], blastPoints = blastPoints, stars = stars, badge = color };

			lock (gate) {
				List<Entry> list;
				if (!levels.TryGetValue((stage, level), out list)) {
					list = new List<Entry>();
					levels[(stage, level)] = list;
				}
				int old = list.FindIndex(e => e.deviceID == entry.deviceID);
				if (old == -1) {
					list.Add(entry);
				} else if (better(entry, list[old])) {
					list[old] = entry;
				}
				Entry[] ranked = list.OrderByDescending(e => e.blastPoints).ThenByDescending(e => timeOf(e)).ToArray();
				return JsonSerializer.SerializeToUtf8Bytes(ranked, jsonOptions);
			}
		}

		static bool better(Entry _a, Entry _b) {
			if (_a.blastPoints != _b.blastPoints) {
				return _a.blastPoints > _b.blastPoints;
			}
			return timeOf(_a) > timeOf(_b);
		}

		static decimal timeOf(Entry _entry) {
			return decimal.Parse(_entry.time, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Serves on the port given as the only argument (5080 by default) until the process is killed.
		/// </summary>
		public static void Main(string[] _args) {
			Server server = new Server(_args.Length > 0 ? int.Parse(_args[0], CultureInfo.InvariantCulture) : 5080);
			Console.WriteLine("Score server listening on " + server.Address);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
