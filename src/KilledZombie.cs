/*
 * Carries the grave, its zombie type and wait time to the controller's ZombieKilled message.
 */
using UnityEngine;

public class KilledZombie{
	
	public Grave Grave;
	public Utils.eZOMBIE_TYPE ZombieType;
	public float WaitTime;
	
	public KilledZombie(Grave gGrave, Utils.eZOMBIE_TYPE eZombieType, float fWaitTime){
	    Grave = gGrave;
		ZombieType = eZombieType;
		WaitTime = fWaitTime;	
	}

}
