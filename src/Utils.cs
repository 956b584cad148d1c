/*
 * Holds the zombie-type and game-type enums. Instance lazily creates a persistent object named
 * "Utils", and Awake makes the newest copy the instance.
 */
using UnityEngine;

public class Utils:MonoBehaviour{
	
	public enum eZOMBIE_TYPE{
		/// <summary>
		/// Grave switches on these members; OSAMA is 0.
		/// </summary>
		OSAMA = 0,
		EASY,MEDIUM,HARD,BONUS,SPECIAL
	}
	
	public enum eGAME_TYPE{
		ENDLESS = 0, TIMED
	}
	
	static Utils instance;
	public static Utils Instance{
		get { 
			if (instance == null) {
		    	var go = new GameObject();
				instance = go.AddComponent<Utils>();
				go.name = "Utils";
			}
			return instance; 
		}
	}
	
	void Awake (){
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
	
	
}
