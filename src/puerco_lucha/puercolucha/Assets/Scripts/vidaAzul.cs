/*
 * A blue life pickup that spins in place. Five seconds after a player or main player touches it,
 * it is moved back to its start position on every client and shows a puff.
 */
using UnityEngine;

public class vidaAzul : PhotonSyncedBehaviour {
    public GameObject prefabPuff;
    private Vector3 initialPos;
	// Use this for initialization
	protected void Start () {
        // Recorded on each client at its own Start, and GetBack uses that client's copy.
        initialPos = this.transform.position;
	}
	protected override void ClientUpdate()
    {
        this.transform.Rotate(new Vector3(0, 80, 0) * Time.deltaTime);
    }
	
	protected override void OwnerTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("mainPlayer") || other.gameObject.CompareTag("player"))
        {
            Debug.Log("corrutina activada");
            // Each touch starts its own timer, so repeated touches give repeated returns and
            // puffs.
            StartCoroutine(BackToPlace(5));
        }
    }

	private System.Collections.IEnumerator BackToPlace(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
        photonView.RPC("GetBack", PhotonTargets.All);
        photonView.RPC("Puff", PhotonTargets.All);
    }

	[PunRPC]
	public void GetBack(){
		this.transform.position = initialPos;
	}
	[PunRPC]
	public void Puff()
	{
		Instantiate(prefabPuff, transform.position, transform.rotation);
	}
}
