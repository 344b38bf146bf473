// Stand-in for Unity's web requests (WWW, WWWForm, UnityWebRequest). There is no network here: a
// request to a host that a server stand-in serves (Servers.cs) is answered by it in this process,
// from the form it was sent; any other host, or any host when the phone is offline, fails.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class WWWForm {
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string> ();

		public void AddField (string fieldName, string value) {
			fields[fieldName] = value;
		}

		public void AddField (string fieldName, int i) {
			fields[fieldName] = i.ToString ();
		}
	}

	/// <summary>
	/// Answered when made; a coroutine that yields it goes on the next frame.
	/// </summary>
	public class WWW {
		public readonly string text;
		public readonly string error;

		public WWW (string url, WWWForm form) {
			error = Servers.Answer (url, form.fields, out text);
		}
	}
}

namespace UnityEngine.Networking {

	/// <summary>
	/// What Send returns; the request is already answered, so a coroutine goes on the next frame.
	/// </summary>
	public class AsyncOperation {
	}

	public class DownloadHandler {
		public string text;
	}

	public class UnityWebRequest : IDisposable {
		readonly string url;
		public bool isError;
		public DownloadHandler downloadHandler = new DownloadHandler ();

		UnityWebRequest (string url) {
			this.url = url;
		}

		public static UnityWebRequest Get (string uri) {
			return new UnityWebRequest (uri);
		}

		public AsyncOperation Send () {
			isError = Servers.Answer (url, new Dictionary<string, string> (), out downloadHandler.text) != null;
			return new AsyncOperation ();
		}

		public void Dispose () {
		}
	}
}
