/*
 * Drives a wandering networked chicken. On the owner, two timers each fire every 10 seconds: one
 * turns it to a random heading with a push and a half-second run animation, the other jumps it on
 * a coin flip. Trigger contacts turn it at a base, blast players upward and push it away from
 * bombs. Only the run flag is streamed; rotation and scale sync are switched on in Awake.
 */
using UnityEngine;
using System.Collections;

public class gallinaDinamita : PhotonSyncedBehaviour {
    float cntForJump;
	float cntForChangeDire;
	public GameObject prefabExplosion;
	
	Animator anim;
	Rigidbody rig;
	Coroutine coroutineStopGallinaAnim;
	
	protected override void Serialize (PhotonStream stream)
	{
		// The run state goes out as a bool, and Deserialize maps it back to 1 or 0, so any other
		// integer value of fRunAnima is not carried over.
		stream.SendNext (anim.GetInteger("fRunAnima") == 1);
	}

	protected override void Deserialize (PhotonStream stream)
	{
		anim.SetInteger("fRunAnima", (bool)stream.ReceiveNext () ? 1 : 0);
	}
	
	void Awake ()
	{
		ShouldSyncRotation = true;
		ShouldSyncScale = true;
	}

	void Start()
	{	
		// Integer starts from 0 to 9 stagger the first jump and turn between chickens.
		cntForJump = Random.Range (0, 10);
		cntForChangeDire = Random.Range (0, 10);
		anim = transform.GetComponent<Animator> ();
		rig = gameObject.GetComponent<Rigidbody>();
	}
    
	protected override void OwnerUpdate () {
		cntForJump += Time.deltaTime;
		cntForChangeDire += Time.deltaTime;
		if (cntForChangeDire >= 10.0F) {
			ChangeDirection ();
			cntForChangeDire = 0.0F;
		}
		
        if (cntForJump >= 10.0F) {
                // Random.Range(1, 3) returns 1 or 2, so a jump happens on about half of the
                // 10-second ticks.
                switch (Random.Range(1, 3)) {
                    case 1:{
							// VelocityChange adds 15 units per second upward no matter the mass.
							Vector3 force = new Vector3 (0f, 15f, 0f);
							gameObject.GetComponent<Rigidbody> ().AddForce (force, ForceMode.VelocityChange);
						}
                        break;
                    case 2:
                        break;
                }
				cntForJump = 0.0F;
            }
    }

	protected override void OwnerTriggerEnter (Collider other)
	{
		if (other.gameObject.CompareTag("base")) {
			 ChangeDirection();
		 } else if (other.gameObject.CompareTag("player")) {
			 if (!other.gameObject.GetComponent<player>().invincible) {
				RPCInstantiate("explosionMisilParticles", -1);
				other.gameObject.GetComponent<player>().AddForce(new Vector3(0,40,0),false);
				}
		} else if (other.gameObject.CompareTag("mainPlayer")) {
			 if (!other.gameObject.GetComponent<mainPlayer>().invincible) {
				if (!other.gameObject.GetComponentInChildren<Animation>().isPlaying) {
					other.gameObject.GetComponentInChildren<mainPlayer>().RPCPlayAnimation("squish");
				}
				RPCInstantiate("explosionMisilParticles", -1);
				other.gameObject.GetComponent<mainPlayer>().AddForce(new Vector3(0,40,0),false);
				other.gameObject.GetComponent<mainPlayer>().RPCPlaySound("explosionMisilSound", true);
				other.gameObject.GetComponent<mainPlayer>().RPCPlaySound("gallinaSound", true);
				// The int overload gives a value from 1 to 3.
				other.gameObject.GetComponent<mainPlayer>().RPCSaySomething(Random.Range(1,4));
				}
		 } else if(other.gameObject.CompareTag("bomba")){
			 Vector3 dir = this.transform.position - other.transform.position;
			 base.GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * 50f, false);				 
		 }
	}

	void CheckIfOut () {
		if (transform.position.y < -10) {
			transform.position = new Vector3(Random.Range(-40f,40f), Random.Range(100f,200f), Random.Range(-40f,40f));
		}
	}

	void ChangeDirection () {
		anim.SetInteger("fRunAnima", 1);
		// Stopping the earlier coroutine keeps its timer from clearing the flag early after a
		// quick second turn.
		if (coroutineStopGallinaAnim != null) StopCoroutine (coroutineStopGallinaAnim);
			coroutineStopGallinaAnim = StartCoroutine (StopGallinaAnimation ());
		transform.Rotate(new Vector3(0, Random.Range(0,360),0));
		Vector3 force = transform.forward * 30f;
		rig.AddForce(force, ForceMode.VelocityChange);
		// The check runs only on turns, so a chicken that falls below y -10 is moved back to a
		// height of 100 to 200 at its next turn.
		CheckIfOut();
	}

	IEnumerator StopGallinaAnimation() {
		yield return new WaitForSeconds(0.5f);
		anim.SetInteger("fRunAnima", 0);
	}
}
