// Stand-in for the ad SDK that MainMenu answers and calls: each call is one line on standard output.
using System;
using UnityEngine;

namespace PelderixAdSdk
{
	// The SDK calls one of these when its ad settings have been fetched or not.
	public abstract class PELDERIXNetworkHandlerDelegate : MonoBehaviour
	{
		public abstract void NetworkCallFailure(string errorMsg);
		public abstract void NetworkCallSuccess(string data);
	}

	public static class MelrovikAds
	{
		public static void init(string data) { Console.WriteLine("ads init " + (data ?? "null")); }
		public static void getInterestitial(string placement) { Console.WriteLine("ads interstitial " + placement); }
		public static void destroyBanners() { Console.WriteLine("ads banners destroyed"); }
		public static void onApplicationQuit() { Console.WriteLine("ads told of quit"); }
	}
}

public static class AlternateAdCall
{
	public static void CallInterstitialAd(string placement) { Console.WriteLine("alternate ad interstitial " + placement); }
}
