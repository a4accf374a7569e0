// Stand-in for the Voodoo Sauce SDK (ads, analytics, A/B cohorts, GDPR consent, cross-promotion
// and purchases), which is not rebuilt here: each call prints what it did. No ad is shown, no
// promotion is found, and nothing was bought.
using System;
using Voodoo.Sauce.Internal.CrossPromo.Models;
using UnityEngine.Purchasing;

public static class VoodooSauce {
	static IPurchaseDelegate _purchaseDelegate;

	public static void ShowBanner(Action onLoaded) {
		Console.WriteLine("VoodooSauce: banner shown");
	}

	public static void ShowGDPRBanner() {
		Console.WriteLine("VoodooSauce: GDPR banner shown");
	}

	public static void ShowGDPRSettings(Action onClosed) {
		Console.WriteLine("VoodooSauce: GDPR settings shown");
	}

	/// <summary>
	/// The rules apply unless the environment variable VOODOO_GDPR_APPLIES is "0".
	/// </summary>
	public static void RequestGdprApplicability(Action<bool> callback) {
		bool applies = Environment.GetEnvironmentVariable("VOODOO_GDPR_APPLIES") != "0";
		Console.WriteLine($"VoodooSauce: GDPR applies: {applies}");
		callback(applies);
	}

	public static void ShowInterstitial(Action onComplete) {
		Console.WriteLine("VoodooSauce: no interstitial ad");
		onComplete();
	}

	public static void ShowCrossPromo(Action<AssetModel> onSuccess, Action onFailure) {
		Console.WriteLine("VoodooSauce: no cross promotion");
		onFailure();
	}

	public static void HideCrossPromo() {
		Console.WriteLine("VoodooSauce: cross promotion hidden");
	}

	public static void OnGameStarted() {
		Console.WriteLine("VoodooSauce: game started");
	}

	public static void OnGameFinished(int score) {
		Console.WriteLine($"VoodooSauce: game finished, score {score}");
	}

	public static void TrackCustomEvent(string eventName) {
		Console.WriteLine($"VoodooSauce: event \"{eventName}\"");
	}

	/// <summary>
	/// The player's A/B cohort: the environment variable VOODOO_COHORT, empty where unset.
	/// </summary>
	public static string GetPlayerCohort() {
		return Environment.GetEnvironmentVariable("VOODOO_COHORT") ?? "";
	}

	public static void RegisterPurchaseDelegate(IPurchaseDelegate purchaseDelegate) {
		_purchaseDelegate = purchaseDelegate;
		Console.WriteLine("VoodooSauce: purchase delegate registered");
	}

	public static void RestorePurchases() {
		Console.WriteLine("VoodooSauce: nothing to restore, nothing was bought");
	}
}

public interface IPurchaseDelegate {
	void OnInitializeSuccess();
	void OnInitializeFailure(InitializationFailureReason reason);
	void OnPurchaseComplete(string productId);
	void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
}

namespace Voodoo.Sauce.Internal.CrossPromo.Models {
	public class AssetModel {
	}
}
