/*
 * A networked life pickup that spins on each client. On the owner, it is raised 2 units and given
 * a small upward push. After 10 seconds it plays its vanish animation everywhere. Three seconds
 * after that, it shows a puff on all clients and is destroyed over the network.
 */
using UnityEngine;

public class vida : PhotonSyncedBehaviour {
    public GameObject prefabPuff;
	void Start () {
        if (photonView.isMine)
        {
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 2.0f, this.transform.position.z);
            Vector3 tempVel = new Vector3(0, 5.5f, 0);
            this.GetComponent<Rigidbody>().AddForce(tempVel);
            StartCoroutine(DestroyThisYield(10.0f));
        }
    }

    protected override void ClientUpdate()
    {
        this.transform.Rotate(new Vector3(0, 80, 0)*Time.deltaTime);
    }
    
    private System.Collections.IEnumerator DestroyThisYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        photonView.RPC("Fade", PhotonTargets.All);
        // Gives the vanish animation 3 seconds before the puff and removal, for a total life of 13
        // seconds.
        yield return new WaitForSeconds(3.0f);
        photonView.RPC("Puff", PhotonTargets.All);
        PhotonNetwork.Destroy(this.gameObject);
    }

	[PunRPC]
	public void Fade(){
		this.GetComponentInChildren<Animation>().Play("vanish");
	}

	[PunRPC]
	public void Puff ()
	{
		Instantiate(prefabPuff, transform.position, transform.rotation);
	}
}
