/*
 * Runs a jelly blob that is synced over Photon. It traps players, sticks to falling or heavy
 * objects, and melts away on a timer. On the owning client, Start spins the blob, makes its
 * BoxCollider a trigger after 0.5 s and schedules a melt after 10 s. Trigger contacts branch on
 * the other collider's tag, and each branch chooses between shrinking, spawning splash effects,
 * freezing, attaching and pushing. Melting, whether timed or forced through MasterDerretirNow,
 * releases child players, lets a carrying missile fall, and then removes the blob over the
 * network. rb is set only when photonView.isMine, so everything that uses it depends on running on
 * the owner.
 */
using System.Collections;
using UnityEngine;

public class gelatina : PhotonSyncedBehaviour
{
    /// <summary>
    /// Assigned only in Start, and only on the owning client.
    /// </summary>
    private Rigidbody rb;
    public GameObject prefabExplosionGelatina;
    /// <summary>
    /// Set only by the gelatinaMain subclass. It decides whether a catch also plays the local catch
    /// sound.
    /// </summary>
    protected bool isMain;

    private void Start()
    {
        if (!this.photonView.isMine)
            return;
        this.rb = this.gameObject.GetComponent<Rigidbody>();
        // Integer Random.Range excludes its maximum, so each torque component falls between -50
        // and 49.
        this.rb.AddTorque(new Vector3(Random.Range(-50, 50), Random.Range(-50, 50), Random.Range(-50, 50)));
        this.StartCoroutine(this.DerretirYield(10f));
        // The blob starts with its collider not set as a trigger. The switch happens half a second
        // later, well before the 10 s melt.
        this.StartCoroutine(this.SetToTrigger(0.5f));
    }

    protected override void OwnerTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("mainPlayer"))
        {
            // A catch happens only while the blob has exactly one child. A caught player can be
            // parented here, as CleanAnimals shows, and an extra child blocks further catches.
            if (this.transform.childCount == 1)
            {
                if (this.isMain)
                    GameObject.Find("gelaAtrapaSound").GetComponent<AudioSource>().Play();
                this.RPCPlayAnimation("shrink");
                this.RPCInstantiate("explosionGelaSplash");
                this.rb.isKinematic = true;
                other.GetComponent<mainPlayer>().DoGelatinaCollision(this.photonView.viewID);
            }
        }
        else if (other.gameObject.CompareTag("player"))
        {
            if (this.transform.childCount == 1)
            {
                if (this.isMain)
                    GameObject.Find("gelaAtrapaSound").GetComponent<AudioSource>().Play();
                this.RPCPlayAnimation("shrink");
                this.RPCInstantiate("explosionGelaSplash");
                this.rb.isKinematic = true;
                other.GetComponent<player>().DoGelatinaCollision(this.photonView.viewID);
            }
        }
        else if (other.gameObject.CompareTag("ground") || other.gameObject.CompareTag("base") || (other.gameObject.CompareTag("gelatina") || other.gameObject.CompareTag("gelatinaMain")))
        {
            this.RPCPlayAnimation("shrink");
            this.RPCInstantiate("explosionGelaSplash");
            this.rb.isKinematic = true;
            // When the blob is riding a missile or atomic parent, hitting the ground, a base or
            // another jelly also freezes that carrier.
            if (this.transform.parent != null && (this.transform.parent.tag == "misil" || this.transform.parent.tag == "atomic"))
                this.transform.parent.GetComponent<PhotonSyncedBehaviour>().Freeze();
        }
        else if (other.gameObject.CompareTag("atomic") || other.gameObject.CompareTag("aplastador") || other.gameObject.CompareTag("vacaTL"))
        {
            this.RPCPlayAnimation("shrink");
            this.RPCInstantiate("explosionGelaSplash");
            this.rb.isKinematic = true;
            // Attaching happens only while unparented, so the blob stays on the first carrier it
            // hits.
            if (this.transform.parent == null)
                this.RPCAttach(other.GetComponent<PhotonSyncedBehaviour>().photonView.viewID);
        }
        else if (other.gameObject.CompareTag("misil"))
        {
            this.RPCPlayAnimation("shrink");
            this.RPCInstantiate("explosionGelaSplash");
            this.rb.isKinematic = true;
            if (this.transform.parent == null)
                this.RPCAttach(other.GetComponent<PhotonSyncedBehaviour>().photonView.viewID);
            // Players are found by child name. Each one is moved to the blob's x and z at height
            // 3, and its rotation is kept.
            if (this.transform.Find("mainPlayer(Clone)"))
                this.transform.Find("mainPlayer(Clone)").GetComponent<mainPlayer>().AlterTransform(new Vector3(this.transform.position.x, 3f, this.transform.position.z), this.transform.Find("mainPlayer(Clone)").transform.rotation);
            if (this.transform.Find("player"))
                this.transform.Find("player").GetComponent<player>().AlterTransform(new Vector3(this.transform.position.x, 3f, this.transform.position.z), this.transform.Find("player").transform.rotation);
        }
        else if (other.gameObject.CompareTag("saw"))
        {
            // Both saw kinds share the "saw" tag and are told apart by instance name. A saw is
            // stopped while inside the blob, and OwnerTriggerExit starts it again.
            if (other.name == "saw(Clone)")
            {
                other.GetComponent<saw>().SetMovement(false);
                this.RPCPlayAnimation("shrink");
                this.RPCInstantiate("explosionGelaSplash");
            }
            else if (other.name == "sawMain(Clone)")
            {
                other.GetComponent<sawMain>().SetMovement(false);
                this.RPCPlayAnimation("shrink");
                this.RPCInstantiate("explosionGelaSplash");
            }
        }
        else if (other.gameObject.CompareTag("spikeBall"))
        {
            // A spike ball is frozen without the blob shrinking or becoming kinematic.
            this.RPCInstantiate("explosionGelaSplash");
            other.GetComponent<PhotonSyncedBehaviour>().Freeze();
        }
        else if (other.gameObject.CompareTag("super"))
        {
            Debug.Log("colisiono!!!");
            this.DerretirNow();
        }
        else if (other.gameObject.CompareTag("bomba"))
        {
            // Pushes the blob away from the bomb with a magnitude of 50. For example, a blob at
            // (3,0,4) and a bomb at the origin give the direction (0.6,0,0.8) and a force of
            // (30,0,40).
            Vector3 away = this.transform.position - other.transform.position;
            this.GetComponent<PhotonSyncedBehaviour>().AddForce(away.normalized * 50f, false);
        }
    }

    protected override void OwnerTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("mainPlayer"))
        {
            this.RPCPlayAnimation("shrink");
            this.RPCInstantiate("explosionGelaSplash");
            other.GetComponent<mainPlayer>().DoGelatinaExit();
        }
        else if (other.gameObject.CompareTag("player"))
        {
            this.RPCPlayAnimation("shrink");
            other.GetComponent<player>().DoGelatinaExit();
        }
        else if (other.gameObject.CompareTag("saw"))
        {
            if (other.name == "saw(Clone)")
                other.GetComponent<saw>().SetMovement(true);
            else if (other.name == "sawMain(Clone)")
                other.GetComponent<sawMain>().SetMovement(true);
        }
    }

    public void DerretirNow()
    {
        // Sent to every client, but MasterDerretirNow acts only on the owner, so any client can
        // trigger the melt.
        this.photonView.RPC("MasterDerretirNow", PhotonTargets.All);
    }

    [PunRPC]
    public void MasterDerretirNow()
    {
        if (!this.photonView.isMine)
            return;
        // Cancels the pending 10 s melt and any pending trigger switch, so the melt sequence
        // cannot run twice.
        this.StopAllCoroutines();
        this.StartCoroutine(this.DerretirYield(0.0f));
    }

    private IEnumerator DerretirYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.CleanAnimals();
        this.CleanMisils();
        this.RPCInstantiate("explosionGelatina");
        // Drops the blob 1000 units out of play during the one second before it is destroyed over
        // the network.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - 1000f, this.transform.position.z);
        this.StartCoroutine(this.DestroyThisYield(1f));
    }

    private IEnumerator DestroyThisYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        PhotonNetwork.Destroy(this.gameObject);
    }

    public void DestroyThis()
    {
        PhotonNetwork.Destroy(this.gameObject);
    }

    private IEnumerator SetToTrigger(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this.gameObject.GetComponent<BoxCollider>().isTrigger = true;
    }

    private void CleanAnimals()
    {
        // Walks the children backwards because unparenting a child removes it and shifts the
        // indices of the ones after it.
        for (int index = this.transform.childCount - 1; index >= 0; --index)
        {
            if (this.transform.GetChild(index).tag == "player" || this.transform.GetChild(index).tag == "mainPlayer")
                this.transform.GetChild(index).transform.parent = null;
        }
    }

    private void CleanMisils()
    {
        // Returns unless the parent is tagged misil or atomic. A carrier with either tag gets
        // gravity back so it falls.
        if (this.transform.parent == null || !(this.transform.parent.tag == "misil") && !(this.transform.parent.tag == "atomic"))
            return;
        this.transform.parent.GetComponent<Rigidbody>().useGravity = true;
    }
}
