/*
 * Networked atomic projectile with synced rotation. On the owner it faces along its velocity and
 * detonates on contact with listed tags or after 10 seconds. A detonation spawns an explosion
 * prefab through PhotonNetwork (the main variant when isMain) and destroys the projectile. Before
 * that, children tagged gelatina or gelatinaMain are unparented so they outlive it; a bomb pushes
 * the projectile away instead of detonating it.
 */
using UnityEngine;
using System.Collections;

public class atomic : PhotonSyncedBehaviour {
    public GameObject prefabExplosionAtomica;
    private Rigidbody rb;

    public GameObject gameObjectFuego;

    /// <summary>
    /// The subclass atomicMain sets this to true in its Awake.
    /// </summary>
    protected bool isMain = false;

    private void Awake()
    {
        ShouldSyncRotation = true;


    }

	// Use this for initialization
	void Start () {
        // rb is cached on every client, but only the owner starts the timeout, because only the
        // owner may destroy the network object.
        rb = GetComponent<Rigidbody>();

        if (!photonView.isMine)
            return;

        StartCoroutine(DestroyMeYield(10f));
    }
	
	// Update is called once per frame
	protected override void OwnerUpdate() {
        transform.rotation = Quaternion.LookRotation(rb.velocity);
    }

    protected override void OwnerTriggerEnter(Collider other)
    {

        string profabsExplosion = isMain ? "atomicExplosionMain" : "atomicExplosion";

        // Only this branch leaves fire behind and plays the sound.
        if (other.gameObject.CompareTag("player") || other.gameObject.CompareTag("mainPlayer") || other.gameObject.CompareTag("ground") || other.gameObject.CompareTag("aplastador") || other.gameObject.CompareTag("base") || other.gameObject.CompareTag("super") || other.gameObject.CompareTag("atomicE") || other.gameObject.CompareTag("mina") || other.gameObject.CompareTag("vomito"))
        {
            PhotonNetwork.Instantiate(profabsExplosion, transform.position, this.transform.rotation, 0);
            CleanJelly();

            if(isMain)
                GameObject.Find("atomicSound").GetComponent<AudioSource>().Play();

            gameObjectFuego = PhotonNetwork.Instantiate("fuego", transform.position, this.transform.rotation, 0) ;
            PhotonNetwork.Destroy(gameObject);
        }

        else if (other.gameObject.CompareTag("vacaTL"))
        {
            PhotonNetwork.Instantiate(profabsExplosion, transform.position, this.transform.rotation, 0);
            CleanJelly();
            PhotonNetwork.Destroy(gameObject);
        }

        else if (other.gameObject.CompareTag("saw") || other.gameObject.CompareTag("misil"))
        {
            PhotonNetwork.Instantiate(profabsExplosion, transform.position, this.transform.rotation, 0);
            // Saws and missiles are destroyed on all clients through RPC.
            other.gameObject.GetComponent<PhotonSyncedBehaviour>().RPCDestroy();
            CleanJelly();
            PhotonNetwork.Destroy(gameObject);
        }
        else if (other.gameObject.CompareTag("bomba"))
        {
            Vector3 dir = transform.position - other.transform.position;
            // Only pushes the projectile: false means a VelocityChange of 50 away from the bomb,
            // and the projectile is not destroyed.
            GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * 50, false);
        }
    }

    private void CleanJelly()
    {
        foreach (Transform trans in transform)
        {
            if (trans.tag == "gelatina" || trans.tag == "gelatinaMain")
            {
                trans.transform.parent = null;
            }
        }
    }

    /// <summary>
    /// The timeout detonates in place even if nothing was hit.
    /// </summary>
    IEnumerator DestroyMeYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        CleanJelly();
        PhotonNetwork.Instantiate( (isMain) ? "atomicExplosionMain" : "atomicExplosion"  , transform.position, transform.rotation, 0);
        PhotonNetwork.Destroy(gameObject);
    }
}
