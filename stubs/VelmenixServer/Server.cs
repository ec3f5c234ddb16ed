// Stand-in for the game's online back end (the server behind VELMENIX.Social and
// VELMENIX.ChallangeMatchmaking): authenticate, friends and notification counts over HTTP GET on
// 127.0.0.1, answering JSON made from what it is sent and what it holds (in memory), and an
// error node {"error":{"c":code,"m":message}} where a request is wrong.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace VelmenixServer
{
	public sealed class Server : IDisposable
	{
		sealed class Player
		{
			public string Id, FacebookId, GooglePlus;
			public readonly List<string> Friends = new List<string>();
			public int Notifications;
		}

		readonly HttpListener _listener = new HttpListener();
		readonly object _lock = new object();
		readonly Dictionary<string, Player> _players = new Dictionary<string, Player>();
		readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();

		public Server(int port)
		{
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			_listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public static void Main(string[] args)
		{
			int port = int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5100");
			using (new Server(port))
			{
				Console.WriteLine("Listening on http://127.0.0.1:" + port + "/ (Ctrl+C stops)");
				Thread.Sleep(Timeout.Infinite);
			}
		}

		void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = _listener.GetContext(); }
				catch (Exception) { return; }
				int status = 200;
				JsonObject answer;
				lock (_lock) answer = Answer(context.Request, ref status);
				byte[] body = Encoding.UTF8.GetBytes(answer.ToJsonString());
				context.Response.StatusCode = status;
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		static JsonObject Error(int code, string message)
		{
			return new JsonObject { ["error"] = new JsonObject { ["c"] = code, ["m"] = message } };
		}

		static JsonObject Json(Player p)
		{
			JsonObject o = new JsonObject { ["player_id"] = p.Id };
			if (p.FacebookId != null) o["fb_id"] = p.FacebookId;
			if (p.GooglePlus != null) o["gplus_id"] = p.GooglePlus;
			return o;
		}

		static string Md5(string text)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}

		JsonObject Answer(HttpListenerRequest request, ref int status)
		{
			string path = request.Url.AbsolutePath.Trim('/');
			if (path == string.Empty) return new JsonObject { ["result"] = true };
			string[] known = { "authenticate", "friends/add", "friends/list", "notifications/count", "notifications/clear" };
			if (!known.Contains(path))
			{
				status = 404;
				return Error(404, "Unknown request " + path);
			}

			// The ICC is the MD5 of the query before it.
			string query = request.RawUrl.Contains('?') ? request.RawUrl.Substring(request.RawUrl.IndexOf('?') + 1) : string.Empty;
			int icc = query.LastIndexOf("icc=", StringComparison.Ordinal);
			if (icc < 0 || (icc > 0 && query[icc - 1] != '&') || Md5(icc == 0 ? "" : query.Substring(0, icc - 1)) != query.Substring(icc + 4))
				return Error(10002, "Bad ICC");
			Func<string, string> arg = name => string.IsNullOrEmpty(request.QueryString[name]) ? null : request.QueryString[name];

			if (path == "authenticate") return Authenticate(arg("player_id"), arg("fb_id"), arg("gplus_id"));

			string playerId;
			long timestamp;
			if (arg("token") == null || !_sessions.TryGetValue(arg("token"), out playerId))
				return Error(20001, "Invalid session");
			if (!long.TryParse(arg("timestamp"), out timestamp) || Math.Abs(timestamp - DateTimeOffset.UtcNow.ToUnixTimeSeconds()) > 300)
				return Error(20002, "Bad timestamp");
			if (arg("player_id") != playerId)
				return Error(20004, "The session is not the player's");
			Player player = _players[playerId];

			switch (path)
			{
			case "friends/add":
				Player friend;
				if (arg("friend_id") == null) return Error(10001, "Missing parameter friend_id");
				if (!_players.TryGetValue(arg("friend_id"), out friend)) return Error(10004, "Unknown player " + arg("friend_id"));
				if (friend == player || player.Friends.Contains(friend.Id)) return new JsonObject { ["result"] = false };
				player.Friends.Add(friend.Id);
				friend.Notifications++;
				return new JsonObject { ["result"] = true };
			case "friends/list":
				int from, count;
				if (!int.TryParse(arg("from"), out from) || !int.TryParse(arg("count"), out count) || from < 0 || count < 0)
					return Error(10001, "Missing parameter from or count");
				return new JsonObject { ["friends"] = new JsonArray(player.Friends.Skip(from).Take(count).Select(id => (JsonNode)Json(_players[id])).ToArray()) };
			case "notifications/count":
				return new JsonObject { ["player_id"] = player.Id, ["count"] = player.Notifications };
			default:
				player.Notifications = 0;
				return new JsonObject { ["result"] = true };
			}
		}

		/// <summary>By player id a known player; by platform ids the player holding one of them, or a new one.</summary>
		JsonObject Authenticate(string playerId, string facebookId, string googlePlus)
		{
			Player player;
			if (playerId != null)
			{
				if (!_players.TryGetValue(playerId, out player)) return Error(10004, "Unknown player " + playerId);
			}
			else
			{
				if (facebookId == null && googlePlus == null) return Error(10001, "Missing parameter player_id, fb_id or gplus_id");
				player = _players.Values.FirstOrDefault(p => (facebookId != null && p.FacebookId == facebookId) || (googlePlus != null && p.GooglePlus == googlePlus));
				if (player == null)
				{
					player = new Player { Id = "p" + (_players.Count + 1) };
					_players.Add(player.Id, player);
				}
				player.FacebookId = facebookId ?? player.FacebookId;
				player.GooglePlus = googlePlus ?? player.GooglePlus;
			}
			string key = Guid.NewGuid().ToString("N");
			_sessions[Md5(key)] = player.Id;
			return new JsonObject { ["key"] = key, ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["player"] = Json(player) };
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}
}
