/*
 * Networked nuclear blast with synced rotation. Every client plays the atomicGrow animation, and
 * the owner destroys the blast after 4.5 seconds. Contacts are handled only on the owner. A
 * vulnerable player dies if countGrow is 0; otherwise the player shrinks, gets pushed and is set
 * on fire. An invincible player whose "bomba" child is at scale 1 is only pushed. Animals,
 * projectiles, crushers and food are pushed away and set on fire. isMain (set by
 * atomicExplosionMain) decides whether sounds play and is passed to TriggerDeath.
 */
using UnityEngine;
using System.Collections;

public class atomicExplosion : PhotonSyncedBehaviour
{
    public GameObject prefabSangreRoja, prefabFantasma, prefabVida, prefabFoodSpawner, prefabGuts, prefabKillMas, prefabBloodSplat;
    GameObject gameObjectKillMas;

    /// <summary>
    /// One cooldown per blast, shared by all victims: at most one shrink per 0.5 seconds, so if two
    /// players enter in the same frame, only the first one shrinks.
    /// </summary>
    bool onCoolDownShrink;

    public GameObject gameObjectFuego;

    protected bool isMain = false;

    private void Awake()
    {
        ShouldSyncRotation = true;


    }

    // Use this for initialization
    void Start ()
    {
        GetComponent<Animation>().Play("atomicGrow");

        if (!photonView.isMine)
			return;
        onCoolDownShrink = false;
        StartCoroutine(DestroyThisYield(4.5f));
    }

    protected override void OwnerTriggerEnter(Collider other)
    {

        if (other.gameObject.CompareTag("player"))
        {
            if (!other.gameObject.GetComponent<player>().invincible)
            {
                if (isMain)
                    GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();

                // countGrow of 0 leads to death; any other value leads to shrinking instead.
                if (other.gameObject.GetComponent<player>().countGrow == 0)
                    other.gameObject.GetComponent<player>().TriggerDeath(isMain);
                else
                {
                    if (!onCoolDownShrink)
                    {
                        StartCoroutine(CoolDownShrink());

                        other.gameObject.GetComponent<player>().animalShrinksThis();
                    }

                    if (other.transform.parent == null)
                    {
                        // This vector points from the player toward the blast centre, with a
                        // VelocityChange of 20, and only when the player has no parent.
                        Vector3 dir = transform.position - other.transform.position;
                        other.GetComponent<player>().AddForce(dir.normalized * 20, false);

                        // Unity names an instantiated "fuego" prefab "fuego(Clone)", so this check
                        // keeps fire from stacking on one target.
                        if (other.transform.Find("fuego(Clone)") == null)
                        {
                            gameObjectFuego = PhotonNetwork.Instantiate("fuego", other.transform.position, other.transform.rotation, 0);
                            gameObjectFuego.transform.parent = other.transform;
                        }
                    }
                }
            }
            else if (other.transform.Find("bomba").transform.localScale.x == 1 && other.transform.parent == null)
            {
                Vector3 dir = transform.position - other.transform.position;
                other.GetComponent<player>().AddForce(dir.normalized * 30, false);
            }
        }

        else if (other.gameObject.CompareTag("mainPlayer"))
        {
            if (!other.gameObject.GetComponent<mainPlayer>().invincible)
            {
                if(isMain)
                    GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();

                other.gameObject.GetComponent<mainPlayer>().PlayAtomicSound();

                if (other.gameObject.GetComponent<mainPlayer>().countGrow == 0)
                    other.gameObject.GetComponent<mainPlayer>().TriggerDeath("Killed by a nuclear explosion :(", isMain, true, true);
                else
                {
                    if (!onCoolDownShrink)
                    {
                        StartCoroutine(CoolDownShrink());
                        
                        other.gameObject.GetComponent<mainPlayer>().animalShrinksThis();
                    }

                    if (other.transform.parent == null)
                    {
                        Vector3 dir = transform.position - other.transform.position;
                        other.GetComponent<mainPlayer>().AddForce(dir.normalized * 30, false);

                        if (other.transform.Find("fuego(Clone)") == null)
                        {
                            gameObjectFuego = PhotonNetwork.Instantiate("fuego", other.transform.position, other.transform.rotation, 0);
                            gameObjectFuego.transform.parent = other.transform;
                        }
                    }
                    other.gameObject.GetComponent<mainPlayer>().RPCShowCaption("A nuclear blast has just hit you!", 5);
                }
            }
            else if (other.transform.Find("bomba").transform.localScale.x == 1)
            {
                // GetComponentInParent also searches the bomba child's own parent chain, so it
                // finds the mainPlayer that owns it.
                other.transform.Find("bomba").GetComponentInParent<mainPlayer>().RPCShowCaption("Radiation proof!", 3);

                if (other.transform.parent == null)
                {
                    Vector3 dir = transform.position - other.transform.position;
                    other.GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * 20, false);
                }
            }
        }

        else if (other.gameObject.CompareTag("puerco") || other.gameObject.CompareTag("gallina") || other.gameObject.CompareTag("misil")
            || other.gameObject.CompareTag("saw") || other.gameObject.CompareTag("spikeBall") || other.gameObject.CompareTag("super") || other.gameObject.CompareTag("aplastador") || other.gameObject.CompareTag("food1") || other.gameObject.CompareTag("food2"))
        {
            // Unlike the player branches, this vector points outward from the blast, with a
            // VelocityChange of 50.
            Vector3 dir = other.transform.position - transform.position;
            other.GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * 50, false);

            if (other.transform.Find("fuego(Clone)") == null)
            {
                gameObjectFuego = PhotonNetwork.Instantiate("fuego", other.transform.position, other.transform.rotation, 0);
                gameObjectFuego.transform.parent = other.transform;
            }
        }
        else if (other.gameObject.CompareTag("vacaTL"))
        {
            if(isMain)
                GameObject.Find("foodTreeSound").GetComponent<AudioSource>().Play();

            Vector3 dir = other.transform.position - transform.position;
            other.GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * 30, false);
        }
    }


    IEnumerator DestroyThisYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        PhotonNetwork.Destroy(gameObject);
    }

    /// <summary>
    /// Sets the flag at once and clears it 0.5 seconds later.
    /// </summary>
    IEnumerator CoolDownShrink()
    {
        onCoolDownShrink = true;
        yield return new WaitForSeconds(0.5f);
        onCoolDownShrink = false;
    }
}
