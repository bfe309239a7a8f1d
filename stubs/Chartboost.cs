// Stand-in for the Chartboost SDK, an ad service: there is no ad network here. init keeps the ids,
// and showInterstitial logs that an interstitial was asked for and that none is shown.
using UnityEngine;

namespace Chartboost {
	public static class CBBinding {
		static string appId, appSignature;

		public static void init (string id, string signature) {
			appId = id;
			appSignature = signature;
		}

		public static void showInterstitial (string location) {
			Debug.Log("Chartboost: interstitial asked for by app " + appId + " at " + (location ?? "default") + "; no ad network here, none shown");
		}
	}
}
