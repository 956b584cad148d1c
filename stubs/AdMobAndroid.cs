// Stand-in for the AdMob Android plug-in, an ad service that can't be had here: no ad is fetched;
// it keeps and prints whether a banner shows and where.
using System;

public enum AdMobAndroidAd {
	BANNER
}

public static class AdMobAndroid {
	public static string publisherId;
	public static bool bannerShown;
	public static float bannerX;
	public static float bannerY;

	public static void init(string sPublisherId) {
		publisherId = sPublisherId;
	}

	public static void createBanner(AdMobAndroidAd eAd, float fX, float fY) {
		bannerShown = true;
		bannerX = fX;
		bannerY = fY;
		Console.WriteLine("[ads] " + eAd + " shown at (" + fX + ", " + fY + ")");
	}

	public static void destroyBanner() {
		if (bannerShown) {
			Console.WriteLine("[ads] banner removed");
		}
		bannerShown = false;
	}

	// The device's density.
	public static float getScreenDensity() {
		return 1f;
	}
}
