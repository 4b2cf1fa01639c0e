/*
 * Drives a longer-lived networked projectile that only its 8-second owner timer removes, after
 * spawning a puff effect. Hits on unprotected player or mainPlayer targets kill those with
 * countGrow 0. Other targets are shrunk unless their animalType is 3, and they get a networked
 * fuego child if none is attached yet. Ground hits leave a free-standing fuego at the impact
 * point, while aplastador, base and vacaTL hits parent one to the struck object. A bomba pushes
 * the projectile away. isMain, set only by misilSuperMain, gates the local sounds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// MisilSuper behaviour.
/// </summary>
public class misilSuper : PhotonSyncedBehaviour {
    public GameObject prefabExplosionMisil;
	public GameObject prefabGuts;
    public GameObject prefabSangreRoja;
    public GameObject prefabFantasma;
    public GameObject prefabVida;
    public GameObject prefabFoodSpawner;
    public GameObject prefabFuego;
    /// <summary>
    /// Holds only the most recent fuego this projectile spawned; each new spawn overwrites it.
    /// </summary>
    public GameObject gameObjectFuego;
    public GameObject prefabPuff;
    public GameObject prefabBloodSplat; // splat de sangre que se desplega si mato a alguien
    protected bool isMain;

    private void Awake() {
        ShouldSyncRotation = true;
        ShouldSyncScale = true;
    }

    private void Start() {
        if (!photonView.isMine) {
            return;
        }

        // The destroy timer starts only on the owner, so the network destroy happens once.
        StartCoroutine(DestroyThisYield(8f));
    }

    protected override void OwnerUpdate() {
    }

    // function que se ejecuta siempre que el misil choca con un collider (al menos con la componente "collider" activo)
    protected override void OwnerTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("player") && !other.gameObject.GetComponent<player>().invincible) { // ahora puede pegarle a otro player
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }

            if(other.gameObject.GetComponent<player>().countGrow == 0) {
                other.gameObject.GetComponent<player>().TriggerDeath(isMain);
            }
            else {
                // animalType 3 is spared the shrink but can still be set on fire below.
                if(other.gameObject.GetComponent<player>().animalType != 3) { // excepción perro def
                    other.gameObject.GetComponent<player>().animalShrinksThis();
                }

                // Looks for the "(Clone)" name Unity gives an instantiated fuego, so this check
                // adds at most one fuego as a direct child of the target.
                if(other.transform.Find("fuego(Clone)") == null) {
                    gameObjectFuego = PhotonNetwork.Instantiate("fuego", other.transform.position, other.transform.rotation, 0);
                    // Parenting makes the fuego follow the target as it moves.
                    gameObjectFuego.transform.parent = other.transform;
                }
            }
            
            // The projectile is not destroyed here, so it can keep hitting targets until its timer
            // ends.
            RPCInstantiate("explosionMisilParticles", -1);
        }
        else if (other.gameObject.CompareTag("mainPlayer")) {
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }

            if(!other.gameObject.GetComponent<mainPlayer>().invincible) {
                if (other.gameObject.GetComponent<mainPlayer>().countGrow == 0) {
                    other.gameObject.GetComponent<mainPlayer>().TriggerDeath("Killed by a meteorite :(", isMain, true, true);
                }
                else {
                    if(other.gameObject.GetComponent<mainPlayer>().animalType != 3) { // excepción perro def
                        other.gameObject.GetComponent<mainPlayer>().animalShrinksThis();
                    }

                    if(other.transform.Find("fuego(Clone)") == null) {
                        gameObjectFuego = PhotonNetwork.Instantiate("fuego", other.transform.position, other.transform.rotation, 0);
                        gameObjectFuego.transform.parent = other.transform;
                    }
                }

                RPCInstantiate("explosionMisilParticles", -1);
            }
        }
        else if (other.gameObject.CompareTag("ground")) { // chocar con el suelo
            // This fuego is not parented, so it stays where the projectile struck; its rotation
            // comes from the ground object.
            gameObjectFuego = PhotonNetwork.Instantiate("fuego", transform.position, other.transform.rotation, 0);
        }
        else if (other.gameObject.CompareTag("aplastador") || other.gameObject.CompareTag("base") || other.gameObject.CompareTag("vacaTL")) { 
            // Here the fuego takes the projectile's position and rotation and is parented so it
            // moves with the struck object.
            gameObjectFuego = PhotonNetwork.Instantiate("fuego", transform.position, transform.rotation, 0);
            gameObjectFuego.transform.parent = other.transform;
        } 
        else if (other.gameObject.CompareTag("vacaTL")) {
            if(isMain) { // solo ejecutar por mi propio player
                GameObject.Find("foodTreeSound").GetComponent<AudioSource>().Play();
            }
        }
        else if (other.gameObject.CompareTag("bomba")) {
            Vector3 dir = transform.position - other.transform.position;

            // Same escape push as misil: a force of 50 directed away from the bomba.
            GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * 50.0f, false);
        }
    }

    private IEnumerator DestroyThisYield(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // The puff effect is spawned before the projectile is destroyed on the network.
        RPCInstantiate("explosionPuff", -1);
        PhotonNetwork.Destroy(gameObject);
    }
}
