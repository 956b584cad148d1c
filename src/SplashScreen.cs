/*
 * Disables all four autorotation orientations on wake. Start then uses Invoke to load the MainMenu
 * scene after Duration seconds.
 */
using UnityEngine;

public class SplashScreen:MonoBehaviour{
	
	public float Duration = 2;
	
	public void Awake(){
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToLandscapeRight = false;
		iPhoneKeyboard.autorotateToLandscapeLeft = false;
	}
	
	public void Start(){
		
		Invoke("FinishSplash",Duration);
	}
	
	void FinishSplash(){
		Application.LoadLevel("MainMenu");
	}
}
