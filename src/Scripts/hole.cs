/*
 * Acts as a black-hole trigger that sorts whatever enters by tag. The main player faces even odds:
 * death, or being thrown to (0,150,0) with a caption, a voice line and a shadow move. Other
 * players are reset. Listed hazards and animals are respawned high above a random spot. A vacaTL
 * explodes, and anything else is ignored.
 */
using UnityEngine;

public class hole : PhotonSyncedBehaviour
{
    public GameObject prefabBlackParticles;

    protected override void OwnerTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("mainPlayer"))
        {
            // Integer Random.Range(1, 3) returns only 1 or 2, giving each case a 50% chance.
            switch (Random.Range(1, 3))
            {
                case 1:
                    Object.Instantiate<GameObject>(this.prefabBlackParticles, other.transform.position, this.transform.rotation);
                    other.gameObject.GetComponent<mainPlayer>().TriggerDeath("Lost inside a black hole :(", false, false, true);
                    break;
                case 2:
                    other.gameObject.GetComponent<mainPlayer>().AlterTransform(new Vector3(0.0f, 150f, 0.0f), other.transform.rotation);
                    other.gameObject.GetComponent<mainPlayer>().RPCShowCaption("The black hole was merciful, you lucky animal", 4);
                    other.gameObject.GetComponent<mainPlayer>().RPCSaySomething(5);
                    other.gameObject.GetComponent<mainPlayer>().HoleMoveSombra();
                    break;
            }
            // Plays the black-hole sound after either outcome.
            other.gameObject.GetComponent<mainPlayer>().RPCPlaySound("blackSound", true);
        }
        else if (other.gameObject.CompareTag("player"))
        {
            Object.Instantiate<GameObject>(this.prefabBlackParticles, other.transform.position, this.transform.rotation);
            other.gameObject.GetComponent<player>().ResetPlayer();
        }
        else if (other.gameObject.CompareTag("gallina") || other.gameObject.CompareTag("puerco") || (other.gameObject.CompareTag("super") || other.gameObject.CompareTag("mina")) || (other.gameObject.CompareTag("saw") || other.gameObject.CompareTag("misil")))
        {
            Object.Instantiate<GameObject>(this.prefabBlackParticles, other.transform.position, this.transform.rotation);
            // Respawns the object at x and z from -80 to 79 and a height of 400, so it falls back
            // into play.
            other.transform.position = new Vector3(Random.Range(-80, 80), 400f, Random.Range(-80, 80));
        }
        else
        {
            if (!other.gameObject.CompareTag("vacaTL"))
                return;
            other.gameObject.GetComponent<vacaTL>().ExplotarVaca();
        }
    }
}
