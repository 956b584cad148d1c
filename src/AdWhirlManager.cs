/*
 * On Awake removes any existing AdMob banner, then reinitializes the plugin; createBanner and
 * destroyBanner show or remove a top banner.
 */
using UnityEngine;

class AdWhirlManager : MonoBehaviour
{
	private void Awake()
	{
		AdMobAndroid.destroyBanner();
		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
	}
	
	public void createBanner()
	{
		AdMobAndroid.createBanner(AdMobAndroidAd.BANNER, Screen.width / 2 - 160 * AdMobAndroid.getScreenDensity(), 0);
	}
	
	public void destroyBanner()
	{
			AdMobAndroid.destroyBanner();
	}
}
