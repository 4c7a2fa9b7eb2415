// Plain stand-in for the ad service, which is not rebuilt here: it says which ad was asked for.
using System;

public static class Ads
{
	public static void ShowInterstitial () { Console.WriteLine("ad: interstitial"); }

	public static void ShowBanner () { Console.WriteLine("ad: banner"); }
}
