/*
 * A one-shot particle on a child of a mainPlayer, sized from the parent's countGrow and destroyed
 * after 2 seconds.
 */
using UnityEngine;

public class vidaMenos : MonoBehaviour {
	void Start () {
        float countGrow = this.transform.parent.gameObject.GetComponent<mainPlayer>().countGrow;
        // The size steps up with the parent's growth: under 15 gives 1.5, 15 to under 30 gives 3,
        // and 30 or more gives 6. For example, countGrow 32 gives 6.
        if (countGrow < 15)
        {
            this.GetComponent<ParticleSystem>().startSize = 1.5f;
        }
        else if (countGrow >= 15 && countGrow < 30)
        {
            this.GetComponent<ParticleSystem>().startSize = 3.0f;
        }
        else if (countGrow >= 30)
        {
            this.GetComponent<ParticleSystem>().startSize = 6.0f;
        }
        this.GetComponent<ParticleSystem>().Emit(1);
		StartCoroutine (DestroyMe ());
	}

	private System.Collections.IEnumerator DestroyMe(){
		yield return new WaitForSeconds (2.0f);
		Destroy (this.gameObject);
	}
}
