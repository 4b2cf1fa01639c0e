/*
 * A networked turret that fires a spikeBall, at most once per 0.5 seconds, at any player or main
 * player staying in its trigger. Each shot spawns over the network 5 units above the tower with a
 * random rotation and gets an impulse of 40 toward the target. A main player also gets the spike
 * sound via RPC.
 */
using UnityEngine;

public class treeTower : PhotonSyncedBehaviour {
    public GameObject prefabSpikeBall;
    private GameObject gameObjectSpikeBall;

    private bool onCoolDownSpike;
    private float coolDownSpike;

    void Start()
    {
        onCoolDownSpike = false;
        // Read when each cooldown coroutine starts, so a change affects only later shots.
        coolDownSpike = 0.5f;
    }
        protected override void OwnerTriggerStay(Collider other) {
        if (other.gameObject.CompareTag("player"))
            {
            if (!onCoolDownSpike)
            {
                StartCoroutine(CoolDownSpikeBall());
                gameObjectSpikeBall = PhotonNetwork.Instantiate("spikeBall", new Vector3(this.transform.position.x, this.transform.position.y + 5, this.transform.position.z), Quaternion.Euler(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 360)), 0);
                // Aims from the tower's position toward the player. After Normalize only the
                // direction remains, so the impulse stays 40 at any distance.
                Vector3 force = new Vector3(other.transform.position.x - this.transform.position.x, other.transform.position.y - this.transform.position.y, other.transform.position.z - this.transform.position.z) * 80f;
                force.Normalize();
                gameObjectSpikeBall.GetComponent<Rigidbody>().AddForce(force * 40, ForceMode.Impulse);
            }
        } else if(other.gameObject.CompareTag("mainPlayer"))
        {
            if (!onCoolDownSpike)
            {
                StartCoroutine(CoolDownSpikeBall());
                gameObjectSpikeBall = PhotonNetwork.Instantiate("spikeBall", new Vector3(this.transform.position.x, this.transform.position.y + 5, this.transform.position.z), Quaternion.Euler(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 360)), 0);
                // For main players the aim starts at the spawned ball and targets a point 3 units
                // above the player's position.
                Vector3 force = new Vector3(other.transform.position.x - gameObjectSpikeBall.transform.position.x, other.transform.position.y + 3 - gameObjectSpikeBall.transform.position.y, other.transform.position.z - gameObjectSpikeBall.transform.position.z);
                force.Normalize();
                gameObjectSpikeBall.GetComponent<Rigidbody>().AddForce(force * 40, ForceMode.Impulse);
                other.GetComponent<mainPlayer>().RPCPlaySound("spikeSound");
            }
        }
    }

    private System.Collections.IEnumerator CoolDownSpikeBall()
    {
        onCoolDownSpike = true;
        yield return new WaitForSeconds(coolDownSpike);
        onCoolDownSpike = false;
    }
}
