// Stand-in for the ad services' interstitials: ads are not rebuilt here, so each call shows no ad and
// prints one line naming the interstitial asked for.
using System;

public static class allAds
{
	public static void adMobInt() => Console.WriteLine("allAds: no ad (adMobInt interstitial)");
	public static void chartboostAdsInter() => Console.WriteLine("allAds: no ad (chartboostAdsInter interstitial)");
	public static void adMobIntWithUnity() => Console.WriteLine("allAds: no ad (adMobIntWithUnity interstitial)");
}
