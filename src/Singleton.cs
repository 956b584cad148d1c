/*
 * Keeps the first instance alive across scene loads; any later copy destroys its own GameObject in
 * Awake.
 */
using UnityEngine;

public class Singleton:MonoBehaviour{
	
	static Singleton instance;
	public static Singleton Instance{
		get { return instance; }
	}
	
	void Awake (){
		if(instance != null && instance != this){
			Destroy(this.gameObject);
			return;
		} else {
			instance = this;
		}
		
		DontDestroyOnLoad(this.gameObject);
	}
}
