/*
 * Handles a short-lived blast that the owning client grows and then removes over the network after
 * 4.5 seconds. Each object entering its trigger is sorted by tag. Unprotected player or mainPlayer
 * targets with countGrow 0 are killed, other values are shrunk and shoved outward, and the
 * remaining tagged bodies are only pushed, each tag with its own strength. The onCoolDownShrink
 * flag, set by a coroutine, allows at most one shrink per half second while pushes keep landing.
 * isMain, set to true only by minaExplosionMain, gates the locally played sounds and is passed to
 * player.TriggerDeath.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Mina explosion behaviour.
/// </summary>
public class minaExplosion : PhotonSyncedBehaviour {
    public GameObject prefabSangreRoja;
    public GameObject prefabFantasma;
    public GameObject prefabVida;
    public GameObject prefabFoodSpawner;
    public GameObject prefabGuts;
    public GameObject prefabKillMas;
    private GameObject gameObjectKillMas;
    /// <summary>
    /// True for 0.5 s after a shrink, so a target that re-enters the trigger in that window is
    /// pushed again but not shrunk again.
    /// </summary>
    private bool onCoolDownShrink;
    public GameObject prefabBloodSplat; // splat de sangre que se desplega si mato a alguien
    protected bool isMain;

    private void Start() {
        // Only the owning client starts the grow animation and the destroy timer, so
        // PhotonNetwork.Destroy is called once.
        if(!photonView.isMine) {
            return;
        }

        onCoolDownShrink = false;
        RPCPlayAnimation("minaGrow");
        StartCoroutine(DestroyThisYield(4.5f));
    }

    protected override void OwnerTriggerEnter(Collider other) {
        if(other.gameObject.CompareTag("player") && !other.gameObject.GetComponent<player>().invincible) {
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }

            // With countGrow at 0 the target dies; any other value takes the shrink-and-push path.
            if(other.gameObject.GetComponent<player>().countGrow == 0) {
                other.gameObject.GetComponent<player>().TriggerDeath(isMain);
            }
            else 
            {
                if(!onCoolDownShrink) {
                    StartCoroutine(CoolDownShrink()); 
                    other.gameObject.GetComponent<player>().animalShrinksThis(); 
                }
                // Points from the blast centre to the target; a target offset by (3,0,4)
                // normalises to (0.6,0,0.8) and receives a force of (9,0,12).
                Vector3 dir = other.transform.position - transform.position;

                other.GetComponent<player>().AddForce(dir.normalized * 15.0f, false);
            }
        }
        else if(other.gameObject.CompareTag("mainPlayer")) {
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }

            // Invincibility is checked inside this branch, so an invincible mainPlayer still hears
            // the sound but gets no death, shrink or push.
            if(!other.gameObject.GetComponent<mainPlayer>().invincible) {
                if (other.gameObject.GetComponent<mainPlayer>().countGrow == 0) {
                    other.gameObject.GetComponent<mainPlayer>().TriggerDeath("Killed by an anti-personnel mine :(", true, true, true);
                }
                else {
                    if(!onCoolDownShrink) {
                        StartCoroutine(CoolDownShrink()); 
                        other.gameObject.GetComponent<mainPlayer>().animalShrinksThis(); 
                    }
                    Vector3 dir = other.transform.position - transform.position;
                    
                    other.GetComponent<mainPlayer>().AddForce(dir.normalized * 15.0f, false);

                    other.GetComponent<mainPlayer>().RPCPlaySound("explosionMisilSound", true);
                    other.gameObject.GetComponent<mainPlayer>().RPCShowCaption("Watch your step!", 5);
                }
            }
        }
         else if (other.gameObject.CompareTag("puerco") || other.gameObject.CompareTag("gallina") || other.gameObject.CompareTag("misil") ||
                  other.gameObject.CompareTag("saw") || other.gameObject.CompareTag("spikeBall") || other.gameObject.CompareTag("super")) {

            Vector3 dir = other.transform.position - transform.position;
            
            // These bodies get the strongest push, 25 along the outward direction, and no other
            // effect.
            other.GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * 25.0f, false);
        }
        else if (other.gameObject.CompareTag("vacaTL")) {
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("foodTreeSound").GetComponent<AudioSource>().Play();
            }
            Vector3 dir = other.transform.position - transform.position;
            
            // vacaTL only gets a weak push of 5, with foodTreeSound in place of the explosion
            // sound.
            other.GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * 5.0f, false);
        }
    }

    private IEnumerator DestroyThisYield(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        PhotonNetwork.Destroy(gameObject);
    }

    private IEnumerator CoolDownShrink() {
        onCoolDownShrink = true;
        // The flag clears after half a second even if the target never left the trigger.
        yield return new WaitForSeconds(0.5f);
        onCoolDownShrink = false;
    }
}
