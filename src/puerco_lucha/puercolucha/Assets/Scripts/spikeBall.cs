/*
 * A spike ball that lives 5 seconds on its owner's side and hurts each non-invincible animal it
 * touches. A ball (countGrow 0) dies; any other animal shrinks unless its animalType is 3. It
 * passes false where the other weapons pass isMain. It plays no hit sound and is not destroyed on
 * a hit, so one ball can strike several animals.
 */
using UnityEngine;

// bola de espinas que lanza el treeTower
public class spikeBall : PhotonSyncedBehaviour {
    void Start()
    {
        if (photonView.isMine)
        {
            StartCoroutine(DestroyThisYield(5.0f));
        }
    }

    protected override void OwnerTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("player") && !other.gameObject.GetComponent<player>().invincible)
        {
            if (other.gameObject.GetComponent<player>().countGrow == 0)
            {
                other.gameObject.GetComponent<player>().TriggerDeath(false);
            }
            else if (other.gameObject.GetComponent<player>().animalType != 3)
            {
                other.gameObject.GetComponent<player>().animalShrinksThis();
            }
        }
        else if (other.gameObject.CompareTag("mainPlayer") && !other.gameObject.GetComponent<mainPlayer>().invincible)
        {
            if (other.gameObject.GetComponent<mainPlayer>().countGrow == 0)
            {
                other.gameObject.GetComponent<mainPlayer>().TriggerDeath("Killed by a spike ball :(", false, true, true);
            }
            else if (other.gameObject.GetComponent<mainPlayer>().animalType != 3)
            {
                other.gameObject.GetComponent<mainPlayer>().animalShrinksThis();
            }
        }
    }

    private System.Collections.IEnumerator DestroyThisYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        PhotonNetwork.Destroy(this.gameObject);
    }
}
