/*
 * Keeps a food item in play indefinitely: its owner lifts it 2 units, gives it a small upward push
 * and starts a cycle that, every 18 seconds, has all clients play a vanish animation and spawn a
 * puff, then moves it to a random spot and makes it opaque again. LateUpdate zeroes the x rotation
 * on every client.
 */
using UnityEngine;
using System.Collections;

public class foodPermanent : PhotonSyncedBehaviour {
public GameObject prefabPuff;
void Start () {
		if(!photonView.isMine) return;
		transform.position = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
		
		
		Vector3 force = new Vector3(0,1.5f,0);
		GetComponent<Rigidbody>().AddForce(force);
		
		// The coroutine starts a fresh copy of itself at its end, so the 15 s wait plus 3 s fade
		// repeats with no exit.
		StartCoroutine(DestroyThisYield(15f));
}

protected void LateUpdate() {
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, transform.localEulerAngles.z);
 		return;
	}
	
	 IEnumerator DestroyThisYield(float waitTime) {
		yield return new WaitForSeconds(waitTime);
			 		photonView.RPC("DestroyVanish", PhotonTargets.All, new object[0]);
			 		
			 		yield return new WaitForSeconds(3f);
			// This is sent before the move, so on the owner the puff appears at the old position.
			photonView.RPC("Puff", PhotonTargets.All, new object[0]);
			
			transform.position = new Vector3(Random.Range(-40f,40f), Random.Range(20f,80f), Random.Range(-40f,40f));
			    photonView.RPC("MakeVisible", PhotonTargets.All, new object[0]);
			 		StartCoroutine(DestroyThisYield(15f));
		 }
		 
		 [PunRPC]
private void MakeVisible()
{

	GetComponentInChildren<Animation>().Stop("vanish");
	Color newColor = GetComponent<SpriteRenderer>().color;
	newColor.a = 1f;
	GetComponent<SpriteRenderer> ().color = newColor;
}
		 
		 [PunRPC]  
			private void DestroyVanish()
		{
			GetComponentInChildren<Animation>().Play("vanish");
		}
	
	[PunRPC]  
	public void Puff () {
		Instantiate(prefabPuff, transform.position, transform.rotation);
	}
	
	IEnumerator DestroymeNow() {
		yield return new WaitForSeconds(3);		
		Instantiate(prefabPuff, transform.position, transform.rotation);
	}
}
