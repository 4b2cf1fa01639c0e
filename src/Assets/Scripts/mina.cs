using UnityEngine;

/// <summary>
/// Mina behaviour.
/// </summary>
public class mina : PhotonSyncedBehaviour {
    protected bool isMain; // solo ejecutar funciones por mi propio player

    // un animal pisa la mina: explota y desaparece
    protected override void OwnerTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("player") || other.gameObject.CompareTag("mainPlayer")) {
            Doomed = true; // no explotar dos veces
            PhotonNetwork.Instantiate(isMain ? "minaExplosionMain" : "minaExplosion", transform.position, transform.rotation, 0);
            PhotonNetwork.Destroy(gameObject);
        }
    }
}
