using UnityEngine;

// caja de power-up: da su arma al mainPlayer que la toca
public class powerUp : PhotonSyncedBehaviour
{
    public POWERUP_TYPE type;

    protected override void OwnerTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("mainPlayer"))
        {
            other.GetComponent<mainPlayer>().DoPowerup(type);
        }
    }
}
