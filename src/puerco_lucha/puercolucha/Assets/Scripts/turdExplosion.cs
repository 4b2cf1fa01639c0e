/*
 * Particle burst: emits 25 particles once at start, then destroys its own object after 2 seconds.
 */
using UnityEngine;

public class turdExplosion : MonoBehaviour {
	void Start(){
        GetComponent<ParticleSystem>().Emit(25);
        StartCoroutine (DestroyThisYield (2.0f));
	}

    private System.Collections.IEnumerator DestroyThisYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(this.gameObject);
    }
}
