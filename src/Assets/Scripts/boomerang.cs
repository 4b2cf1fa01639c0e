/*
 * A thrown boomerang. The owner's copy flies straight along its launch direction for about a
 * second, then steers back toward the thrower, and it hurts other animals it touches on the way.
 * Reaching the thrower, the 4-second timer and a return contact all end in BackHome, which clears
 * the thrower's boomerang cooldown and network-destroys the object. isMain is set by the
 * boomerangMain subclass; it makes the thrower the owner's mainPlayer and lets the hit sound play.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Boomerang behaviour: sale ~1 s hacia adelante y vuelve a quien lo lanzó.
/// </summary>
public class boomerang : PhotonSyncedBehaviour {
    public GameObject parentReference; // quien lo lanzó
    public float speed = 30f;
    protected bool isMain; // solo ejecutar funciones por mi propio player
    private Vector3 dirOut;
    private float cntTime;
    private bool fHome;

    private void Start() {
        if (isMain) {
            // The main variant finds its thrower from the view's owner id. Otherwise
            // parentReference keeps whatever was assigned to the field.
            parentReference = mainPlayer.GetMainPlayerByPlayerID(photonView.ownerId).gameObject;
        }

        // Only the owned copy records a direction and starts the timer; other copies keep a zero
        // dirOut.
        if (!photonView.isMine) {
            return;
        }

        // dirOut is taken once at spawn, so the outbound leg stays straight even if the object
        // turns later.
        dirOut = transform.forward;
        // This is the fallback: after 4 seconds BackHome runs even if the thrower was never
        // reached, so the cooldown is still released.
        StartCoroutine(DestroyThisYield(4f));
    }

    protected override void OwnerUpdate() {
        cntTime += Time.deltaTime;

        Vector3 dir = dirOut;
        // After 1 s it homes in, recomputing the direction to the thrower every frame. For
        // example, a thrower 0.8 units away gives a magnitude of 0.8 < 1, so it arrives home
        // instead of moving. With no thrower it keeps flying along dirOut until the timer fires.
        if (cntTime > 1f && parentReference != null) { // de vuelta
            dir = parentReference.transform.position - transform.position;
            if (dir.magnitude < 1f) {
                BackHome();
                return;
            }
            dir.Normalize();
        }
        // dir is unit length (transform.forward, or normalized), so both legs move at exactly
        // speed.
        Rigidbody.velocity = dir * speed;
    }

    protected override void OwnerTriggerEnter(Collider other) {
        // Touching the thrower during the first second, just after launch, is ignored; later it
        // counts as the return.
        if (other.gameObject == parentReference) {
            if (cntTime > 1f) {
                BackHome();
            }
        }
        else if (other.gameObject.CompareTag("player") && !other.gameObject.GetComponent<player>().invincible) {
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }

            // A ball (countGrow 0) dies. A bigger animal shrinks and is pushed with 1.5 times the
            // boomerang's velocity; at speed 30 that is a vector of length 45.
            if(other.gameObject.GetComponent<player>().countGrow == 0) {
                other.gameObject.GetComponent<player>().TriggerDeath(isMain);
            }
            else {
                other.gameObject.GetComponent<player>().animalShrinksThis();
                other.GetComponent<player>().AddForce(Rigidbody.velocity * 1.5f, false);
            }
            RPCInstantiate("explosionMisilParticles", -1);
        }
        else if (other.gameObject.CompareTag("mainPlayer") && !other.gameObject.GetComponent<mainPlayer>().invincible) {
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }

            if (other.gameObject.GetComponent<mainPlayer>().countGrow == 0) {
                other.gameObject.GetComponent<mainPlayer>().TriggerDeath("Killed by a boomerang :(", isMain, true, true);
            }
            else {
                other.gameObject.GetComponent<mainPlayer>().animalShrinksThis();
                other.GetComponent<mainPlayer>().AddForce(Rigidbody.velocity * 1.5f, false);
            }
            RPCInstantiate("explosionMisilParticles", -1);
        }
    }

    // el lanzador puede volver a tirarlo
    private void BackHome() {
        // fHome keeps a second call (timer, Update and trigger can all reach here) from clearing
        // the cooldown and network-destroying again.
        if (fHome) {
            return;
        }
        fHome = true;
        Doomed = true;
        if (parentReference != null) {
            // The cooldown flag sits on whichever script the thrower carries; mainPlayer is
            // checked first.
            if (parentReference.GetComponent<mainPlayer>() != null) {
                parentReference.GetComponent<mainPlayer>().onCoolDownBoome = false;
            }
            else if (parentReference.GetComponent<player>() != null) {
                parentReference.GetComponent<player>().onCoolDownBoome = false;
            }
        }
        PhotonNetwork.Destroy(gameObject);
    }

    private IEnumerator DestroyThisYield(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        BackHome();
    }
}
