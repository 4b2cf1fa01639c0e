/*
 * Runs a networked fire hazard. On its owner it removes itself through PhotonNetwork after 10
 * seconds, and on trigger contact it kills or shrinks any player that is not invincible and whose
 * animalType is not 2. Killing an object tagged "player" credits the parent mainPlayer, when there
 * is one, with a kill and a particle effect.
 */
using UnityEngine;
using System.Collections;

public class fuego : PhotonSyncedBehaviour {
	public GameObject prefabExplosionMisil;
	public GameObject prefabGuts;
	public GameObject prefabSangreRoja;
	public GameObject prefabFantasma;
	public GameObject prefabVida;
	public GameObject prefabFoodSpawner;
	public GameObject prefabBloodSplat;
	public GameObject prefabKillMas;
	private GameObject gameObjectKillMas;

	void Start () 
	{      
		if(!photonView.isMine) return;
		StartCoroutine(DestroyThisYield(10f));
	}
	
	protected override void OwnerTriggerEnter(Collider other) {
	
		if (other.gameObject.CompareTag("player")) {
			if (!other.gameObject.GetComponent<player>().invincible && other.gameObject.GetComponent<player>().animalType != 2) {
				// A countGrow of 0 leads to a kill. Any other value calls animalShrinksThis
				// instead.
				if (other.gameObject.GetComponent<player>().countGrow == 0)  {
					other.gameObject.GetComponent<player> ().TriggerDeath(false);
					if (transform.parent != null && transform.parent.tag == "mainPlayer"){
						mainPlayer burningPlayer = transform.parent.GetComponent<mainPlayer> ();
						RPCInstantiate("killMasParticle", burningPlayer.photonView.viewID);
						burningPlayer.AddKill (false);						
						}
				} else {
					other.gameObject.GetComponent<player> ().animalShrinksThis ();
				}
				// Plain Instantiate, so this explosion shows only on the owner's client, unlike
				// the RPCInstantiate used in the mainPlayer branch.
				Instantiate(prefabExplosionMisil, transform.position, transform.rotation);
			}
		} else if (other.gameObject.CompareTag("mainPlayer")) {
			if (!other.gameObject.GetComponent<mainPlayer>().invincible && other.gameObject.GetComponent<mainPlayer>().animalType != 2) {
				if (other.gameObject.GetComponent<mainPlayer>().countGrow == 0)  {
					other.gameObject.GetComponent<mainPlayer> ().TriggerDeath("Death by fire :(", true, true, true);
				} else {
					other.gameObject.GetComponent<mainPlayer> ().animalShrinksThis ();
				}
				
				RPCInstantiate("explosionMisilParticles", -1);
			}
		}
	}
   
	IEnumerator DestroyThisYield(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		PhotonNetwork.Destroy(gameObject);
	}
	
}
