/*
 * A saw shot. The owner's copy lives 5 seconds and hurts other animals it touches. It is not
 * destroyed on a hit, so it can strike several animals. SetMovement freezes it in place or sends
 * it forward again through an RPC. sawMain sets isMain, which plays the hit sound and is passed on
 * to TriggerDeath.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Saw behaviour.
/// </summary>
public class saw : PhotonSyncedBehaviour {
    public float speed = 10f; // velocidad con la que se dispara
    protected bool isMain; // solo ejecutar funciones por mi propio player

    private void Start() {
        if (!photonView.isMine) {
            return;
        }

        StartCoroutine(DestroyThisYield(5f));
    }

    // false: la sierra se queda quieta (gelatina), true: sigue hacia adelante
    public void SetMovement(bool move) {
        // Sent to all clients so any of them can call it; only the owner's copy acts on it.
        photonView.RPC("MasterSetMovement", PhotonTargets.All, move);
    }

    [PunRPC]
    public void MasterSetMovement(bool move) {
        if (!photonView.isMine) {
            return;
        }

        if (move) {
            // The body leaves kinematic mode first so the new velocity takes effect. The velocity
            // runs along the saw's current forward at speed.
            Rigidbody.isKinematic = false;
            Rigidbody.velocity = transform.forward * speed;
        }
        else {
            // Both velocities are zeroed before it turns kinematic, so it stops dead and physics
            // no longer moves it.
            Rigidbody.velocity = Vector3.zero;
            Rigidbody.angularVelocity = Vector3.zero;
            Rigidbody.isKinematic = true;
        }
    }

    protected override void OwnerTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("player") && !other.gameObject.GetComponent<player>().invincible) {
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }

            // A ball (countGrow 0) dies. A bigger animal shrinks unless its animalType is 3, which
            // the saw leaves untouched. Unlike the boomerang, a hit gives no push.
            if(other.gameObject.GetComponent<player>().countGrow == 0) {
                other.gameObject.GetComponent<player>().TriggerDeath(isMain);
            }
            else if(other.gameObject.GetComponent<player>().animalType != 3) { // excepción perro def
                other.gameObject.GetComponent<player>().animalShrinksThis();
            }
        }
        else if (other.gameObject.CompareTag("mainPlayer") && !other.gameObject.GetComponent<mainPlayer>().invincible) {
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }

            if (other.gameObject.GetComponent<mainPlayer>().countGrow == 0) {
                other.gameObject.GetComponent<mainPlayer>().TriggerDeath("Killed by a saw :(", isMain, true, true);
            }
            else if(other.gameObject.GetComponent<mainPlayer>().animalType != 3) { // excepción perro def
                other.gameObject.GetComponent<mainPlayer>().animalShrinksThis();
            }
        }
    }

    private IEnumerator DestroyThisYield(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        PhotonNetwork.Destroy(gameObject);
    }
}
