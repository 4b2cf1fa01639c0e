using System.Collections;
using UnityEngine;

/// <summary>
/// ElectricField behaviour: hijo de quien lo lanza, electrocuta a los demás animales.
/// </summary>
public class electricField : PhotonSyncedBehaviour {
    protected bool isMain; // solo ejecutar funciones por mi propio player

    private void Start() {
        if (!photonView.isMine) {
            return;
        }

        StartCoroutine(DestroyThisYield(1.5f)); // coolDownEle
    }

    protected override void OwnerTriggerEnter(Collider other) {
        if (other.transform == transform.parent) { // no al que lo lanzó
            return;
        }

        if (other.gameObject.CompareTag("player")) {
            other.gameObject.GetComponent<player>().DoEleCollision();
        }
        else if (other.gameObject.CompareTag("mainPlayer")) {
            other.gameObject.GetComponent<mainPlayer>().DoEleCollision();
        }
    }

    private IEnumerator DestroyThisYield(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        PhotonNetwork.Destroy(gameObject);
    }
}
