using UnityEngine;

// agujero de gusano: lleva al mainPlayer local al Hall of Fame (enter) o de vuelta
public class wormHole : MonoBehaviour
{
    public Transform destination;
    public bool enter;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("mainPlayer"))
            return;
        mainPlayer p = other.GetComponent<mainPlayer>();
        if (p != null && p.photonView.isMine)
            p.DoWormHole(this.destination.position, this.destination.rotation, this.enter);
    }
}
