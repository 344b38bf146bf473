/*
 * Packs a purchase's content id, content type, revenue and currency into a dictionary under
 * AppsFlyer's af_ keys, then sends it as one rich event named by the caller.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands the purchase events to AppsFlyer.
/// </summary>
public class StartUp : MonoBehaviour {

	public void Purchase (string eventName, string contentId, string contentType, string revenue, string currency) {
		Dictionary<string, string> eventValues = new Dictionary<string, string> ();
		eventValues.Add ("af_content_id", contentId);
		eventValues.Add ("af_content_type", contentType);
		eventValues.Add ("af_revenue", revenue);
		eventValues.Add ("af_currency", currency);
		AppsFlyer.trackRichEvent (eventName, eventValues);
	}
}
