/*
 * Initializes AdMob on Awake and creates or destroys a top banner placed 160 density-scaled units
 * left of screen center.
 */
using UnityEngine;

class AdMobRefresh : MonoBehaviour
{
	private void Awake()
	{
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
