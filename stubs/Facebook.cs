// Stand-in for the Facebook SDK (sign-in service): the signed-in player and friends come from
// facebook.json. A login grants the asked permissions on the next frame, as a dialog would answer,
// and is kept in the data folder; the graph answers /me with the asked fields and the friends who
// play, and a picture with a blank texture, or an error while the phone is offline; an app request
// with the app_non_users filter goes to the friends who don't play. App events are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity {
	public delegate void InitDelegate ();
	public delegate void FacebookDelegate<T> (T result) where T : IResult;

	public enum HttpMethod {
		GET,
		POST,
		DELETE
	}

	public interface IResult {
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult {
	}

	public interface IGraphResult : IResult {
		Texture2D Texture { get; }
	}

	public interface IAppRequestResult : IResult {
		IEnumerable<string> To { get; }
	}

	class Result : ILoginResult, IGraphResult, IAppRequestResult {
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public Texture2D Texture { get; set; }
		public IEnumerable<string> To { get; set; }
	}

	public static class FB {
		public static bool IsInitialized { get; private set; }

		static string SessionFile {
			get { return Path.Combine (Application.persistentDataPath, "facebook_session"); }
		}

		static JsonNode Data {
			get { return JsonNode.Parse (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "facebook.json"))); }
		}

		public static bool IsLoggedIn {
			get { return IsInitialized && File.Exists (SessionFile); }
		}

		internal static void Reset () {
			IsInitialized = false;
		}

		public static void Init (InitDelegate onInitComplete = null) {
			IsInitialized = true;
			if (onInitComplete != null) {
				onInitComplete ();
			}
		}

		public static void LogInWithReadPermissions (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
			Engine.AddTimer (null, () => {
				Directory.CreateDirectory (Application.persistentDataPath);
				File.WriteAllText (SessionFile, string.Join (",", permissions));
				Console.WriteLine ("[facebook] logged in as " + Data["me"]["name"] + ", granted " + string.Join (", ", permissions));
				callback (new Result ());
			}, 0, 0);
		}

		public static void API (string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null) {
			Result result = new Result ();
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				result.Error = "No network";
			} else if (query.StartsWith ("/me?fields=")) {
				JsonNode data = Data;
				JsonObject me = new JsonObject ();
				foreach (string field in query.Substring ("/me?fields=".Length).Split (',')) {
					if (field == "friends") {
						me["friends"] = new JsonObject { ["data"] = new JsonArray (Friends (data, true).Select (f => (JsonNode)new JsonObject { ["id"] = (string)f["id"], ["name"] = (string)f["name"] }).ToArray ()) };
					} else if (data["me"][field] != null) {
						me[field] = data["me"][field].DeepClone ();
					}
				}
				result.RawResult = me.ToJsonString ();
			} else if (query.Contains ("/picture")) {
				result.Texture = new Texture2D { name = query.Split ('/')[0] + " picture" };
				result.RawResult = string.Empty;
			} else {
				result.Error = "Unknown path " + query;
			}
			if (callback != null) {
				callback (result);
			}
		}

		static IEnumerable<JsonNode> Friends (JsonNode data, bool plays) {
			return data["friends"].AsArray ().Where (f => (bool)f["plays"] == plays);
		}

		public static void AppRequest (string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback) {
			IEnumerable<JsonNode> friends = filters != null && filters.Contains ("app_non_users") ? Friends (Data, false) : Data["friends"].AsArray ();
			List<string> sent = friends.Select (f => (string)f["id"]).Take (maxRecipients ?? int.MaxValue).ToList ();
			Console.WriteLine ("[facebook] request \"" + title + "\" (" + message + ") sent to " + string.Join (", ", sent));
			callback (new Result { To = sent });
		}

		public static void LogAppEvent (string logEvent) {
			Console.WriteLine ("[facebook] event " + logEvent);
		}
	}
}
