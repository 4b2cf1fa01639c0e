/*
 * Runs a networked figure that reacts to contact and can hand out vida pickups. Any contact plays
 * its squish animation; contact by the local mainPlayer also shows a random caption and plays a
 * sound. On the owner, a mainPlayer with countGrow 0 spawns a vida scene object 4 units along +x,
 * at most once per 10 seconds. Die and Respawn are broadcast RPCs that only the owner acts on,
 * moving the figure far below the level or back to its start position.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Novia behaviour.
/// </summary>
public class novia : PhotonSyncedBehaviour {
    /// <summary>
    /// Cleared when a vida spawns and set again by ResetVidaCnt 10 s later.
    /// </summary>
    private bool fCntForVida; // damos una vida si pasaron 10 segundos mínimo desde la última
    private Vector3 spawnPoint;
    public GameObject prefabPuff;

    protected void Start() {
        fCntForVida = true;
        // Recorded once at start; Respawn returns the figure here.
        spawnPoint = transform.position;
    }

    protected override void ClientTriggerEnter(Collider other) {
        transform.Find("mesh").GetComponent<Animation>().Stop();
        transform.Find("mesh").GetComponent<Animation>().Play("squish");

        if (other.gameObject.CompareTag("mainPlayer") && other.gameObject.GetComponent<mainPlayer>().photonView.isMine) {
            // Range(0,5) yields 0 to 4, and a roll of 4 matches no case, so one contact in five
            // shows no caption while the sound still plays.
            switch (Random.Range(0, 5)) {
                case 0:
                    mainPlayer.MyPlayer.WriteAndShowCaption("Ji ji ji it tickles!", 4);
                    break;
                case 1:
                    mainPlayer.MyPlayer.WriteAndShowCaption("Honey, not in front of the kids!", 4);
                    break;
                case 2:
                    mainPlayer.MyPlayer.WriteAndShowCaption("Grow a pair and jump down there!", 4);
                    break;
                case 3:
                    mainPlayer.MyPlayer.WriteAndShowCaption("Pro tip: When online use the radar, green to eat, red too big!", 5);
                    break;
            }

            GameObject.Find("besoSound").GetComponent<AudioSource>().Play(); 
        }
    }

    protected override void OwnerTriggerEnter(Collider other) { // todos los player chocan y se da una vida
        if (other.gameObject.CompareTag("mainPlayer") && other.gameObject.GetComponent<mainPlayer>().countGrow == 0 && fCntForVida) {
            fCntForVida = false;
            StartCoroutine(ResetVidaCnt(10.0f));
            Vector3 vidaPos = transform.position;
            vidaPos.x += 4;
            // Spawned as a scene object, so it belongs to the room rather than to this client.
            PhotonNetwork.InstantiateSceneObject("vida", vidaPos, Quaternion.identity, 0, null);
        }
    }

    private IEnumerator ResetVidaCnt(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        fCntForVida = true;
    }

    // RESPAWN

    public void TriggerDeath() {
        photonView.RPC("Die", PhotonTargets.All);
    }

    public void OnPlayerReset() {
        photonView.RPC("Respawn", PhotonTargets.All);
    }

    [PunRPC]
    public void Die() {
        if(photonView.isMine) {
            // Every client receives the RPC, but only the owner moves the figure, parking it 500
            // units down instead of destroying it.
            transform.localPosition = new Vector3(0, -500, 0);
        }
    }

    [PunRPC]
    public void Respawn() {
        if(photonView.isMine) {
            transform.position = spawnPoint;
            // The owner moves the figure back, then tells every client to show the puff.
            photonView.RPC("Puff", PhotonTargets.All);
        }
    }

    [PunRPC]
    public void Puff() {
        // A plain local Instantiate, which each client runs when the Puff RPC reaches it.
        Instantiate(prefabPuff, transform.position, transform.rotation);
    }
}
