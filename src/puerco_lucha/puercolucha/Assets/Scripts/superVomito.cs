/*
 * A networked projectile that arms itself 2.5 seconds after spawning and destroys itself over the
 * network at 8 seconds, so it can hit for about 5.5 seconds. On contact, a player or main player
 * whose countGrow is 0 is killed. A target with any other countGrow is shrunk and knocked away.
 * Other physics objects are pushed, and gelatina pieces are melted. When isMain is set by
 * superVomitoMain, the projectile is parented to its owner's main player and plays sounds on hits.
 * The timers and arming flag are set up only on the owning client.
 */
using UnityEngine;
using System.Collections;

public class superVomito : PhotonSyncedBehaviour {
    public GameObject prefabSangreRoja;
    public GameObject prefabFantasma;
    public GameObject prefabVida;
    public GameObject prefabFoodSpawner;
    public GameObject prefabGuts;
    private GameObject gameObjectKillMas;
    private bool onCoolDownShrink;

    public GameObject prefabBloodSplat;

    private bool fActivarTrigger;

    /// <summary>
    /// True only for superVomitoMain. It selects parenting to the owner's mainPlayer, the flag
    /// passed to TriggerDeath, and sound playback.
    /// </summary>
    protected bool isMain;

    void Awake()
    {
        ShouldSyncRotation = true;
    }

    void Update()
    {
        // Reset to kinematic every frame on the owning client, so physics forces do not move it
        // there.
        if (photonView.isMine)
        {
            this.GetComponent<Rigidbody>().isKinematic = true;
        }
    }

    protected void Start() {
        if (isMain)
        {
            // Parents the projectile to the mainPlayer that owns this photonView and clears its
            // local rotation, so it moves and turns with that player.
            this.gameObject.transform.parent = mainPlayer.GetMainPlayerByPlayerID(photonView.ownerId).transform;
            this.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

            // Stops the projectile from colliding with the player that carries it.
            Physics.IgnoreCollision(mainPlayer.GetMainPlayerByPlayerID(photonView.ownerId).GetComponent<Collider>(), this.GetComponent<Collider>());
        }
        // Non-owners stop here, after the parenting above; the lifetime and arming coroutines run
        // on the owner alone.
        if (!photonView.isMine)
        {
            return;
        }
		onCoolDownShrink = false;
        fActivarTrigger = false;
        StartCoroutine(DestroyThisYield(8f));
        StartCoroutine(ActivarTrigger(2.5f));
    }

    protected override void OwnerTriggerEnter(Collider other) {
        // Contacts before ActivarTrigger finishes are ignored. Player and mainPlayer targets with
        // invincible set fall through with no effect.
        if (fActivarTrigger)
        {
            if (other.gameObject.CompareTag("player") && !other.gameObject.GetComponent<player>().invincible)
            {
                // A countGrow of 0 means death; any other value shrinks the target instead.
                if (other.gameObject.GetComponent<player>().countGrow == 0)
                {
                    other.gameObject.GetComponent<player>().TriggerDeath(isMain);
                    if (isMain)
                    {
                        GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
                    }
                }
                else
                {//NO LO MATÓ, ENCOGIÓ :)
                    // onCoolDownShrink is one flag for the whole projectile. Within 0.5 s of a
                    // shrink, no other target is shrunk by it, but the knockback below still
                    // applies.
                    if (!onCoolDownShrink)
                    {
						StartCoroutine(CoolDownShrink());
                        other.gameObject.GetComponent<player>().animalShrinksThis();
                        if (isMain)
                        {
                            GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
                        }
                    }
                    // Direction runs from the projectile's centre to the target and is normalized,
                    // so the push is 15 at any distance.
                    Vector3 away = other.transform.position - this.transform.position;
                    other.GetComponent<PhotonSyncedBehaviour>().AddForce(away.normalized * 15f);
                }
            }
            else if (other.gameObject.CompareTag("mainPlayer"))
            {
                if (!other.gameObject.GetComponent<mainPlayer>().invincible)
                {
                    if (other.gameObject.GetComponent<mainPlayer>().countGrow == 0)
                    {
                        other.gameObject.GetComponent<mainPlayer>().TriggerDeath("Pawned by a Kame hame ha:(", isMain);
                        if (isMain)
                        {
                            GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
                        }
                    }
                    else
                    {
                        if (!onCoolDownShrink)
                        {
                            StartCoroutine(CoolDownShrink());
                            other.gameObject.GetComponent<mainPlayer>().animalShrinksThis();
                            if (isMain)
                            {
                                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
                            }
                        }
                        Vector3 away = other.transform.position - this.transform.position;
                        other.GetComponent<PhotonSyncedBehaviour>().AddForce(away.normalized * 15f);
                        // Only a main player that survives and is pushed gets this caption.
                        other.gameObject.GetComponent<mainPlayer>().RPCShowCaption("Rainbow puke everywhere!", 5);
                    }
                }
            }
            else if (other.gameObject.CompareTag("puerco") || other.gameObject.CompareTag("gallina") || other.gameObject.CompareTag("misil") || other.gameObject.CompareTag("saw") || other.gameObject.CompareTag("spikeBall")|| other.gameObject.CompareTag("super"))
            {
                // Loose objects get a push of 50, more than three times the 15 given to shrunk
                // players.
                Vector3 away = other.transform.position - this.transform.position;
                other.GetComponent<PhotonSyncedBehaviour>().AddForce(away.normalized * 50f);
            }
            else if (other.gameObject.CompareTag("gelatina"))
            {
                other.gameObject.GetComponent<gelatina>().DerretirNow();
            }
            else if (other.gameObject.CompareTag("gelatinaMain"))
            {
                other.gameObject.GetComponent<gelatinaMain>().DerretirNow();
            }
            else if (other.gameObject.CompareTag("vacaTL"))
            {
                Vector3 away = other.transform.position - this.transform.position;
                // Cows get the weakest push, 10, and the sound plays only for the main variant.
                other.GetComponent<PhotonSyncedBehaviour>().AddForce(away.normalized * 10f);
                if (isMain)
                {
                    GameObject.Find("foodTreeSound").GetComponent<AudioSource>().Play();
                }
            }
        }
    }

    /// <summary>
    /// Arming delay; OwnerTriggerEnter does nothing until this sets fActivarTrigger.
    /// </summary>
    private IEnumerator ActivarTrigger(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        fActivarTrigger = true;
    }

    private IEnumerator DestroyThisYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Started only on the owner in Start; PhotonNetwork.Destroy removes the object for all
        // clients.
        PhotonNetwork.Destroy(this.gameObject);
    }

	/// <summary>
	/// Holds the shared shrink cooldown for waitTime seconds, 0.5 by default.
	/// </summary>
	private IEnumerator CoolDownShrink(float waitTime = 0.5f) {
		onCoolDownShrink = true;
		yield return new WaitForSeconds (waitTime);
		onCoolDownShrink = false;
	}
}
