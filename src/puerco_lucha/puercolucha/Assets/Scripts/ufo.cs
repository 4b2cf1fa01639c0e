/*
 * A networked UFO that wanders the arena. While colliders stay in its trigger it pushes them
 * upward, and it acts on whatever enters its abductionBox. A main player gets black-hole particles
 * and DoUFOAbduction. A player gets particles and ResetPlayer. Items get particles and are moved
 * high into the sky, and a cow is exploded. On the owner, a timer gives the UFO a random turn plus
 * a forward push, followed by an edge wraparound check. Leaving the trigger stops the main
 * player's UFO sound.
 */
using UnityEngine;

public class ufo : PhotonSyncedBehaviour {
    public GameObject prefabBlackParticles;
    public BoxCollider abductionBox;

    private float cntForChangeDire;

    void Awake()
    {
        ShouldSyncRotation = true;
        ShouldSyncScale = true;
    }
    void Start () {
        // Integer Random.Range excludes its max, so the counter starts at 1 to 29. For example, a
        // start of 12 reaches 30 and turns after 18 seconds.
        cntForChangeDire = Random.Range(1, 30);
    }

    protected override void OwnerUpdate()
    {
        cntForChangeDire += Time.deltaTime;
        if (cntForChangeDire >= 30)
        {
            ChangeDirection();
            cntForChangeDire = Random.Range(1, 30);
        }
    }

    protected override void OwnerTriggerStay(Collider other)
    {
		if(other.gameObject.CompareTag("mainPlayer") || other.gameObject.CompareTag("player") || other.gameObject.CompareTag("gallina") || other.gameObject.CompareTag("puerco") || other.gameObject.CompareTag("vacaTL"))
        {
            if (other.gameObject.CompareTag("mainPlayer"))
            {
                other.GetComponent<mainPlayer>().DoUFOSound();
            }
            // Applied on every stay callback for the listed tags; main players also get the UFO
            // sound each time.
            other.GetComponent<PhotonSyncedBehaviour>().AddForce(this.transform.up * 50, true);
        }
    }
    protected override void OwnerTriggerEnter(Collider other)
    {
        // Colliders whose bounds do not overlap abductionBox are only lifted by the stay handler,
        // not abducted.
        if (!other.bounds.Intersects(abductionBox.bounds))
        {
            return;
        }
        if (other.gameObject.CompareTag("mainPlayer"))
        {
            RPCInstantiate("blackHoleParticles");
            other.GetComponent<mainPlayer>().DoUFOAbduction();
        }
        else if (other.gameObject.CompareTag("player"))
        {
            RPCInstantiate("blackHoleParticles");
            other.gameObject.GetComponent<player>().ResetPlayer();
        }
        else if (other.gameObject.CompareTag("gallina") || other.gameObject.CompareTag("puerco") || other.gameObject.CompareTag("super") || other.gameObject.CompareTag("mina") || other.gameObject.CompareTag("saw") || other.gameObject.CompareTag("misil"))
        {
            RPCInstantiate("blackHoleParticles");
            // Items reappear at height 200, with integer x and z from -50 to 49 and no rotation.
            other.GetComponent<PhotonSyncedBehaviour>().AlterTransform(new Vector3(Random.Range(-50, 50), 200, Random.Range(-50, 50)), Quaternion.identity);
        }
        else if (other.gameObject.CompareTag("vacaTL"))
        {
			other.gameObject.GetComponent<vacaTL> ().ExplotarVaca ();
        }
    }

    protected override void OwnerTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("mainPlayer")) 
        {
            other.GetComponent<mainPlayer>().RPCStopSound("ufoSound");
        }
    }

    /// <summary>
    /// Only one axis is wrapped per call because of the else-if chain. For example, x 185 becomes
    /// -130, which is 50 units inside the -180 limit.
    /// </summary>
    private void CheckIfOut()
    {
        if (this.transform.position.x > 180)
        {
            this.transform.position = new Vector3(-130, this.transform.position.y, this.transform.position.z);
        }
        else if (this.transform.position.x < -180)
        {
            this.transform.position = new Vector3(+130, this.transform.position.y, this.transform.position.z);
        }
        else if (this.transform.position.z > 180)
        {
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -130);
        }
        else if (this.transform.position.z < -180)
        {
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, +130);
        }
    }

    private void ChangeDirection()
    {
        this.transform.Rotate(new Vector3(0, Random.Range(0, 360), 0));
        // One push of 2000 along the new heading; this class applies no other driving force
        // between turns.
        Vector3 tempVelocity = this.transform.forward * 2000;
        this.gameObject.GetComponent<Rigidbody>().AddForce(tempVelocity);
        CheckIfOut();
    }

}
