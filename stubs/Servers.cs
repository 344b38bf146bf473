// Stand-ins for the game's servers, answering in this process: the leaderboard server (starts
// from the players in leaderboard.json), the stats server (prints and keeps each upload) and the
// IP geolocation service (answers this machine's loopback address with empty place fields).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine {

	public static class Servers {
		/// <summary>
		/// Every upload the stats server got: its endpoint and fields.
		/// </summary>
		public static readonly List<KeyValuePair<string, Dictionary<string, string>>> statsUploads = new List<KeyValuePair<string, Dictionary<string, string>>> ();
		static Dictionary<string, JsonObject> players;

		/// <summary>
		/// What the IP geolocation service answers; a test may set another body.
		/// </summary>
		public static string geolocation = "{\"status\":\"success\",\"country\":\"\",\"regionName\":\"\",\"city\":\"\",\"lat\":0,\"lon\":0,\"timezone\":\"\",\"query\":\"127.0.0.1\"}";

		internal static void Reset () {
			statsUploads.Clear ();
			JsonNode table = JsonNode.Parse (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "leaderboard.json")));
			players = table["users"].AsArray ().ToDictionary (p => (string)p["fb_id"], p => p.AsObject ());
		}

		/// <summary>
		/// Returns the error, or null with the server's answer in text.
		/// </summary>
		internal static string Answer (string url, Dictionary<string, string> form, out string text) {
			text = null;
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				return "Cannot connect to destination host";
			}
			Uri uri = new Uri (url);
			if (uri.Host == "leaderboard.example" && form.GetValueOrDefault ("action") == "save_and_get_data") {
				text = SaveAndGetData (JsonNode.Parse (form["json"]));
			} else if (uri.Host == "stats-server.example") {
				statsUploads.Add (new KeyValuePair<string, Dictionary<string, string>> (uri.AbsolutePath, form));
				Console.WriteLine ("[stats server] " + Path.GetFileName (uri.AbsolutePath) + ": " + string.Join (", ", form.Select (f => f.Key + "=" + f.Value)));
				text = "OK";
			} else if (uri.Host == "ip-api.com") {
				text = geolocation;
			} else {
				return "Cannot resolve destination host";
			}
			return null;
		}

		/// <summary>
		/// Stores the player's points when the player has an id, then answers the player and the
		/// friends it knows, most points first.
		/// </summary>
		static string SaveAndGetData (JsonNode user) {
			string id = (string)user["fb_id"];
			if (!string.IsNullOrEmpty (id)) {
				players[id] = new JsonObject { ["fb_id"] = id, ["user_name"] = (string)user["user_name"], ["points"] = (string)user["points"] };
			}
			IEnumerable<string> friends = (user["friends"]?.AsArray () ?? new JsonArray ()).Select (f => (string)f["fb_id"]);
			JsonArray users = new JsonArray ();
			foreach (JsonObject p in friends.Distinct ().Where (players.ContainsKey).Select (f => players[f]).OrderByDescending (p => int.Parse ((string)p["points"]))) {
				users.Add (p.DeepClone ());
			}
			return new JsonObject { ["users"] = users }.ToJsonString ();
		}
	}

	static class StandIns {
		internal static void Reset () {
			Servers.Reset ();
			Facebook.Unity.FB.Reset ();
			OneSignal.tags.Clear ();
			AppLovin.preloaded = false;
			UnityEngine.Purchasing.IAPButton.approves = false;
		}
	}
}
