using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// OnlineNPC behaviour.
/// </summary>
public class onlineNPC : player {
    private void Awake() {
        isOnlineNPC = true;
        ShouldSyncRotation = true;
        ShouldSyncScale = true;
        // Throws if there is no child named "bomba" with a Collider.
        Physics.IgnoreCollision (transform.Find ("bomba").GetComponent<Collider> (), GetComponent<Collider> ()); // ignore collision between bomba and ball
    }
}
