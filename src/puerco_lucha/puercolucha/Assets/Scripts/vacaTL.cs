/*
 * A networked cow that wanders, jumps, talks and explodes. On the owner, timers turn it randomly
 * every few seconds with a brief run animation and give it a jump chance every 20 seconds. Each
 * weapon hit counts toward an explosion at 20. The explosion is an RPC to all clients: every
 * client shows gore effects, while the master spawns a life spawner and ten food items, plays
 * sounds, clears the count and moves the cow into the sky. The run flag is synced as a bool.
 */
using UnityEngine;

public class vacaTL : PhotonSyncedBehaviour {
    public float cntForJump;
    private float cntForChangeDire;
	public GameObject prefabGuts;
    public GameObject prefabSangreRoja;
    public GameObject prefabFantasma;
    public GameObject prefabVidaSpawner;
    public int cntForExplosion;
    public GameObject prefabMensaje;
    private GameObject gameObjectMensaje;
    public Sprite tText;
    public Sprite pText;
    public Sprite dText;

    Animator anim;
    Rigidbody rig;

    private Coroutine coroutineStopVacaAnim;

	protected override void Serialize(PhotonStream stream)
	{
		// Only whether fRunAnima equals 1 is sent; Deserialize maps it back to 1 or 0.
		stream.SendNext (anim.GetInteger ("fRunAnima") == 1);
	}

	protected override void Deserialize (PhotonStream stream)
	{
		anim.SetInteger ("fRunAnima", (bool)stream.ReceiveNext () ? 1 : 0);
	}

	void Awake()
	{
		ShouldSyncRotation = true;
		ShouldSyncScale = true;
	}

    void Start () {
        // Integer Range gives 0 to 19 and 0 to 9, staggering the first jump check and first turn
        // between cows.
        cntForJump = Random.Range(0, 20);
        cntForChangeDire = Random.Range(0, 10);
        cntForExplosion = 0;
        anim = this.GetComponentInChildren<Animator>();
        rig = this.gameObject.GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	protected override void OwnerUpdate () {
        cntForJump += Time.deltaTime;
        cntForChangeDire += Time.deltaTime;
        if(cntForChangeDire >= 10)
        {
            ChangeDirection();
            cntForChangeDire = Random.Range(1, 10);
        }

        if(cntForJump >= 20)
        {
            // Range(1, 3) yields 1 or 2, so about half of the 20-second checks jump and the rest
            // only reset the timer.
            int randInt = Random.Range(1, 3);
            if (randInt == 1)
            {
                Vector3 tempJump = new Vector3(0, 10, 0);
				AddForce (tempJump);
            }
            else if(randInt==2)
            {

            }
            cntForJump = 0;
        }

        // Reached after 20 hits through ColisionConArma; the count is set back to 0 inside
        // RPCExplotarVaca on the master client.
        if(cntForExplosion >= 20)
        {
            ExplotarVaca();
        }
    }
	
    protected override void OwnerTriggerEnter(Collider other)
    {
        // Each entry by any of these weapon tags counts as one hit.
        if (other.gameObject.CompareTag("misil") || other.gameObject.CompareTag("atomicE") || other.gameObject.CompareTag("ele") || other.gameObject.CompareTag("boome") || other.gameObject.CompareTag("vomito") || other.gameObject.CompareTag("saw") || other.gameObject.CompareTag("super"))
        {
			Debug.Log("Projectile hit cow");
			ColisionConArma ();
        }
		else if ((other.gameObject.CompareTag("player") && !other.gameObject.GetComponent<player>().invincible) || other.gameObject.CompareTag("mainPlayer"))
        {
			// The random 1 to 3 is chosen once and broadcast, so every client shows the same
			// speech sprite.
			photonView.RPC ("SaySomething", PhotonTargets.All, Random.Range (1, 4));
        }
    }

    private void CheckIfOut()
    {
        if(this.transform.position.y < -10)
        {
            this.transform.position = new Vector3(Random.Range(-40f, 40f), Random.Range(100f, 200f), Random.Range(-40f, 40f));
        }
        // Keeps yaw but zeroes pitch and roll on every call, not only after a respawn.
        this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y, 0);
    }


    private void ChangeDirection()
    {
		anim.SetInteger ("fRunAnima", 1);

		// Restarting the stop timer makes the run animation end 0.5 s after the latest turn.
		if (coroutineStopVacaAnim != null) {
			StopCoroutine (coroutineStopVacaAnim);
		}
		coroutineStopVacaAnim = StartCoroutine (StopVacaAnimation ());
		this.transform.Rotate(new Vector3(0, Random.Range(0, 360), 0));
		Vector3 tempVelocity = this.transform.forward * 30;
		AddForce (tempVelocity);
		CheckIfOut ();
    }

    private void ColisionConArma () {
		RPCPlayAnimation ("shrink");
		cntForExplosion++;
    }

	[PunRPC]
	public void SaySomething(int H){
        // If a child named dialog(Clone) exists, no second bubble is created.
        if(this.transform.Find("dialog(Clone)") != null)
        {

        } else
        {
            // A local Instantiate on each client that receives the RPC; the bubble is parented to
            // the cow, placed 3.5 units up and doubled in scale.
            gameObjectMensaje = Instantiate(prefabMensaje, transform.position, transform.rotation);
            gameObjectMensaje.transform.parent = this.gameObject.transform;
            gameObjectMensaje.transform.localPosition = new Vector3(-1, 3.5f, 0);
            gameObjectMensaje.transform.rotation = Quaternion.Euler(gameObjectMensaje.transform.rotation.x, this.transform.localEulerAngles.y + 180, gameObjectMensaje.transform.rotation.z);
            gameObjectMensaje.transform.localScale = new Vector3(2, 2, 2);
            // 1 shows tText, 2 shows dText, 3 shows pText; any other value keeps the prefab's own
            // sprite.
            switch (H)
            {
                case 1:
                    gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = tText;
                    break;
                case 2:
                    gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = dText;
                    break;
                case 3:
                    gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = pText;
                    break;
                default:
                    break;
            }
        }
	}
   
    public void ExplotarVaca()
    {
		photonView.RPC ("RPCExplotarVaca", PhotonTargets.All);
    }

	[PunRPC]
	public void RPCExplotarVaca()
	{
		// Blood, guts and ghost effects are spawned locally on every client.
		GameObject tempSangreRoja = Instantiate (prefabSangreRoja, this.transform.position, Quaternion.Euler (-90, 0, 0));
		GameObject tempGuts = Instantiate (prefabGuts, this.transform.position, Quaternion.Euler (-90, 0, 0));
		GameObject tempFantasma = Instantiate (prefabFantasma, this.transform.position, Quaternion.Euler (0, 0, 0));
		// Only the master creates shared scene objects, plays the sounds and relocates the cow, so
		// these happen once per explosion.
		if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.InstantiateSceneObject ("vidaSpawner", this.transform.position, Quaternion.Euler (0, 0, 0), 0, null);
			for (int i = 0; i < 10; i++) {
				// Each food gets a random index from 0 to NumFoodSprites - 1 as instantiation
				// data. It is placed within 4 units sideways and 1 to 10 units above the cow.
				int rand = Random.Range (0, mainGame.NumFoodSprites);
				object[] data = new object[1];
				data [0] = rand;
				PhotonNetwork.InstantiateSceneObject ("food", new Vector3 (this.transform.position.x + Random.Range (-4.0f, 4.0f), this.transform.position.y + Random.Range (1.0f, 10.0f), this.transform.position.z + Random.Range (-4.0f, 4.0f)), Quaternion.identity, 0, data);
			}
			GameObject.Find ("explosionMisilSound").GetComponent<AudioSource> ().Play ();
			GameObject.Find ("muuuSound").GetComponent<AudioSource> ().Play ();
			cntForExplosion = 0;
			this.transform.position = new Vector3 (Random.Range (-40f, 40f), Random.Range (100f, 200f), Random.Range (-40f, 40f));
		}
	}

	private System.Collections.IEnumerator StopVacaAnimation() {
		yield return new WaitForSeconds(0.5f);
		anim.SetInteger ("fRunAnima", 0);
	}
}
