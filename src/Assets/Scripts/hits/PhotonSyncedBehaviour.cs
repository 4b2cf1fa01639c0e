using UnityEngine;

public abstract class PhotonSyncedBehaviour : Photon.MonoBehaviour
{
    /// <summary>
    /// Squared so Update can compare it with sqrMagnitude without a square root; a remote copy more
    /// than 10 units from its target jumps there instead of interpolating.
    /// </summary>
    private const float MAX_SQR_DISTANCE_BEFORE_SNAP = (10.0f * 10.0f);

    private bool Initialized;
    protected Rigidbody _Rigidbody;

    /// <summary>
    /// Caches the Rigidbody lazily; if the object has none, every access repeats the lookup and
    /// returns null.
    /// </summary>
    protected Rigidbody Rigidbody
    {
        get
        {
            if (_Rigidbody != null)
                return _Rigidbody;
            else
            {
                _Rigidbody = GetComponent<Rigidbody>();
                return _Rigidbody;
            }
        }
    }

    /// <summary>
    /// While true, this object's trigger and collision hooks are skipped, and other synced objects
    /// ignore contacts with it.
    /// </summary>
    protected bool Doomed = false;

    private Vector3 correctPos = Vector3.zero;
    private Vector3 correctScale = Vector3.zero;
    private Quaternion correctRot = Quaternion.identity;
    private Vector3 correctVelocity = Vector3.zero;
    private Vector3 correctAngularVelocity = Vector3.zero;

    protected bool ShouldSyncPosition = true;
    protected bool ShouldSyncRotation = false;
    protected bool ShouldSyncScale = false;

    /// <summary>
    /// Counts frames since the last received update and raises the interpolation rate, so a remote
    /// copy catches up faster the longer no packet arrives.
    /// </summary>
    protected float TravelTimeTicks = 1;

    private void Update()
    {
        // Nothing runs until the object has a view and the client is in a room, so the one-time
        // setup below is deferred until then.
        if (photonView == null)
            return;

        if (!PhotonNetwork.inRoom)
            return;

        if (Initialized == false)
        {
            if (Rigidbody != null)
                Rigidbody.isKinematic = false;

            // Seeding the targets with the current transform keeps remote copies from sliding
            // toward the origin before the first packet arrives.
            correctPos = transform.position;
            correctRot = transform.rotation;
            correctScale = transform.localScale;

            // Only the owner simulates physics; on other clients the body is kinematic and follows
            // the synced transform.
            if (Rigidbody != null)
                Rigidbody.isKinematic = !photonView.isMine;

            BoxCollider boxCollider = GetComponent<BoxCollider>();

            // On non-owners a box collider becomes a trigger, so remote copies detect contacts
            // without pushing anything; a collider that was already a trigger stays one.
            if (boxCollider != null)
                boxCollider.isTrigger = boxCollider.isTrigger || !photonView.isMine;

            Initialized = true;
        }

        if (photonView.isMine)
            OwnerUpdate();
        else
        {
            if (ShouldSyncPosition)
            {
                float SqrDistance = (correctPos - transform.position).sqrMagnitude;

                if (SqrDistance > MAX_SQR_DISTANCE_BEFORE_SNAP)
                    transform.position = correctPos;
                else
                    transform.position = Vector3.Lerp(transform.position, correctPos, Time.deltaTime * (10 + TravelTimeTicks));
            }

            if (ShouldSyncRotation)
                transform.rotation = Quaternion.Lerp(transform.rotation, correctRot, Time.deltaTime * (10 + TravelTimeTicks));

            TravelTimeTicks += 1;

            if (ShouldSyncScale)
                transform.localScale = correctScale;
        }

        // Runs on every client, owner included, after the sync step.
        ClientUpdate();
    }

    /// <summary>
    /// Values are written in a fixed order (position, rotation, scale, then Serialize) and read
    /// back in that same order. The ShouldSync* flags must therefore match on all clients, and
    /// Deserialize must read exactly what Serialize wrote.
    /// </summary>
    protected virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (photonView.isMine && stream.isWriting)
        {
            if (ShouldSyncPosition)
                stream.SendNext(transform.position);

            if (ShouldSyncRotation)
                stream.SendNext(transform.rotation);

            if (ShouldSyncScale)
                stream.SendNext(transform.localScale);

            Serialize(stream);
        }
        else
        {
            if (ShouldSyncPosition)
                correctPos = (Vector3)stream.ReceiveNext();

            if (ShouldSyncRotation)
                correctRot = (Quaternion)stream.ReceiveNext();

            if (ShouldSyncScale)
                correctScale = (Vector3)stream.ReceiveNext();

            // A new packet restarts the catch-up speed-up in Update.
            TravelTimeTicks = 1;

            Deserialize(stream);
        }
    }

    /// <summary>
    /// Sets Doomed locally before the broadcast so contacts stop at once. The owner then destroys
    /// the network object, and the other clients only deactivate their copy.
    /// </summary>
    public void RPCDestroy()
    {
        Doomed = true;

        photonView.RPC("MasterDestroy", PhotonTargets.All);
    }

    [PunRPC]
    protected void MasterDestroy()
    {
        if (photonView.isMine)
            PhotonNetwork.Destroy(gameObject);
        else
            gameObject.SetActive(false);
    }

    public void RPCPlaySound(string name, bool master = false)
    {
        photonView.RPC("ClientPlaySound", PhotonTargets.All, name, master);
    }

    [PunRPC]
    protected void ClientPlaySound(string name, bool master)
    {
        // With master set, only the owner's client plays the sound. The name must match a scene
        // object that has an AudioSource, because GameObject.Find looks it up by name.
        if (master && !photonView.isMine)
            return;

        GameObject.Find(name).GetComponent<AudioSource>().Play();
    }
    public void RPCStopSound(string name, bool master = false)
    {
        photonView.RPC("ClientStopSound", PhotonTargets.All, name, master);
    }

    [PunRPC]
    protected void ClientStopSound(string name, bool master)
    {
        if (master && !photonView.isMine)
            return;

        GameObject.Find(name).GetComponent<AudioSource>().Stop();
    }

    public void RPCInstantiate(string name, int parentID = -1)
    {
        photonView.RPC("ClientInstantiate", PhotonTargets.All, name, parentID);
    }

    [PunRPC]
    protected void ClientInstantiate(string name, int parentID)
    {
        // Each client builds its own copy of the Resources prefab at this object's pose; the copy
        // is a plain local object, not a networked one.
        GameObject newObject = Instantiate(Resources.Load(name)) as GameObject;
        newObject.transform.position = transform.position;
        newObject.transform.rotation = transform.rotation;

        // -1 means no parent; if no view has that ID, the copy stays at the root.
        if (parentID != -1)
        {
            PhotonView parent = PhotonView.Find(parentID);

            if (parent != null)
                newObject.transform.parent = parent.transform;
        }
    }

    public void RPCPlayAnimation(string name)
    {
        photonView.RPC("ClientPlayAnimation", PhotonTargets.All, name);
    }

    [PunRPC]
    protected void ClientPlayAnimation(string name)
    {
        // Looks for the Animation first on the child "mesh", then on this object, then on any
        // child; if none is found, the call does nothing.
        Transform meshTransform = transform.Find("mesh");
        Animation anim = null;

        if (meshTransform != null)
            anim = meshTransform.GetComponent<Animation>();

        if (anim == null)
            anim = GetComponent<Animation>();

        if (anim == null)
            anim = GetComponentInChildren<Animation>();

        if (anim == null)
            return;

        anim.Stop();

        // Subclasses can override this hook to adjust state between stopping the old clip and
        // starting the new one.
        AnimTransition();

        anim.Play(name);
    }

    protected virtual void AnimTransition() { }

    public void RPCAttach(int viewID)
    {
        photonView.RPC("ClientAttach", PhotonTargets.All, viewID);
    }

    [PunRPC]
    protected void ClientAttach(int viewID)
    {
        // If the view ID is unknown, the call does nothing; detaching clears the parent on every
        // client.
        PhotonView parentView = PhotonView.Find(viewID);

        if (parentView == null)
            return;

        transform.parent = parentView.transform;
    }

    public void RPCDetatch()
    {
        photonView.RPC("ClientDetatch", PhotonTargets.All);
    }

    [PunRPC]
    protected void ClientDetatch()
    {
        transform.parent = null;
    }

    public void AddForce(Vector3 velocity, bool force = false)
    {
        photonView.RPC("MasterAddForce", PhotonTargets.All, velocity, force);
    }

    [PunRPC]
    public void MasterAddForce(Vector3 velocity, bool force = false)
    {
        if (!photonView.isMine)
            return;

        // Only the owner applies the push, because it is the one simulating physics. false selects
        // VelocityChange, which adds the vector to the velocity directly whatever the mass; true
        // applies it as a continuous force.
        GetComponent<Rigidbody>().AddForce(velocity, force ? ForceMode.Force : ForceMode.VelocityChange);
    }

    public void AlterTransform(Vector3 position, Quaternion rotation)
    {
        // Doomed mutes triggers during the teleport. The owner moves the object and then
        // broadcasts AlterComplete, which clears Doomed on every client.
        Doomed = true;

        if (photonView != null)
            photonView.RPC("MasterAlterTransform", PhotonTargets.All, position, rotation);
    }

    [PunRPC]
    public void MasterAlterTransform(Vector3 position, Quaternion rotation)
    {
        if (!photonView.isMine)
            return;

        transform.position = position;
        transform.rotation = rotation;

        photonView.RPC("AlterComplete", PhotonTargets.All);
    }

    [PunRPC]
    public void AlterComplete()
    {
        Doomed = false;
    }

    public void Freeze()
    {
        // Marks Doomed so contacts are ignored; the owner then zeroes the velocity and turns off
        // gravity.
        Doomed = true;

        if (photonView != null)
            photonView.RPC("MasterFreeze", PhotonTargets.All);
    }

    [PunRPC]
    public void MasterFreeze()
    {
        if (!photonView.isMine)
            return;

        Rigidbody.velocity = Vector3.zero;
        Rigidbody.useGravity = false;
    }

    public void PlayParticles()
    {
        photonView.RPC("ClientPlayParticles", PhotonTargets.All);
    }

    [PunRPC]
    public void ClientPlayParticles()
    {
        // Acts on the first ParticleSystem found on this object or its children.
        GetComponentInChildren<ParticleSystem>().Play();
    }

    public void StopParticles()
    {
        photonView.RPC("ClientStopParticles", PhotonTargets.All);
    }

    [PunRPC]
    public void ClientStopParticles()
    {
        GetComponentInChildren<ParticleSystem>().Stop();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (photonView == null)
            return;

        if (Doomed)
            return;

        // Contacts with a synced object that is itself Doomed are ignored.
        if (other.GetComponent<PhotonSyncedBehaviour>() != null && other.GetComponent<PhotonSyncedBehaviour>().Doomed)
            return;

        // The owner hook runs first and only on the owner; the client hook then runs on every
        // client, the owner included.
        if (photonView.isMine)
            OwnerTriggerEnter(other);

        ClientTriggerEnter(other);
    }

    private void OnTriggerExit(Collider other)
    {
        if (photonView == null)
            return;

        if (Doomed)
            return;

        if (other.GetComponent<PhotonSyncedBehaviour>() != null && other.GetComponent<PhotonSyncedBehaviour>().Doomed)
            return;

        if (photonView.isMine)
            OwnerTriggerExit(other);

        ClientTriggerExit(other);
    }

    private void OnTriggerStay(Collider other)
    {
        if (photonView == null)
            return;

        if (Doomed)
            return;

        if (other.GetComponent<PhotonSyncedBehaviour>() != null && other.GetComponent<PhotonSyncedBehaviour>().Doomed)
            return;

        if (photonView.isMine)
            OwnerTriggerStay(other);

        ClientTriggerStay(other);
    }

    /// <summary>
    /// Collisions are routed into the trigger path, so subclasses handle both kinds of contact in
    /// one hook.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        OnTriggerEnter(collision.collider);
    }

    private void OnCollisionExit(Collision collision)
    {
        OnTriggerExit(collision.collider);
    }

    /// <summary>
    /// Empty defaults, so subclasses override only the hooks they need.
    /// </summary>
    protected virtual void OwnerUpdate() { }
    protected virtual void ClientUpdate() { }
    protected virtual void Serialize(PhotonStream stream) { }
    protected virtual void Deserialize(PhotonStream Stream) { }

    protected virtual void OwnerTriggerEnter(Collider other) { }
    protected virtual void ClientTriggerEnter(Collider other) { }

    protected virtual void OwnerTriggerExit(Collider other) { }
    protected virtual void ClientTriggerExit(Collider other) { }

    protected virtual void OwnerTriggerStay(Collider other) { }
    protected virtual void ClientTriggerStay(Collider other) { }
}
