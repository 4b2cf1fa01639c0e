/*
 * Drives a networked projectile whose owning client resolves its collisions and removes it. When
 * it hits an unprotected player or mainPlayer, targets with countGrow 0 are killed and others are
 * shrunk and pushed along the projectile's velocity. Hits on ground-type tags, saw, and super,
 * gallina or puerco also end it with particles: the saw is destroyed, and the last group is
 * pushed. Before each removal, CleanJelly detaches gelatina children so they are not destroyed
 * with it. The projectile also ends after 4 seconds or when it falls below y = -10. isMain, set
 * only by misilMain, gates the local sounds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Misil behaviour.
/// </summary>
public class misil : PhotonSyncedBehaviour {
    public GameObject prefabExplosionMisil;
    public GameObject prefabSangreRoja;
    public GameObject prefabFantasma;
    public GameObject prefabVida;
    public GameObject prefabFoodSpawner;
    public GameObject prefabGuts;
    public GameObject prefabBloodSplat; // splat de sangre que se desplega si mato a alguien
    protected bool isMain; // solo ejecutar funciones por mi propio player

    private void Awake() {
        ShouldSyncRotation = true;
        ShouldSyncScale = true;
    }

    private void Start() {
        if (!photonView.isMine) {
            return;
        }

        // The timer runs only on the owner, which is the client that calls PhotonNetwork.Destroy.
        StartCoroutine(DestroyMeYield(4f));
    }

    protected override void OwnerUpdate() {
        // Removes a projectile that has dropped below y = -10 without hitting any handled tag.
        if (transform.position.y < -10) {
            CleanJelly();
            PhotonNetwork.Destroy(gameObject);
        }
    }

    // function que se ejecuta siempre que el misil choca con un collider (al menos con la componente "collider" activo)
    protected override void OwnerTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("player") && !other.gameObject.GetComponent<player>().invincible) { // player tipico

            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }

            if(other.gameObject.GetComponent<player>().countGrow == 0) {
                other.gameObject.GetComponent<player>().TriggerDeath(isMain);
            }  
            else {
                other.gameObject.GetComponent<player>().animalShrinksThis();
                // The push reuses the projectile's velocity scaled by 1.5, so a velocity of
                // (0,0,20) gives a force of (0,0,30).
                other.GetComponent<player>().AddForce(GetComponent<Rigidbody>().velocity * 1.5f, false);
            }
            RPCInstantiate("explosionMisilParticles", -1);
            CleanJelly();
            PhotonNetwork.Destroy(gameObject);
        }
        else if (other.gameObject.CompareTag("mainPlayer")) { // mainPlayer se marca en el prefab mainPlayerPrefab
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }

            // An invincible mainPlayer neither dies nor stops the projectile; only the sound plays
            // and it flies on.
            if(!other.gameObject.GetComponent<mainPlayer>().invincible) {
                if (other.gameObject.GetComponent<mainPlayer>().countGrow == 0) {
                    other.gameObject.GetComponent<mainPlayer>().TriggerDeath("Killed by a missile :(", isMain, true, true);
                }
                else {
                    other.gameObject.GetComponent<mainPlayer>().animalShrinksThis();
                    other.GetComponent<mainPlayer>().AddForce(GetComponent<Rigidbody>().velocity * 1.5f, false);
                }

                RPCInstantiate("explosionMisilParticles", -1);
                CleanJelly();
                PhotonNetwork.Destroy(gameObject);
            }
        }
        else if (other.gameObject.CompareTag("ground") || other.gameObject.CompareTag("aplastador") || other.gameObject.CompareTag("base") || other.gameObject.CompareTag("vomito")) { // ground
            RPCInstantiate("explosionMisilParticles", -1);
            CleanJelly();
            PhotonNetwork.Destroy(gameObject);
        }
        else if (other.gameObject.CompareTag("saw")) { // destruye sierra
            RPCInstantiate("explosionMisilParticles", -1);
            // The saw is removed through its own RPC before the projectile is destroyed.
            other.gameObject.GetComponent<PhotonSyncedBehaviour>().RPCDestroy();
            CleanJelly();
            PhotonNetwork.Destroy(gameObject);
        }
        else if (other.gameObject.CompareTag("super") || other.gameObject.CompareTag("gallina") || other.gameObject.CompareTag("puerco")) {
            RPCInstantiate("explosionMisilParticles", -1);
            CleanJelly();
            // These bodies get the raw velocity, without the 1.5 factor used for players.
            other.GetComponent<PhotonSyncedBehaviour>().AddForce(GetComponent<Rigidbody>().velocity, false);
            PhotonNetwork.Destroy(gameObject);
        }
        else if (other.gameObject.CompareTag("vacaTL")) {
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("foodTreeSound").GetComponent<AudioSource>().Play();
            }
            // vacaTL does not end the projectile; it kicks the projectile upward by (0,30,0)
            // instead.
            AddForce(new Vector3(0, 30, 0), false);
        }
        else if (other.gameObject.CompareTag("bomba")) {
            // The vector runs from the bomba to the projectile, so the push of 50 drives the
            // projectile away from the bomba.
            Vector3 dir = transform.position - other.transform.position;

            GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * 50.0f, false);
        }
    }

    private void CleanJelly() {
        // Destruir la gelatina antes de destruir el misil
        for(int i = transform.childCount - 1; i >= 0; i--) {
            // Only children tagged gelatina or gelatinaMain are detached; any other child is
            // destroyed along with the projectile.
            if (transform.GetChild(i).tag == "gelatina" || transform.GetChild(i).tag == "gelatinaMain") { 
                transform.GetChild(i).GetComponent<PhotonSyncedBehaviour>().RPCDetatch(); 
            }
        }
    }

    private IEnumerator DestroyMeYield(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        CleanJelly();
        // Timer expiry follows the same cleanup, particles and destroy sequence as a collision.
        RPCInstantiate("explosionMisilParticles", -1);
        PhotonNetwork.Destroy(gameObject);
    }
}
