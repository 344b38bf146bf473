// Stand-ins for the other SDKs: OneSignal (push tags and subscription, kept and printed), Unity
// Ads (always ready; a video is reported finished), AppLovin (preloads an interstitial after init;
// showing one prints it and preloads the next), AppsFlyer (prints the event with its values) and
// Unity IAP's codeless buy button (ad and billing services: the store answers unpaid unless a
// test's own call approves).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OSNotificationOpenedResult {
}

public class OneSignal {
	public enum LOG_LEVEL {
		NONE,
		FATAL,
		ERROR,
		WARN,
		INFO,
		DEBUG,
		VERBOSE
	}

	public delegate void NotificationOpened (OSNotificationOpenedResult result);

	public class UnityBuilder {
		internal string appId;
		internal NotificationOpened opened;

		public UnityBuilder HandleNotificationOpened (NotificationOpened handler) {
			opened = handler;
			return this;
		}

		public void EndInit () {
			Console.WriteLine ("[onesignal] started " + appId + (opened != null ? " with a notification handler" : string.Empty));
		}
	}

	public static readonly Dictionary<string, string> tags = new Dictionary<string, string> ();
	public static bool subscribed;

	public static UnityBuilder StartInit (string appId, string googleProjectNumber) {
		return new UnityBuilder { appId = appId };
	}

	public static void SendTag (string tagName, string tagValue) {
		tags[tagName] = tagValue;
		Console.WriteLine ("[onesignal] tag " + tagName + " = " + tagValue);
	}

	public static void SetSubscription (bool enable) {
		subscribed = enable;
		Console.WriteLine ("[onesignal] subscription " + (enable ? "on" : "off"));
	}
}

public static class AppLovin {
	internal static bool preloaded;

	public static void SetSdkKey (string sdkKey) {
	}

	public static void InitializeSdk () {
		preloaded = true;
	}

	public static bool HasPreloadedInterstitial () {
		return preloaded;
	}

	public static void ShowInterstitial () {
		Console.WriteLine ("[applovin] interstitial shown");
		preloaded = true;
	}
}

public static class AppsFlyer {
	public static void trackRichEvent (string eventName, Dictionary<string, string> eventValues) {
		Console.WriteLine ("[appsflyer] " + eventName + ": " + string.Join (", ", eventValues.Select (v => v.Key + "=" + v.Value)));
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult {
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;

		public static void Initialize (string gameId, bool testMode) {
			initialized = true;
		}

		public static bool IsReady (string placementId) {
			return initialized;
		}

		public static void Show (string placementId, ShowOptions options) {
			Console.WriteLine ("[unity ads] " + placementId + " watched to the end");
			options.resultCallback (ShowResult.Finished);
		}
	}
}

namespace UnityEngine.Purchasing {
	using UnityEngine.Events;

	public enum PurchaseFailureReason {
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public class ProductDefinition {
		public string id;
	}

	public class Product {
		public ProductDefinition definition;
	}

	/// <summary>
	/// The buy button of a coin pack: asks the store for productId and calls the complete or the
	/// failed handler with its answer.
	/// </summary>
	public class IAPButton : MonoBehaviour {
		public class OnPurchaseCompletedEvent : UnityEvent<UnityAction<Product>> {
			public void Invoke (Product product) {
				listeners.ToList ().ForEach (l => l (product));
			}
		}

		public class OnPurchaseFailedEvent : UnityEvent<UnityAction<Product, PurchaseFailureReason>> {
			public void Invoke (Product product, PurchaseFailureReason reason) {
				listeners.ToList ().ForEach (l => l (product, reason));
			}
		}

		internal static bool approves;
		public string productId;
		public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent ();
		public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent ();

		/// <summary>
		/// Only a test calls this: from then on, until the next run, the store approves payments.
		/// </summary>
		public static void ApprovePaymentsInTests () {
			approves = true;
		}

		public void PurchaseProduct () {
			Product product = new Product { definition = new ProductDefinition { id = productId } };
			Console.WriteLine ("[store] " + productId + (approves ? " paid" : " not paid"));
			if (approves) {
				onPurchaseComplete.Invoke (product);
			} else {
				onPurchaseFailed.Invoke (product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}

namespace UnityEngine.Purchasing.Security {
	/// <summary>
	/// CodelessPurchaserController imports this namespace and calls nothing in it.
	/// </summary>
	static class Imported {
	}
}
