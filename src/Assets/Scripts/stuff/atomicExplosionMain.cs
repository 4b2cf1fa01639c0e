using UnityEngine;

public class atomicExplosionMain : atomicExplosion
{

    // Use this for initialization
    void Awake () {
        // Turns on the Main sounds and passes the flag to TriggerDeath.
        isMain = true;
    }
	
}
