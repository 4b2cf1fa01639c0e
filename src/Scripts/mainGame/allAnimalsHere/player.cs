/*
 * Drives one AI-controlled animal in a Photon-networked match: the owning client runs OwnerUpdate,
 * where timers counted in seconds randomly move, turn, jump, swap and fire weapons, drop poop,
 * spawn super vomit and grow the animal. Other clients receive its level, animator state,
 * invincibility, type and bomba flag through Serialize and Deserialize. countGrow is the level
 * from 0 to 62; CalculateLevel maps it to a rig prefab, animalType, jump rule and speeds, and
 * SpawnRigModel swaps the visible model. State changes such as powerups, growth, shrinking, resets
 * and gelatina capture are sent as RPCs to all clients, and several receivers (reset, shrink,
 * gelatina and electric handlers) return early unless photonView.isMine. Owner triggers dispatch
 * by tag in OwnerTriggerEnter, while gelatina damage runs on the master client through
 * OnTriggerStay and the CoolDownVeneno coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Weapon kinds passed to DoPowerup; MasterDoPowerup shows the indicator sprite for the chosen
/// value and fills its ammo counter while zeroing every other counter.
/// </summary>
public enum POWERUP_TYPE
{
    MISIL,
    MINA,
    BOMB,
    SUPER,
    SAW,
    ATOMIC,
    GELA,
    ELE,
    BOOME
}

/// <summary>
/// Network-synced AI animal; the base class calls the overridden Serialize, Deserialize,
/// ClientUpdate, OwnerUpdate, OwnerTriggerEnter, OwnerTriggerExit and AnimTransition hooks.
/// </summary>
public class player : PhotonSyncedBehaviour
{
    /// <summary>
    /// When true the animal uses materialesNpcOnline, skips the colour tint, changes weapon without
    /// the on-screen check, skips timed growth and super vomit, respawns at a random level 0 to 19
    /// and refreshes its minimap marker on each level change.
    /// </summary>
    protected bool isOnlineNPC;
    /// <summary>
    /// Current level, 0 to 62; the size derived from it in MasterAnimalGrowsTo is 0.3 + 0.07 *
    /// level, so level 10 gives scale 1.0 and level 62 gives 4.64.
    /// </summary>
    public int countGrow;
    public float coolDown;
    public Mesh meshTemp;
    /// <summary>
    /// Set to 62 in Start; pickups and kills only grow the animal while countGrow is below it.
    /// </summary>
    public float maxGrow;
    public GameObject prefabSangreRoja;
    public GameObject prefabFantasma;
    public GameObject prefabVida;
    public GameObject prefabFoodSpawner;
    public GameObject prefabGuts;
    public GameObject prefabBloodSplat;
    public GameObject prefabMensaje;
    /// <summary>
    /// Speech bubble created by SaySomething; only one bubble child named dialog(Clone) is kept at
    /// a time.
    /// </summary>
    private GameObject gameObjectMensaje;
    public Material[] materiales;
    public Material[] materialesNpcOnline;
    public Material baseMat;
    public int amountMisil;
    public int amountBomb;
    public int amountMina;
    public int amountSuper;
    public int amountSaw;
    public int amountAtomic;
    public int amountGela;
    public int amountEle;
    public int amountBoome;

    public GameObject prefabMisil;
    private GameObject gameObjectMisil;
    public GameObject prefabMina;
    private GameObject gameObjectMina;
    public GameObject prefabSuper;
    private GameObject gameObjectSuper;
    public GameObject prefabSaw;
    private GameObject gameObjectSaw;
    public GameObject prefabAtomic;
    private GameObject gameObjectAtomic;
    public GameObject prefabGela;
    private GameObject gameObjectGela;
    public GameObject prefabEle;
    private GameObject gameObjectEle;
    public GameObject prefabKillMas;
    private GameObject gameObjectKillMas;
    public GameObject prefabPoop;
    private GameObject gameObjectPoop;
    public GameObject prefabBoome;
    private GameObject objectBoome;
    public GameObject prefabSuperVomito;
    private GameObject gameObjectSuperVomito;
    /// <summary>
    /// Seconds since the last poop reset; OwnerUpdate starts MakePoop once it passes 170.
    /// </summary>
    public float cntForPoop;
    /// <summary>
    /// While true, OwnerUpdate grows the bomba child each frame and keeps the animal invincible; it
    /// is synced to other clients and read by DoShieldCollision on other animals to decide whether
    /// their shield pushes.
    /// </summary>
    public bool fActivarBomba;
    /// <summary>
    /// Blocks being eaten in DoAIPlayerCollision and blocks gelatina damage in OnTriggerStay; set
    /// by InitMakeMeMortal, the bomba shield and the bomba blast, and cleared by reset,
    /// MasterDoPowerup and MakeMeMortalAgain.
    /// </summary>
    public bool invincible;
    /// <summary>
    /// The initial* fields hold the per-animal baseline written by SetAnimalSpeed, while speedFront
    /// and speedTurn are the live values that arco boosts raise, gelatina zeroes and
    /// RPCSetNormalSpeed copies back from the baseline.
    /// </summary>
    public float initialSpeedFront;
    public float speedFront;
    public float initialSpeedTurn;
    public float speedTurn;
    /// <summary>
    /// Movement flags chosen by ChangeDirection; in OwnerUpdate moveFront takes priority over
    /// moveBack and turnLeft over turnRight, so at most one of each pair acts per frame.
    /// </summary>
    public bool moveFront;
    public bool moveBack;
    public bool moveJump;
    public bool turnLeft;
    public bool turnRight;
    /// <summary>
    /// One-shot request set when cntForFire reaches fireFrequency and cleared in the same
    /// OwnerUpdate before a weapon is tried.
    /// </summary>
    public bool fire;
    /// <summary>
    /// Timers advanced by Time.deltaTime in OwnerUpdate, so each is in seconds and is compared with
    /// the matching *Frequency field.
    /// </summary>
    public float cntForJump;
    public float cntForFire;
    public float cntForVomito;
    public float cntForChangeDire;
    public float cntForGrow;
    public float cntForWeapon;
    /// <summary>
    /// Thresholds in seconds for the timers above, set in Start (grow 40, weapon 60, direction 10,
    /// jump 10, fire 15).
    /// </summary>
    public int growFrequency;
    public int weaponFrequency;
    public int direFrequency;
    public int fireFrequency;
    public int jumpFrequency;
    private int weaponChoice;
    /// <summary>
    /// A jump is made only while this is true; landing re-arms it unless the animal is stuck in
    /// gelatina, a jump clears it, and CalculateLevel sets it from the animal type.
    /// </summary>
    public bool fJump;
    /// <summary>
    /// True while held by a gelatina; landing then does not re-arm jumping, CalculateLevel leaves
    /// speeds untouched and shrinking does not restore speed.
    /// </summary>
    public bool fGela;
    public Sprite yoloText;
    public Sprite wtfText;
    public Sprite lolText;
    public Sprite bravoText;
    public Sprite lloraText;
    public Sprite xdText;
    public Sprite ohohText;
    public Sprite mateText;
    public Sprite dudeText;
    public Sprite howText;
    public Sprite friendText;

    /// <summary>
    /// Per-weapon cooldowns in seconds, waited out by the matching CoolDown* coroutine.
    /// </summary>
    public float coolDownMisil;
    public float coolDownMina;
    public float coolDownSuper;
    public float coolDownSaw;
    public float coolDownAtomic;
    public float coolDownGela;
    public float coolDownEle;

    /// <summary>
    /// True while the matching coroutine waits; a fire request that finds its weapon on cooldown is
    /// dropped, not queued, and spends no ammo.
    /// </summary>
    private bool onCoolDownMisil;
    private bool onCoolDownMina;
    private bool onCoolDownSuper;
    private bool onCoolDownSaw;
    private bool onCoolDownAtomic;
    private bool onCoolDownGela;
    private bool onCoolDownEle;
    /// <summary>
    /// Set when a boomerang is thrown and checked before the next throw.
    /// </summary>
    public bool onCoolDownBoome;

    private Camera m_Camera;
    
    /// <summary>
    /// Set per level by CalculateLevel; levels 0 and 23 leave the previous name in place.
    /// </summary>
    public string animalName;
    /// <summary>
    /// Indicator sprites for held weapons: MasterDoPowerup enables the matching one, firing the
    /// last shot hides it, and Start and OwnerResetPlayer hide them all.
    /// </summary>
    public Transform pMis;
    public Transform pMin;
    public Transform pSup;
    public Transform pEle;
    public Transform pGel;
    public Transform pSaw;
    public Transform pAto;
    public Transform pBoo;

    /// <summary>
    /// Inverted gate: true means a new gelatina damage tick may start, false means one is already
    /// waiting.
    /// </summary>
    private bool onCoolDownVeneno;//sangre
    /// <summary>
    /// Handle to the running CoolDownVeneno so bomba activation and leaving the gelatina can cancel
    /// the pending tick.
    /// </summary>
    public Coroutine coroutineVeneno;

    /// <summary>
    /// Assigned in Start by the instance whose photonView is mine, so the last such instance to
    /// start is the one stored.
    /// </summary>
    public static player MyPlayer
    {
        get;
        set;
    }

    /// <summary>
    /// One-shot request for OwnerUpdate to re-evaluate the idle bomba shield while bombs are held;
    /// ChangeDirection and the bomb choice in DoWeaponChange set it, and OwnerUpdate clears it when
    /// handled.
    /// </summary>
    public bool fCheckIfMoving;
    /// <summary>
    /// True during an arco speed boost; SetAnimalSpeed then updates only the baseline so a level
    /// change does not cancel the boost.
    /// </summary>
    public bool fArco;
    /// <summary>
    /// fOnGround marks contact with a landing surface; fOffGround is true until a trigger tagged
    /// ground is entered and becomes true again when it is left, which lets OwnerTriggerExit keep
    /// fOnGround while the animal still stands on ground after leaving another surface.
    /// </summary>
    public bool fOnGround;
    public bool fOffGround;

    /// <summary>
    /// Picked at random in Start and re-applied to the first material of the rig on every
    /// ClientUpdate.
    /// </summary>
    private Color playerColor = Color.white; // stores the ancient Object Colour

    /// <summary>
    /// Replaced by the Animator of each new rig in SpawnRigModel, so references taken before a
    /// level change point at the destroyed rig.
    /// </summary>
    public Animator anim;
    public GameObject rigAnimations;
    /// <summary>
    /// The spawned model under rigAnimations; ClientUpdate and AnimTransition dereference it, so
    /// SpawnRigModel must have run first.
    /// </summary>
    private GameObject gCurrentAnimalRig;
    private GameObject loadedAnimal; // Resource reference object
    /// <summary>
    /// Set by CalculateLevel; type 1 moves at a quarter of speedFront on the ground, keeps its
    /// animator running on ground exits and re-arms its jump at once, and type 4 jumps with 30
    /// instead of 16 units of upward velocity.
    /// </summary>
    public int animalType;

    /// <summary>
    /// Minimap sprites chosen in CalculateMiniMapState by comparing this level with the main
    /// player's.
    /// </summary>
    public Sprite mapMarkerSpriteRed;
    public Sprite mapMarkerSpriteGreen;

    /// <summary>
    /// Turns on rotation and scale sync in the base class, then stops the bomba child's collider
    /// from colliding with the animal's own body collider so the shield never pushes its wearer.
    /// </summary>
    private void Awake()
    {
        ShouldSyncRotation = true;
        ShouldSyncScale = true;
        Physics.IgnoreCollision(transform.Find("bomba").GetComponent<Collider>(), GetComponent<Collider>());
    }


    // Use this for initialization
    void Start()
    {
        // Caches the camera, hides all indicators, sets the tuning values, randomizes timer start
        // points so several animals do not act on the same frame, builds the materials and spawns
        // the level 0 rig; the base scale 0.3 set below equals 0.3 + 0.07 * 0.
        m_Camera = Camera.main;
        fOnGround = false;
        fOffGround = true;
        pMis.GetComponent<SpriteRenderer>().enabled = false;
        pMin.GetComponent<SpriteRenderer>().enabled = false;
        pSup.GetComponent<SpriteRenderer>().enabled = false;
        pSaw.GetComponent<SpriteRenderer>().enabled = false;
        pEle.GetComponent<SpriteRenderer>().enabled = false;
        pGel.GetComponent<SpriteRenderer>().enabled = false;
        pAto.GetComponent<SpriteRenderer>().enabled = false;
        pBoo.GetComponent<SpriteRenderer>().enabled = false;
        fArco = false;
        coolDown = 0.2f;
        countGrow = 0;
        maxGrow = 62;
        // Random.Range with int arguments returns 0 to 159, so the first poop comes roughly 11 to
        // 170 seconds in, plus the four-second delay inside MakePoop.
        cntForPoop = UnityEngine.Random.Range(0, 160);

        // Placeholder speeds that CalculateLevel replaces through SetAnimalSpeed once a level is
        // applied.
        speedFront = initialSpeedFront = 15f;
        speedTurn = initialSpeedTurn = 60;
        fJump = true;
        fGela = false;

        moveFront = true;
        moveBack = false;
        moveJump = false;
        turnLeft = false;
        turnRight = false;

        growFrequency = 40;
        weaponFrequency = 60;
        direFrequency = 10;
        jumpFrequency = 10;
        fireFrequency = 15;
        cntForJump = UnityEngine.Random.Range(0, jumpFrequency);
        cntForGrow = 0;
        // fireFrequency - 5 gives a start of 0 to 9, so the first shot request arrives 6 to 15
        // seconds after spawning.
        cntForFire = UnityEngine.Random.Range(0, fireFrequency - 5);
        cntForVomito = UnityEngine.Random.Range(0, 190);
        cntForWeapon = UnityEngine.Random.Range(0, weaponFrequency);
        cntForChangeDire = UnityEngine.Random.Range(0, direFrequency);

        coolDownMisil = 0.3f;
        coolDownMina = 0.5f;
        coolDownSuper = 1f;
        coolDownSaw = 1f;
        coolDownAtomic = 2f;
        coolDownGela = 0.3f;
        coolDownEle = 1.5f;

        onCoolDownMisil = false;
        onCoolDownAtomic = false;
        onCoolDownGela = false;
        onCoolDownMina = false;
        onCoolDownSuper = false;
        onCoolDownSaw = false;
        onCoolDownEle = false;
        onCoolDownBoome = false;
        // Starts true so the first gelatina contact can begin a damage tick right away.
        onCoolDownVeneno = true;

        fCheckIfMoving = true;

        amountMisil = 0;
        amountBomb = 0;
        amountMina = 0;
        amountSuper = 0;
        amountSaw = 0;
        amountAtomic = 0;
        amountGela = 0;
        amountEle = 0;
        amountBoome = 0;
        fActivarBomba = false;
        // Random yaw only; the animal stays upright.
        transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
        // Shrinks the bomba shield to 0.01, which ClientAlterBombaScale treats as a trigger so it
        // does not block anything.
        transform.Find("bomba").transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        // Three slots: slot 0 is a fresh Standard material copying baseMat and tinted with a
        // random colour, slots 1 and 2 come from Resources; the loop runs only for i = 0.
        materiales = new Material[3];
        materialesNpcOnline = new Material[3];
        for (int i = 0; i < 1; i++)
        {
            materiales[i] = new Material(Shader.Find("Standard"));
            materiales[i].EnableKeyword("_NORMALMAP");
            materiales[i].EnableKeyword("_DETAIL_MULX2");
            materiales[i].CopyPropertiesFromMaterial(baseMat);
            // Each channel is drawn between 0 and 1, and the same colour is later re-applied in
            // ClientUpdate and SpawnRigModel.
            playerColor = new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f));
            materiales[i].color = playerColor;
        }
        materiales[1] = (Material)Resources.Load("Materials/1", typeof(Material));
        materiales[2] = (Material)Resources.Load("Materials/2", typeof(Material));

        // Online NPCs get a fixed set with no random tint; SpawnRigModel later rewrites slots 1
        // and 2 per level.
        materialesNpcOnline[0] = (Material)Resources.Load("Materials/mina", typeof(Material));
        materialesNpcOnline[1] = (Material)Resources.Load("Materials/1", typeof(Material));
        materialesNpcOnline[2] = (Material)Resources.Load("Materials/misil", typeof(Material));

        // Level 0 model; spawning it here gives gCurrentAnimalRig and anim values before
        // ClientUpdate or Serialize read them.
        loadedAnimal = (GameObject)Resources.Load("Prefabs/bola", typeof(GameObject)); // Looks up in Assets/Resources/Prefabs/
        SpawnRigModel(loadedAnimal);

        // Only the locally owned instance becomes MyPlayer.
        if (photonView.isMine)
        {
            MyPlayer = this;
        }
    }

    /// <summary>
    /// Write order must match the read order in Deserialize: level, animator running, fRunAnima
    /// set, invincible, animalType, bomba active; animator speed is sent as speed == 1, so only 1
    /// and 0 survive the trip.
    /// </summary>
    protected override void Serialize(PhotonStream stream)
    {
        stream.SendNext(countGrow);
        stream.SendNext(anim.speed == 1);
        stream.SendNext(anim.GetInteger("fRunAnima") == 1);
        stream.SendNext(invincible);
        stream.SendNext(animalType);
        stream.SendNext(fActivarBomba);
    }

    /// <summary>
    /// Compares the received level with the previous one; a rise goes through animalGrowsTo, which
    /// sets the scale by RPC, and a drop goes through animalShrinksTo, which only rebuilds the
    /// model, e.g. 5 to 8 gives scale 0.3 + 0.07 * 8 = 0.86.
    /// </summary>
    protected override void Deserialize(PhotonStream stream)
    {
        int prevGrow = countGrow;
        countGrow = (int)stream.ReceiveNext();
        if (countGrow > prevGrow)
        {
            animalGrowsTo(countGrow);
        } else if (countGrow < prevGrow)
        {
            animalShrinksTo(countGrow);
        }
        // Rebuilds the animator speed from the boolean written in Serialize.
        if ((bool)stream.ReceiveNext()) anim.speed = 1; else anim.speed = 0;
        if ((bool)stream.ReceiveNext()) anim.SetInteger("fRunAnima", 1); else anim.SetInteger("fRunAnima", 0);
        invincible = (bool)stream.ReceiveNext();
        animalType = (int)stream.ReceiveNext();
        fActivarBomba = (bool)stream.ReceiveNext();
    }

    /// <summary>
    /// Called multiple times per second on each client.
    /// </summary>
    protected override void ClientUpdate()
    {
        // Update material colors
        var meshRen = gCurrentAnimalRig.GetComponentInChildren<MeshRenderer>();
        // The level 0 ball rig carries a MeshRenderer while the level rigs use
        // SkinnedMeshRenderer, so whichever one is found is tinted.
        var skinRen = gCurrentAnimalRig.GetComponentInChildren<SkinnedMeshRenderer>();
        // Online NPCs keep the colours of materialesNpcOnline and are not tinted.
        if (!isOnlineNPC)
        {
            if (meshRen != null)
            {
                
                meshRen.materials[0].color = playerColor;
                
            } else if (skinRen != null)
            {
                skinRen.materials[0].color = playerColor;
            }
        }
    }

    /// <summary>
    /// Called multiple times per second on the owner's client.
    /// </summary>
    protected override void OwnerUpdate()
    {

        // The owner's AI loop: timers decide every action, and movement is applied each frame from
        // the flags set by ChangeDirection and BaseChangeDirection.
        cntForPoop = cntForPoop + Time.deltaTime;
        if (cntForPoop > 170)
        {
            cntForPoop = UnityEngine.Random.Range(0, 160);
            StartCoroutine(MakePoop());
        }
        // move front
        if (moveFront)
        {
            // Type 1 animals crawl at a quarter speed while grounded and move at full speed in the
            // air, e.g. speedFront 18 gives 4.5 units per second on the ground.
            if (animalType == 1)
            {
                if (fOnGround) 
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * (speedFront / 4));
                }
                else
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * (speedFront));
                }
            }
            else
            {
                transform.Translate(Vector3.forward * Time.deltaTime * (speedFront));
            }
        }
        // move back
        else if (moveBack)
        {
            // Same ground rule as forward movement, in reverse.
            if (animalType == 1)
            {
                if (fOnGround) 
                {
                    transform.Translate(-Vector3.forward * Time.deltaTime * (speedFront / 4));
                } 
                else
                {
                    transform.Translate(-Vector3.forward * Time.deltaTime * (speedFront));
                }
            }
            else 
            {
                transform.Translate(-Vector3.forward * Time.deltaTime * (speedFront));
            }
        }

        // turn left
        if (turnLeft)
        {
            // Yaw by speedTurn degrees per second, e.g. 60 turns one degree per frame at 60 frames
            // per second.
            transform.Rotate(Vector3.up, -speedTurn * Time.deltaTime);
        }
        //turn right
        else if (turnRight)
        {
            transform.Rotate(Vector3.up, speedTurn * Time.deltaTime);
        }

        // All AI timers advance by frame time, so thresholds below are in seconds.
        cntForJump += Time.deltaTime;
        cntForFire += Time.deltaTime;
        cntForVomito += Time.deltaTime;
        cntForChangeDire += Time.deltaTime;
        cntForGrow += Time.deltaTime;
        cntForWeapon += Time.deltaTime;

        //change weapon, wait till no player is seeing what we do when changing weapon
        if (cntForWeapon >= weaponFrequency)
        {
            // For non-NPC animals the weapon only changes while the animal is off screen; if it is
            // visible the change is skipped and a fresh wait starts below, so the swap is not
            // seen.
            if (!isOnlineNPC)
            {
                // Viewport z > 0 means in front of the camera and x, y inside 0 to 1 means on
                // screen; both must hold to count as seen.
                Vector3 posWTS = UnityEngine.Camera.main.WorldToViewportPoint(transform.position);

                if (posWTS.z > 0 && posWTS.x > 0 && posWTS.x < 1 && posWTS.y > 0 && posWTS.y < 1)
                {
                    //player see us change weapon
                } 
                else
                {
                    DoWeaponChange();
                }
            }
            else
            {
                //npc online, can change weapon anytime
                DoWeaponChange();
            }
            // Restarts between 0 and 59, so the next check comes 1 to 60 seconds later whether or
            // not a change happened.
            cntForWeapon = UnityEngine.Random.Range(0, weaponFrequency);
        }

        // grow level and animal stats manager
        if (!isOnlineNPC && cntForGrow >= growFrequency)
        {
            // Timed growth for non-NPC animals follows the same off-screen rule as the weapon
            // change.
            Vector3 posWTS = m_Camera.WorldToViewportPoint(transform.position);

            if (posWTS.z > 0 && posWTS.x > 0 && posWTS.x < 1 && posWTS.y > 0 && posWTS.y < 1)
            {
                //player see us grow
            }
            else
            {
                // animalGrows stops at level 62 by itself.
                animalGrows();
            }
            cntForGrow = UnityEngine.Random.Range(0, growFrequency);
        }

        // change direction
        if (cntForChangeDire >= direFrequency)
        {
            // Picks new movement and turn flags; the timer restart below sets the next change 1 to
            // 9 seconds later.
            ChangeDirection();
            cntForChangeDire = UnityEngine.Random.Range(1, direFrequency);
        }

        // jump
        if (cntForJump >= jumpFrequency)
        {
            // Respawns the animal if it has fallen below y = -10; while fJump stays false the jump
            // timer remains past its threshold, so this check runs every frame until a landing
            // re-arms the jump.
            CheckIfOut();
            if (fJump)
            {
                Vector3 forceJump;
                // Velocities are zeroed before a VelocityChange impulse so each jump reaches the
                // same height regardless of mass or current motion; type 4 gets 30 upward, others
                // 16.
                if (animalType == 4) { forceJump = new Vector3(0, 30, 0); } else { forceJump = new Vector3(0, 16, 0); }
                Rigidbody.velocity = Vector3.zero;
                Rigidbody.angularVelocity = Vector3.zero;
                Rigidbody.AddForce(forceJump, ForceMode.VelocityChange);
                fJump = false;
                // Type 1 plays its run clip briefly and can jump again without landing; case 0
                // restarts the timer at 7 to 9 and case 1 at 9, so the next jump comes 1 to 3
                // seconds later, unless gelatina holds it.
                if (animalType == 1)
                {
                    anim.SetInteger("fRunAnima", 1);
                    StartCoroutine(StopAnimator());
                    switch (UnityEngine.Random.Range(0, 2))
                    {
                        case 0: cntForJump = UnityEngine.Random.Range(7, jumpFrequency); break;
                        case 1: cntForJump = UnityEngine.Random.Range(9, jumpFrequency); break;
                    }
                    if (!fGela) { fJump = true; }
                }
                else { cntForJump = UnityEngine.Random.Range(0, jumpFrequency); }


            }
        }
        // super vomit
        if (cntForVomito >= 200)
        {
            // Restarts between 0 and 189, so the next super vomit comes 11 to 200 seconds later;
            // online NPCs only reset the timer.
            cntForVomito = UnityEngine.Random.Range(0, 190);

            if (!isOnlineNPC)
            {

                gameObjectSuperVomito = PhotonNetwork.Instantiate("superVomito", transform.position, Quaternion.Euler(0, 0, 0), 0);
                // Parented with zero local rotation so it follows the animal, and its collider is
                // told to ignore the body; OwnerResetPlayer removes the child named
                // superVomito(Clone).
                gameObjectSuperVomito.transform.parent = transform;
                gameObjectSuperVomito.transform.localEulerAngles = new Vector3(0, 0, 0);
                Physics.IgnoreCollision(gameObjectSuperVomito.GetComponent<Collider>(), GetComponent<Collider>());
            }
            
        }

        
        // Restart at 0 to 14 sets the next shot request 1 to 15 seconds later.
        if (cntForFire >= fireFrequency)
        {
            fire = true;
            cntForFire = UnityEngine.Random.Range(0, fireFrequency);
        }

        //disparar un cañon, mina, etc..
        if (fire)
        {
            // Tries weapons in a fixed priority (missile, mina, super, saw, atomic, gela, ele,
            // boomerang, bomb); since MasterDoPowerup zeroes the other counters, only the latest
            // powerup usually has ammo.
            fire = false;

            if (amountMisil > 0)
            {
                if (!onCoolDownMisil)
                {
                    StartCoroutine(CoolDownMisil());
                    // Spawned above the head at y + scale + 2 and launched along the animal's
                    // facing at 43 forward and 1 upward, velocity change so mass does not matter.
                    gameObjectMisil = PhotonNetwork.Instantiate("misil", new Vector3(transform.position.x, transform.position.y + transform.localScale.y + 2, transform.position.z), transform.rotation, 0);
                    gameObjectMisil.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 1, 43), ForceMode.VelocityChange);
                    amountMisil--;
                    // Hides the indicator once the last round is used.
                    if (amountMisil == 0)
                    {
                        pMis.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }

            } else if (amountMina > 0)
            {
                if (!onCoolDownMina)
                {
                    StartCoroutine(CoolDownMina());
                    // Dropped above the animal and pushed backward by 4, so it lands behind.
                    gameObjectMina = PhotonNetwork.Instantiate("mina", new Vector3(transform.position.x, transform.position.y + 1 + 1.5f * (transform.localScale.y), transform.position.z), transform.rotation, 0);
                    gameObjectMina.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 0, -4), ForceMode.VelocityChange);
                    amountMina--;
                    if (amountMina == 0)
                    {
                        pMin.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }

            } else if (amountSuper > 0)
            {
                if (!onCoolDownSuper)
                {
                    StartCoroutine(CoolDownSuper());
                    // Half a second of invincibility covers the shot, and the -20 recoil below
                    // throws the animal backward after launching.
                    InitMakeMeMortal(0.5f);

                    Vector3 posToInst = new Vector3(transform.position.x, transform.position.y + 4 + 1.5f * (transform.localScale.x), transform.position.z);
                    gameObjectSuper = PhotonNetwork.Instantiate("misilSuper", posToInst, transform.rotation, 0);
                    gameObjectSuper.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 0, 50), ForceMode.VelocityChange);
                    amountSuper--;
                    if (amountSuper == 0)
                    {
                        pSup.GetComponent<SpriteRenderer>().enabled = false;
                    }

                    GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 0, -20), ForceMode.VelocityChange);
                }

            } else if (amountSaw > 0)
            {
                if (!onCoolDownSaw)
                {
                    StartCoroutine(CoolDownSaw());
                    // Half a second of invincibility, then eight saws in total: one straight
                    // ahead, pairs at plus and minus 45, 90 and 135 degrees from the loop, and one
                    // behind, each 45 degrees apart.
                    InitMakeMeMortal(0.5f);

                    Vector3 force = new Vector3(0, 0, 10);
                    gameObjectSaw = PhotonNetwork.Instantiate("saw", new Vector3(transform.position.x, transform.position.y + 4 * (transform.localScale.y), transform.position.z), transform.rotation, 0);
                    gameObjectSaw.GetComponent<Rigidbody>().AddRelativeForce(force, ForceMode.VelocityChange);
                    for (var i = 1; i < 4; i++)
                    {
                        gameObjectSaw = PhotonNetwork.Instantiate("saw", new Vector3(transform.position.x, transform.position.y + 4 * (transform.localScale.y), transform.position.z), Quaternion.Euler(transform.rotation.x, transform.localEulerAngles.y + i * 45, transform.rotation.z), 0);
                        gameObjectSaw.GetComponent<Rigidbody>().AddRelativeForce(force, ForceMode.VelocityChange);
                        gameObjectSaw = PhotonNetwork.Instantiate("saw", new Vector3(transform.position.x, transform.position.y + 4 * (transform.localScale.y), transform.position.z), Quaternion.Euler(transform.rotation.x, transform.localEulerAngles.y - i * 45, transform.rotation.z), 0);
                        gameObjectSaw.GetComponent<Rigidbody>().AddRelativeForce(force, ForceMode.VelocityChange);
                    }
                    gameObjectSaw = PhotonNetwork.Instantiate("saw", new Vector3(transform.position.x, transform.position.y + 4 * (transform.localScale.y), transform.position.z), Quaternion.Euler(transform.rotation.x, transform.localEulerAngles.y-180, transform.rotation.z), 0);
                    gameObjectSaw.GetComponent<Rigidbody>().AddRelativeForce(force, ForceMode.VelocityChange);

                    amountSaw--;
                    if (amountSaw == 0)
                    {
                        pSaw.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }

            } else if (amountAtomic > 0)
            {
                if (!onCoolDownAtomic)
                {
                    StartCoroutine(CoolDownAtomic());
                    // Lobbed high with 35 upward and 16 forward.
                    gameObjectAtomic = PhotonNetwork.Instantiate("atomic", new Vector3(transform.position.x, transform.position.y + 1 + 1.5f * (transform.localScale.y), transform.position.z), transform.rotation, 0);
                    gameObjectAtomic.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 35, 16), ForceMode.VelocityChange);
                    amountAtomic--;
                    if (amountAtomic == 0)
                    {
                        pAto.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }

            } else if (amountGela > 0)
            {
                if (!onCoolDownGela)
                {
                    StartCoroutine(CoolDownGela());
                    // Launched nearly flat with 45 forward and 4 upward.
                    gameObjectGela = PhotonNetwork.Instantiate("gelatina", new Vector3(transform.position.x, transform.position.y + 2 + 1.5f * (transform.localScale.y), transform.position.z), transform.rotation, 0);
                    gameObjectGela.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 4, 45), ForceMode.VelocityChange);
                    amountGela--;
                    if (amountGela == 0)
                    {
                        pGel.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }

            } else if (amountEle > 0)
            {
                if (!onCoolDownEle)
                {
                    StartCoroutine(CoolDownEle());
                    // Parented to the animal with no force so the field moves with it.
                    gameObjectEle = PhotonNetwork.Instantiate("electricField", transform.position, transform.rotation, 0);
                    gameObjectEle.transform.parent = transform;
                    amountEle--;
                    if (amountEle == 0)
                    {
                        pEle.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }

            } else if (amountBoome == 1)
            {

                // The boomerang gets a reference to this animal through parentReference; the
                // counter stays at 1 after the throw.
                if (!onCoolDownBoome)
                {
                    onCoolDownBoome = true;
                    InitMakeMeMortal(0.5f);
                    objectBoome = PhotonNetwork.Instantiate("boomerang", transform.position, transform.rotation, 0);
                    objectBoome.GetComponent<boomerang>().parentReference = gameObject;

                }

            } else if (amountBomb > 0)
            {
                // Bombs spawn nothing; the flag starts the growing bomba handled below on later
                // frames.
                fActivarBomba = true;
            }
        }
        // While active the bomba scale moves a deltaTime fraction of the way toward 3 every frame,
        // so from 1 it passes 2 after roughly 0.7 seconds; a pending gelatina damage tick is
        // cancelled and re-armed meanwhile.
        if (fActivarBomba)
        {
            invincible = true;
            Transform bomba = transform.Find("bomba");
            AlterBombaScale(Vector3.Lerp(bomba.transform.localScale, new Vector3(3, 3, 3), Time.deltaTime), false);

            if (coroutineVeneno != null) 
            {
                StopCoroutine(coroutineVeneno);
                onCoolDownVeneno = true;
            }

            //bomba explota cuando su tamaño llega a 2
        

            if (bomba.transform.localScale.x >= 2)
            {
                fActivarBomba = false;

                fCheckIfMoving = true;
                AlterBombaScale(new Vector3(0.01f, 0.01f, 0.01f), false);
                amountBomb--;
                invincible = false;
            }
        }

        // With bombs held, a pending request decides the idle shield: a fully still animal shows
        // the bomba at scale 1, solid and invincible, while a moving one shrinks it to 0.01; the
        // RPC is sent only when a request is pending, not every frame.
        if (amountBomb > 0)
        {
            if (fCheckIfMoving)
            {
                fCheckIfMoving = false;

                if (!moveFront && !moveBack && !turnLeft && !turnRight)
                {
                    if (!fActivarBomba)
                    {
                        invincible = true;
                        AlterBombaScale(new Vector3(1f, 1f, 1f), false);

                        if (coroutineVeneno != null) 
                        {
                            StopCoroutine(coroutineVeneno);
                            onCoolDownVeneno = true;
                        }
                    }
                }
                else
                {
                    if (!fActivarBomba)
                    {
                        invincible = false;
                        AlterBombaScale(new Vector3(0.01f, 0.01f, 0.01f), false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the scale to every client through RPC so all copies of the shield match.
    /// </summary>
    private void AlterBombaScale(Vector3 scale, bool squish)
    {
        photonView.RPC("ClientAlterBombaScale", PhotonTargets.All, scale, squish);
    }

    /// <summary>
    /// Shield collider is a trigger below scale 1 and solid at 1 or above, e.g. 0.01 passes through
    /// and 1 blocks; calls in this class pass squish as false.
    /// </summary>
    [PunRPC]
    public void ClientAlterBombaScale(Vector3 scale, bool squish)
    { 
        Transform bomba = transform.Find("bomba");
        bomba.GetComponent<Collider>().isTrigger = scale.x < 1; 
        bomba.transform.localScale = scale;

        if (squish)
        {
            transform.Find("bomba").GetComponent<Animation>().Play("squish");
        }
    }

    /// <summary>
    /// Weapon state change randomizer on player
    /// </summary>
    private void DoWeaponChange()
    {
        //should have ability 1
        if (PlayerPrefs.GetInt("fA1")==1)
        {
            // The stored preference fA1 equal to 1 widens the int range to 1 to 10, adding the
            // boomerang; otherwise 1 to 9, and missile appears twice (2 and 5), giving it double
            // odds.
            weaponChoice = UnityEngine.Random.Range(1, 11);
        }
        else
        {
            weaponChoice = UnityEngine.Random.Range(1, 10);
        }
        switch (weaponChoice)
        {
            // Only the bomb choice sets fCheckIfMoving, so the idle shield check runs right after
            // bombs arrive.
            case 1: DoPowerup(POWERUP_TYPE.MINA); fCheckIfMoving = false; break;
            case 2: DoPowerup(POWERUP_TYPE.MISIL); fCheckIfMoving = false; break;
            case 3: DoPowerup(POWERUP_TYPE.BOMB); fCheckIfMoving = true; break;
            case 4: DoPowerup(POWERUP_TYPE.SUPER); fCheckIfMoving = false; break;
            case 5: DoPowerup(POWERUP_TYPE.MISIL); fCheckIfMoving = false; break;
            case 6: DoPowerup(POWERUP_TYPE.SAW); fCheckIfMoving = false; break;
            case 7: DoPowerup(POWERUP_TYPE.ATOMIC); fCheckIfMoving = false; break;
            case 8: DoPowerup(POWERUP_TYPE.GELA); fCheckIfMoving = false; break;
            case 9: DoPowerup(POWERUP_TYPE.ELE); fCheckIfMoving = false; break;
            case 10: DoPowerup(POWERUP_TYPE.BOOME); fCheckIfMoving = false; break;
        }
    }


    /// <summary>
    /// Destroy gameplay object and spawn remains prefabs
    /// </summary>
    /// <param name="claimKill"></param>
    public void TriggerDeath(bool claimKill)
    {
        // claimKill credits a kill to the main player of the local Photon player ID.
        if (claimKill)
        {
            mainPlayer.GetMainPlayerByPlayerID(PhotonNetwork.player.ID).AddKill(false);
        }

        // Spawn food that the player was eating instead
        for (int i = 0; i < 4; i++)
        {
            // Four food scene objects scatter within 3 units on x and z, each getting a random
            // sprite index as instantiation data.
            int spriteIndex = UnityEngine.Random.Range(0, mainGame.NumFoodSprites);
            PhotonNetwork.InstantiateSceneObject("food", new Vector3(transform.position.x - UnityEngine.Random.Range(-3.0f, 3.0f), transform.position.y, transform.position.z - UnityEngine.Random.Range(-3.0f, 3.0f)), Quaternion.identity, 0, new object[] { spriteIndex });
        }

        // Spawn a health power-up
        PhotonNetwork.InstantiateSceneObject("vida", transform.position, Quaternion.Euler(0, 0, 0), 0, null);

        // Spawn remains
        photonView.RPC("Die", PhotonTargets.All);
    }

    /// <summary>
    /// Called on player death
    /// </summary>
    [PunRPC]
    public void Die()
    {
        // A blood splat decal is placed flat at y = 0.1 only when the animal dies near the floor.
        if (transform.position.y < 3) 
        {
            Instantiate(prefabBloodSplat, new Vector3(transform.position.x, 0.1f, transform.position.z), Quaternion.Euler(90, transform.rotation.y, 0));
        }
        Instantiate(prefabSangreRoja, transform.position, Quaternion.Euler(-90, 0, 0));
        Instantiate(prefabGuts, transform.position, Quaternion.Euler(-90, 0, 0));
        Instantiate(prefabFantasma, transform.position, Quaternion.Euler(0, 0, 0));

        // Runs on every client that receives Die; OwnerResetPlayer only acts on the owner.
        ResetPlayer();
    }

	/// <summary>
	/// Leaving a platform-type surface clears fOnGround only while fOffGround is true, i.e. the
	/// animal is not also inside a ground trigger; leaving ground always clears it; type 1 animals
	/// keep their animator running.
	/// </summary>
	protected override void OwnerTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("base") || other.gameObject.CompareTag("aplastador") || other.gameObject.CompareTag("vacaTL") || other.gameObject.CompareTag("super")){
            if (fOffGround){
                fOnGround = false;
                if (animalType != 1)
                {
                    anim.speed = 0;
                }
            }
        } else if (other.gameObject.CompareTag("ground")){

            fOnGround = false;
            fOffGround = true;
            if (animalType != 1)
            {
                anim.speed = 0;
            }
        }
    }

    /// <summary>
    /// Player collides with common always spawned health pick-up
    /// </summary>
    /// <param name="other"></param>
    private void DoVidaCollision(Collider other)
    {
        // Destroy health pick-up and then grow animal
        other.GetComponent<vida>().RPCDestroy();
        // Pickup is destroyed even at the cap, but growth happens only below maxGrow.
        if (countGrow < maxGrow)
        {
            animalGrows();
        }
    }

    /// <summary>
    /// Player collides with piece that spawns from infected packs of meat 
    /// </summary>
    /// <param name="other"></param>
    private void DoVidaPermanentCollision(Collider other)
    {
        // Spawn/run away from the health pickup
        other.GetComponent<vidaPermanent>().AlterTransform(new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(100f, 200f), UnityEngine.Random.Range(-60f, 60f)), Quaternion.identity);
        // The pickup is moved to a random point 100 to 200 units up, within 60 on x and z, instead
        // of being destroyed.
        if (countGrow < maxGrow)
        {
            animalGrows();
        }
    }

    /// <summary>
    /// Pushes directly away from the box with strength 50 plus the level, e.g. level 10 gives 60.
    /// </summary>
    private void DoBoomeBoxCollision(Collider other)
    {
        Vector3 dir = transform.position - other.transform.position;
		GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * (50 + countGrow), false);
    }

    private void DoShieldCollision(Collider other)
    {
        // The hit collider is another animal's bomba; its parent tag tells whether to read an AI
        // or the main player component, and only an actively expanding shield pushes, not the idle
        // one.
        if (other.transform.parent.tag == "player")
        {
            if (other.gameObject.GetComponentInParent<player>().fActivarBomba)
            {
                Vector3 dir = transform.position - other.transform.position;
				GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * (50 + countGrow), false);
            }
        } else if (other.transform.parent.tag == "mainPlayer")
        {
            if (other.gameObject.GetComponentInParent<mainPlayer>().fActivarBomba)
            {
                Vector3 dir = transform.position - other.transform.position;
				GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * (50 + countGrow), false);
            }
        }
    }
    /// <summary>
    /// Plays the blood particles at the animal's position; the splat object itself stays.
    /// </summary>
    private void DoBloodSplatCollision(Collider other)
    {
        Instantiate(prefabSangreRoja, transform.position, Quaternion.Euler(-90, 0, 0));
    }

    /// <summary>
    /// Player collides with a food pick-up and destroys it
    /// </summary>
    /// <param name="other"></param>
    private void DoFoodCollision(Collider other)
    {
        // Removes the food object on this client only with Destroy.
        Destroy(other.gameObject);
    }

    /// <summary>
    /// Player collides with piece that spawns from infected packs of meat 
    /// </summary>
    /// <param name="other"></param>
    private void DoFoodPermanentCollision(Collider other)
    {
        // Moves the piece 100 to 200 units up, within 40 on x and z, so it falls back in.
        other.transform.position = new Vector3(UnityEngine.Random.Range(-40f, 40f), UnityEngine.Random.Range(100f, 200f), UnityEngine.Random.Range(-40f, 40f));
    }

    /// <summary>
    /// Player collides with the golden burger pick-up
    /// </summary>
    /// <param name="other"></param>
    private void DoGoldenBurgerCollision(Collider other)
    {
        // Spawn/run away from the power-up
        other.GetComponent<goldenBurgerPermanent>().AlterTransform(new Vector3(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(1f, 100f), UnityEngine.Random.Range(-80f, 80f)), Quaternion.identity);
    }

    /// <summary>
    /// Player collides with other player being an AI
    /// </summary>
    /// <param name="other"></param>
    private void DoAIPlayerCollision(Collider other)
    {
        // An invincible target blocks the whole encounter, direction change included.
        if (other.gameObject.GetComponent<player>().invincible) return;
        // Only a strictly larger animal eats; equal levels just turn away. The new level is own +
        // ceil(other / 2) + 1, e.g. 10 eating 7 gives 10 + 4 + 1 = 15, and MasterAnimalGrowsTo
        // clamps results above 62.
        if (countGrow > other.gameObject.GetComponent<player>().countGrow)
        {
            Instantiate(prefabFantasma, other.transform.position, Quaternion.Euler(0, 0, 0));
            if (countGrow < maxGrow)
            {
                animalGrowsTo(countGrow + Mathf.Ceil((other.gameObject.GetComponent<player>().countGrow) / 2f) + 1);
            }
            other.gameObject.GetComponent<player>().ResetPlayer();
            // Range 1 to 3 picks one of the yolo, lol or xd bubbles.
            SaySomething(UnityEngine.Random.Range(1, 4));
        }
        // Runs after every contact with a non-invincible AI, eaten or not.
        ChangeDirection();
    }

    private void DoMainPlayerCollision(Collider other)
    {
        // Touching the main player only makes this animal pick a new direction.
        ChangeDirection();
    }

    /// <summary>
    /// Player collider touches a surface
    /// </summary>
    /// <param name="other"></param>
    private void DoLandCollision(Collider other)
    {
        // While stuck in gelatina a landing neither re-arms the jump nor marks the animal
        // grounded.
        if (!fGela)
        {
            fJump = true;
            fOnGround = true;
        }

        // Walk animation resumes on landing only if the animal is moving; type 1 keeps its own
        // animation control.
        if (animalType != 1)
        {
            if (moveFront || moveBack || turnLeft || turnRight)
            {
                anim.speed = 1;
            }
        }

        // Every landing-type contact reverses front and back movement, turning the animal around
        // at walls and platforms.
        BaseChangeDirection();
    }

    private void DoArcoCollision(Collider other)
    {
        // Boost of 60 forward and 90 turn for 15 seconds; fArco keeps SetAnimalSpeed from
        // overwriting it, and the arco object is moved to a random spot within 130 units at height
        // 5 with a random yaw.
        fArco = true;
        RPCInstantiate("arcoParticles", photonView.viewID);
        speedFront = 60; speedTurn = 90;
        StartCoroutine(SetNormalSpeedYield(15));
        Vector3 randVec = new Vector3(UnityEngine.Random.Range(-130f, 130f), 5, UnityEngine.Random.Range(-130f, 130f));
        Quaternion rot = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
        other.GetComponent<PhotonSyncedBehaviour>().AlterTransform(randVec, rot);
    }

    /// <summary>
    /// Restores the baseline speeds through SetNormalSpeed after the wait.
    /// </summary>
    public IEnumerator SetNormalSpeedYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SetNormalSpeed();
    }

    /// <summary>
    /// Called on triggers entered on the owner's machine only
    /// </summary>
    /// <param name="other"></param>
    protected override void OwnerTriggerEnter(Collider other)
    {
        // Routes each trigger by the other object's tag; untagged or unknown objects are ignored.
        switch (other.gameObject.tag)
        {
            case "vida": DoVidaCollision(other); break;
            case "vidaP": DoVidaPermanentCollision(other); break;
            case "bloodSplat": DoBloodSplatCollision(other); break;

            case "food1":
            case "food2":
                DoFoodCollision(other); break;
            case "foodP": DoFoodPermanentCollision(other); break;
            case "golden": DoGoldenBurgerCollision(other); break;
            case "player": DoAIPlayerCollision(other); break;
            case "mainPlayer": DoMainPlayerCollision(other); break;
            case "ground":
                // Clearing fOffGround before landing lets OwnerTriggerExit ignore later exits from
                // other surfaces while ground is still touched.
                fOffGround = false;
                DoLandCollision(other); break;
            case "vacaTL":
            case "base":
            // These surfaces count as landings but leave fOffGround as it is.
            case "aplastador": DoLandCollision(other); break;
            case "puerco": ChangeDirection(); break;
            case "arco": DoArcoCollision(other); break;
            case "bomba": DoShieldCollision(other); break;
            case "boomeBox": DoBoomeBoxCollision(other); break;
            default:
                break;
        }
    }


    /// <summary>
    /// Plays the spin animation, then the RPC updates indicators on every client while only the
    /// owner changes ammo.
    /// </summary>
    public void DoPowerup(POWERUP_TYPE type)
    {
        RPCPlayAnimation("girar");

        photonView.RPC("MasterDoPowerup", PhotonTargets.All, type);
    }

    [PunRPC]
    public void MasterDoPowerup(POWERUP_TYPE type)
    {
        // Stops any shield animation and shrinks the bomba so a new weapon starts without an idle
        // shield.
        transform.Find("bomba").GetComponent<Animation>().Stop();
        AlterBombaScale(new Vector3(0.01f, 0.01f, 0.01f), false);
        // Shows only the indicator matching the type; BOMB has no indicator, so all are hidden for
        // it.
        pMis.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.MISIL;
        pMin.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.MINA;
        pSup.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.SUPER;
        pSaw.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.SAW;
        pEle.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.ELE;
        pGel.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.GELA;
        pAto.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.ATOMIC;
        pBoo.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.BOOME;
        
        // Ammo is owner state; other clients stop after updating the sprites.
        if (!photonView.isMine)
        {
            return;
        }
        // The matching counter adds its batch and every other counter is zeroed, e.g. MISIL twice
        // gives 40 missiles, then MINA gives 10 mines and no missiles; the boomerang is set to 1,
        // not added.
        amountAtomic = (type == POWERUP_TYPE.ATOMIC ? amountAtomic + 2 : 0);
        amountSaw = (type == POWERUP_TYPE.SAW ? amountSaw + 5 : 0);
        amountMisil = (type == POWERUP_TYPE.MISIL ? amountMisil + 20 : 0);
        amountBomb = (type == POWERUP_TYPE.BOMB ? amountBomb + 10 : 0);
        amountMina = (type == POWERUP_TYPE.MINA ? amountMina + 10 : 0);
        amountSuper = (type == POWERUP_TYPE.SUPER ? amountSuper + 3 : 0);
        amountGela = (type == POWERUP_TYPE.GELA ? amountGela + 10 : 0);
        amountEle = (type == POWERUP_TYPE.ELE ? amountEle + 5 : 0);
        amountBoome = (type == POWERUP_TYPE.BOOME ? 1 : 0);
        // Clears any invincibility the idle shield had set, since the shield was just shrunk.
        invincible = false;
    }

    /// <summary>
    /// Local one-step growth: adds 0.07 to the current scale and one level below 62, then
    /// CalculateLevel swaps the model; level and scale reach other clients through sync.
    /// </summary>
    public void animalGrows()
    {
        RPCPlayAnimation("frontRoll");
        if (countGrow < 62)
        {
            float sizeMov = transform.localScale.x;
            sizeMov = sizeMov + 0.07f;
            transform.localScale = new Vector3(sizeMov, sizeMov, sizeMov);

            countGrow = countGrow + 1;
            CalculateLevel();
        }
    }

    /// <summary>
    /// Broadcasts an absolute level so every client sets the same scale and model.
    /// </summary>
    public void animalGrowsTo(float Lv)
    {
        photonView.RPC("MasterAnimalGrowsTo", PhotonTargets.All, Lv);
    }

    /// <summary>
    /// Instantly grow to level
    /// </summary>
    /// <param name="Lv"></param>
    [PunRPC]
    public void MasterAnimalGrowsTo(float Lv)
    {
        RPCPlayAnimation("frontRoll");
        // Levels above 62 clamp to 62 with scale 4.64, which equals 0.3 + 0.07 * 62.
        if (Lv > 62)
        {
            float size = 4.64f;
            transform.localScale = new Vector3(size, size, size);

            countGrow = 62;
            CalculateLevel();
        }
        else
        {
            // Absolute size from the level, e.g. 15 gives 0.3 + 1.05 = 1.35; the float level is
            // truncated when stored.
            float size = 0.3f + 0.07f * Lv;
            transform.localScale = new Vector3(size, size, size);
            countGrow = (int)Lv;
            CalculateLevel();
        }
    }

    /// <summary>
    /// Used by Deserialize on receiving clients; it sets the level and rebuilds the model but
    /// leaves the transform scale unchanged.
    /// </summary>
    public void animalShrinksTo(int lvl)
    {
        RPCPlayAnimation("shrink");

        countGrow = lvl;
        CalculateLevel();
    }

    /// <summary>
    /// Plays the shrink animation locally, then lets the owner apply one level down.
    /// </summary>
    public void animalShrinksThis()
    {
        RPCPlayAnimation("shrink");

        photonView.RPC("MasterAnimalSkrinksThis", PhotonTargets.All);
    }

    [PunRPC]
    public void MasterAnimalSkrinksThis()
    {
        if (!photonView.isMine) return;

        // Callers here only shrink above level 0: CoolDownVeneno kills at 0 instead, and
        // MasterDoEleCollision first sets at least level 1.
        countGrow = countGrow - 1;
        float size = 0.3f + 0.07f * countGrow;
        transform.localScale = new Vector3(size, size, size);

        // Inside a gelatina speed stays at 0 rather than returning to the baseline.
        if (!fGela)
        {
            SetNormalSpeed();
        }
        CalculateLevel();
    }



    private void CheckIfOut()
    {
        // Falling under y = -10 counts as out of the arena and respawns without any death effects.
        if (transform.position.y < -10)
        {
            ResetPlayer();
        }
    }

    /// <summary>
    /// Clears old rigs under rigAnimations, instantiates the new prefab with the mesh child's
    /// rotation, and zeroes its local position and unit scale so its size comes only from the
    /// animal's own scale.
    /// </summary>
    private void SpawnRigModel(GameObject rigPrefab)
    {
        foreach (Transform child in rigAnimations.transform) 
        {
			Destroy(child.gameObject);
		}

        // Instantiate and parent the model
        gCurrentAnimalRig = Instantiate(rigPrefab, transform.position, transform.Find("mesh").transform.rotation);
        gCurrentAnimalRig.transform.parent = rigAnimations.transform;
        gCurrentAnimalRig.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        gCurrentAnimalRig.transform.localPosition = Vector3.zero;

        // Level 0 uses a MeshRenderer; levels 21, 27, 37, 41, 43 and 44 use slots 1 and 2 swapped;
        // others use the usual order. Slot 0 is re-tinted after assignment.
        if (!isOnlineNPC)
        {
            // Update materials for main player
            if (countGrow == 0)
            {
                materiales[1] = (Material)Resources.Load("Materials/1", typeof(Material));
                materiales[2] = (Material)Resources.Load("Materials/2", typeof(Material));
                gCurrentAnimalRig.GetComponentInChildren<MeshRenderer>().materials = materiales;
                gCurrentAnimalRig.GetComponentInChildren<MeshRenderer>().materials[0].color = playerColor;
            }
            else if (countGrow == 21 || countGrow == 27 || countGrow == 44 || countGrow == 43 || countGrow == 37 || countGrow == 41)
            {
                materiales[1] = (Material)Resources.Load("Materials/2", typeof(Material));
                materiales[2] = (Material)Resources.Load("Materials/1", typeof(Material));
                gCurrentAnimalRig.GetComponentInChildren<SkinnedMeshRenderer>().materials = materiales;
                gCurrentAnimalRig.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].color = playerColor;
            }
            else
            {
                materiales[1] = (Material)Resources.Load("Materials/1", typeof(Material));
                materiales[2] = (Material)Resources.Load("Materials/2", typeof(Material));
                gCurrentAnimalRig.GetComponentInChildren<SkinnedMeshRenderer>().materials = materiales;
                gCurrentAnimalRig.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].color = playerColor;
            }
        }
        else
        {
            //load materials for npc online
            {
                // Online NPCs keep slot 0 from Start and swap slots 1 and 2 for the same levels.
                if (countGrow == 0)
                    {
                        materialesNpcOnline[1] = (Material)Resources.Load("Materials/1", typeof(Material));
                        materialesNpcOnline[2] = (Material)Resources.Load("Materials/misil", typeof(Material));
                        gCurrentAnimalRig.GetComponentInChildren<MeshRenderer>().materials = materialesNpcOnline;
                    }
                    else if (countGrow == 21 || countGrow == 27 || countGrow == 44 || countGrow == 43 || countGrow == 37 || countGrow == 41)
                    {
                        materialesNpcOnline[1] = (Material)Resources.Load("Materials/misil", typeof(Material));
                        materialesNpcOnline[2] = (Material)Resources.Load("Materials/1", typeof(Material));
                        gCurrentAnimalRig.GetComponentInChildren<SkinnedMeshRenderer>().materials = materialesNpcOnline;
                    }
                    else
                    {
                        materialesNpcOnline[1] = (Material)Resources.Load("Materials/1", typeof(Material));
                        materialesNpcOnline[2] = (Material)Resources.Load("Materials/misil", typeof(Material));
                        gCurrentAnimalRig.GetComponentInChildren<SkinnedMeshRenderer>().materials = materialesNpcOnline;
                    }
            }
        }

        // Type 1 starts with fRunAnima 0 and is driven by jumps; others run the walk clip, playing
        // only while grounded and moving.
        anim = gCurrentAnimalRig.GetComponent<Animator>();
		if (animalType == 1) {
			anim.SetInteger ("fRunAnima", 0);
		} else {
			anim.SetInteger ("fRunAnima", 1);
			if (fOnGround) {
				if (moveFront || moveBack || turnLeft || turnRight) {
					anim.speed = 1;
				} else {
					anim.speed = 0;
				}
			} else {
				anim.speed = 0;
			}
		}
    }

    /// <summary>
    /// Alter speed variables depending on the current animal
    /// </summary>
    /// <param name="sf"></param>
    /// <param name="st"></param>
    void SetAnimalSpeed(int sf, int st)
    {
        // The baseline is updated every time, but live speeds only when no arco boost is active,
        // so RPCSetNormalSpeed later restores the new level's baseline.
        initialSpeedFront = sf;
        initialSpeedTurn = st;
        if (!fArco)
        {
            speedFront = sf;
            speedTurn = st;
        }
    }


    public void CalculateLevel()
    {
        // Maps each level 0 to 62 to a prefab, name, animalType, jump flag and speed pair, with
        // speeds skipped while fGela; a level outside 0 to 62 matches no branch and the previous
        // prefab is respawned. Only type 1 levels start with fJump true, e.g. level 3 is type 1 at
        // 18 and 64.
        if(countGrow == 0) {loadedAnimal = (GameObject)Resources.Load("Prefabs/bola", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(12,40);} }else
                           if(countGrow == 1) {animalName="a millennial inch worm";loadedAnimal = (GameObject)Resources.Load("Prefabs/gusano", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(12,40);} }else
                           if(countGrow == 2) {animalName="a fire ant";loadedAnimal = (GameObject)Resources.Load("Prefabs/hormiga", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(17,50);} }else
                           if(countGrow == 3) {animalName="a cranky fly";loadedAnimal = (GameObject)Resources.Load("Prefabs/fly", typeof(GameObject));animalType=1; fJump=true;     if (!fGela) {SetAnimalSpeed(18,64);} }else
                           if(countGrow == 4) {animalName="a sexy lady bug";loadedAnimal = (GameObject)Resources.Load("Prefabs/ladyBug", typeof(GameObject));animalType=3; fJump=false;    if (!fGela) {SetAnimalSpeed(18,60);} }else
                           if(countGrow == 5) {animalName="a hippie snail";loadedAnimal = (GameObject)Resources.Load("Prefabs/snail", typeof(GameObject));animalType=3; fJump=false;    if (!fGela) {SetAnimalSpeed(12,50);} }else
                           if(countGrow == 6) {animalName="an african bee";loadedAnimal = (GameObject)Resources.Load("Prefabs/abeja", typeof(GameObject));animalType=1; fJump=true;     if (!fGela) {SetAnimalSpeed(19,64);} }else
                           if(countGrow == 7) {animalName="a forever alone gecko";loadedAnimal = (GameObject)Resources.Load("Prefabs/gecko", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(17,60);} }else
                           if(countGrow == 8) {animalName="a hangry cameleon";loadedAnimal = (GameObject)Resources.Load("Prefabs/camaleon", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(17,55);} }else
                           if(countGrow == 9) {animalName="a funky frog";loadedAnimal = (GameObject)Resources.Load("Prefabs/rana", typeof(GameObject));animalType=4; fJump=false;    if (!fGela) {SetAnimalSpeed(20,65);} }else
                           if(countGrow == 10) {animalName="a badass goldfish";loadedAnimal = (GameObject)Resources.Load("Prefabs/goldfish", typeof(GameObject));animalType=2; fJump=false;    if (!fGela) {SetAnimalSpeed(20,66);} }else
                           if(countGrow == 11) {animalName="a high sensation cardinal";loadedAnimal = (GameObject)Resources.Load("Prefabs/cardinal", typeof(GameObject));animalType=1; fJump=true;     if (!fGela) {SetAnimalSpeed(22,68);} }else
                           if(countGrow == 12) {animalName="a nostalgic scorpion";loadedAnimal = (GameObject)Resources.Load("Prefabs/scorpion", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(20,66);} }else
                           if(countGrow == 13) {animalName="an asutralian tarantula";loadedAnimal = (GameObject)Resources.Load("Prefabs/tarantula", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(21,67);} }else
                           if(countGrow == 14) {animalName="a manbat";loadedAnimal = (GameObject)Resources.Load("Prefabs/murcielago", typeof(GameObject));animalType=1; fJump=true;     if (!fGela) {SetAnimalSpeed(23,69);} }else
                           if(countGrow == 15) {animalName="a queen crab";loadedAnimal = (GameObject)Resources.Load("Prefabs/crab", typeof(GameObject));animalType=3; fJump=false;    if (!fGela) {SetAnimalSpeed(23,66);} }else
                           if(countGrow == 16) {animalName="a trout";loadedAnimal = (GameObject)Resources.Load("Prefabs/trucha", typeof(GameObject));animalType=2; fJump=false;    if (!fGela) {SetAnimalSpeed(23,69);} }else
                           if(countGrow == 17) {animalName="a non possessed bunny";loadedAnimal = (GameObject)Resources.Load("Prefabs/bunny", typeof(GameObject));animalType=4; fJump=false;    if (!fGela) {SetAnimalSpeed(25,69);} }else
                           if(countGrow == 18) {animalName="a cute chick";loadedAnimal = (GameObject)Resources.Load("Prefabs/gallina", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(23,70);} }else
                           if(countGrow == 19) {animalName="a baby ninja water turtle";loadedAnimal = (GameObject)Resources.Load("Prefabs/tortuga", typeof(GameObject));animalType=3; fJump=false;    if (!fGela) {SetAnimalSpeed(24,69);} }else
                           if(countGrow == 20) {animalName="the hanuka armadillo";loadedAnimal = (GameObject)Resources.Load("Prefabs/armadillo", typeof(GameObject));animalType=3; fJump=false;    if (!fGela) {SetAnimalSpeed(30,69);} }else
                           if(countGrow == 21) {animalName="lola";loadedAnimal = (GameObject)Resources.Load("Prefabs/cat", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(26,69);} }else
                           if(countGrow == 22) {animalName="a engaged rooster";loadedAnimal = (GameObject)Resources.Load("Prefabs/gallo", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(25,69);} }else
                           if(countGrow == 23) {loadedAnimal = (GameObject)Resources.Load("Prefabs/pato", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(30,69);} }else
                           if(countGrow == 24) {animalName="a caribbean iguana";loadedAnimal = (GameObject)Resources.Load("Prefabs/iguana", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(26,69);} }else
                           if(countGrow == 25) {animalName="a kickass penguin";loadedAnimal = (GameObject)Resources.Load("Prefabs/pinguino", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(23,65);} }else
                           if(countGrow == 26) {animalName="a kissi pig";loadedAnimal = (GameObject)Resources.Load("Prefabs/cerdo", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(23,69);} }else
                           if(countGrow == 27) {animalName="a cheap sheep";loadedAnimal = (GameObject)Resources.Load("Prefabs/oveja", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(25,69);} }else
                           if(countGrow == 28) {animalName="a victoria's secret goat";loadedAnimal = (GameObject)Resources.Load("Prefabs/goat", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(25,69);} }else
                           if(countGrow == 29) {animalName="a mad dog";loadedAnimal = (GameObject)Resources.Load("Prefabs/dog", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(26,69);} }else
                           if(countGrow == 30) {animalName="a solid snake";loadedAnimal = (GameObject)Resources.Load("Prefabs/snake", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(23,73);} }else
                           if(countGrow == 31) {animalName="an illegal eagle";loadedAnimal = (GameObject)Resources.Load("Prefabs/aguila", typeof(GameObject));animalType=1; fJump=true;     if (!fGela) {SetAnimalSpeed(27,70);} }else
                           if(countGrow == 32) {animalName="a carwolf";loadedAnimal = (GameObject)Resources.Load("Prefabs/lobo", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(26,70);} }else
                           if(countGrow == 33) {animalName="an otaku kangaroo";loadedAnimal = (GameObject)Resources.Load("Prefabs/canguro", typeof(GameObject));animalType=4; fJump=false;    if (!fGela) {SetAnimalSpeed(25,65);} }else
                           if(countGrow == 34) {animalName="a post scarcity human";loadedAnimal = (GameObject)Resources.Load("Prefabs/human", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(22,68);} }else
                           if(countGrow == 35) {animalName="a colombian condor";loadedAnimal = (GameObject)Resources.Load("Prefabs/condor", typeof(GameObject));animalType=1; fJump=true;     if (!fGela) {SetAnimalSpeed(27,68);} }else
                           if(countGrow == 36) {animalName="an octopussy";loadedAnimal = (GameObject)Resources.Load("Prefabs/pulpo", typeof(GameObject));animalType=2; fJump=false;    if (!fGela) {SetAnimalSpeed(26,73);} }else
                           if(countGrow == 37) {animalName="a croc on crocs";loadedAnimal = (GameObject)Resources.Load("Prefabs/cocodrilo", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(27,70);} }else
                           if(countGrow == 38) {animalName="a vegan dolphin";loadedAnimal = (GameObject)Resources.Load("Prefabs/delfin", typeof(GameObject));animalType=2; fJump=false;    if (!fGela) {SetAnimalSpeed(34,70);} }else
                           if(countGrow == 39) {animalName="Bambi";loadedAnimal = (GameObject)Resources.Load("Prefabs/venado", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(30,68);} }else
                           if(countGrow == 40) {animalName="a one eye cow";loadedAnimal = (GameObject)Resources.Load("Prefabs/vaca", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(22,68);} }else
                           if(countGrow == 41) {animalName="a punk gallimimus ";loadedAnimal = (GameObject)Resources.Load("Prefabs/gallimimus", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(32,70);} }else
                           if(countGrow == 42) {animalName="a drunk ostrich";loadedAnimal = (GameObject)Resources.Load("Prefabs/avestruz", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(33,70);} }else
                           if(countGrow == 43) {animalName="a silver back gorilla";loadedAnimal = (GameObject)Resources.Load("Prefabs/gorilla", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(25,70);} }else
                           if(countGrow == 44) {animalName="a honey bear";loadedAnimal = (GameObject)Resources.Load("Prefabs/oso", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(26,65);} }else
                           if(countGrow == 45) {animalName="Spirit";loadedAnimal = (GameObject)Resources.Load("Prefabs/caballo", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(35,68);} }else
                           if(countGrow == 46) {animalName="a smiley smilodon";loadedAnimal = (GameObject)Resources.Load("Prefabs/tiger", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(35,70);} }else
                           if(countGrow == 47) {animalName="a parasaurolophus";loadedAnimal = (GameObject)Resources.Load("Prefabs/parasaurio", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(25,68);} }else
                           if(countGrow == 48) {animalName="a victorian raptor";loadedAnimal = (GameObject)Resources.Load("Prefabs/raptor", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(40,71);} }else
                           if(countGrow == 49) {animalName="a fit manatee";loadedAnimal = (GameObject)Resources.Load("Prefabs/manati", typeof(GameObject));animalType=2; fJump=false;    if (!fGela) {SetAnimalSpeed(35,60);} }else
                           if(countGrow == 50) {animalName="a dwarf giraffe";loadedAnimal = (GameObject)Resources.Load("Prefabs/giraffe", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(34,50);} }else
                           if(countGrow == 51) {animalName="a pteranodon";loadedAnimal = (GameObject)Resources.Load("Prefabs/pteranodonte", typeof(GameObject));animalType=1; fJump=true;     if (!fGela) {SetAnimalSpeed(37,65);} }else
                           if(countGrow == 52) {animalName="a geek megalodon";loadedAnimal = (GameObject)Resources.Load("Prefabs/tiburon", typeof(GameObject));animalType=2; fJump=false;    if (!fGela) {SetAnimalSpeed(42,68);} }else
                           if(countGrow == 53) {animalName="an in love orca";loadedAnimal = (GameObject)Resources.Load("Prefabs/orca", typeof(GameObject));animalType=2; fJump=false;    if (!fGela) {SetAnimalSpeed(40,73);} }else
                           if(countGrow == 54) {animalName="Dumbo ";loadedAnimal = (GameObject)Resources.Load("Prefabs/elephant", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(30,68);} }else
                           if(countGrow == 55) {animalName="a triceratops";loadedAnimal = (GameObject)Resources.Load("Prefabs/triceratops", typeof(GameObject));animalType=3; fJump=false;    if (!fGela) {SetAnimalSpeed(33,68);} }else
                           if(countGrow == 56) {animalName="a stegosaurus";loadedAnimal = (GameObject)Resources.Load("Prefabs/stegosaur", typeof(GameObject));animalType=3; fJump=false;    if (!fGela) {SetAnimalSpeed(30,68);} }else
                           if(countGrow == 57) {animalName="a classic T-Rex";loadedAnimal = (GameObject)Resources.Load("Prefabs/trex", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(30,65);} }else
                           if(countGrow == 58) {animalName="an awesome blue whale";loadedAnimal = (GameObject)Resources.Load("Prefabs/ballena", typeof(GameObject));animalType=2; fJump=false;    if (!fGela) {SetAnimalSpeed(40,68);} }else
                           if(countGrow == 59) {animalName="a brachiosaurus";loadedAnimal = (GameObject)Resources.Load("Prefabs/brachiosauro", typeof(GameObject));animalType=0; fJump=false;    if (!fGela) {SetAnimalSpeed(33,68);} }else
                           if(countGrow == 60) {animalName="a dragon";loadedAnimal = (GameObject)Resources.Load("Prefabs/dragon1", typeof(GameObject));  animalType=1; fJump=true;  if (!fGela) {SetAnimalSpeed(42,70);} }else
                           if(countGrow == 61) {animalName="a bigger dragon";loadedAnimal = (GameObject)Resources.Load("Prefabs/dragon2", typeof(GameObject));  animalType=1; fJump=true;  if (!fGela) {SetAnimalSpeed(44,71);} }else
                           if(countGrow == 62) {animalName=" E.T";loadedAnimal = (GameObject)Resources.Load("Prefabs/alien", typeof(GameObject));animalType=1; fJump=true;     if (!fGela) {SetAnimalSpeed(47,77);} }

        // The model is rebuilt on every call, even when the level has not changed.
        SpawnRigModel(loadedAnimal);
        // For online NPCs the marker colour depends on the level compared with the main player's,
        // so it is refreshed after each change.
        if (isOnlineNPC) {
            //update npc online minimap mark
            CalculateMiniMapState();
        }

    }

    /// <summary>
    /// Green when the local main player's level is above this animal's, red when equal or below;
    /// the marker is destroyed, given the sprite and recreated so the new sprite shows.
    /// </summary>
    public void CalculateMiniMapState() {
        if (mainPlayer.MyPlayer.GetComponent<mainPlayer>().countGrow > countGrow)
        {
            GetComponent<MapMarker>().Destroy();
            GetComponent<MapMarker>().markerSprite = mapMarkerSpriteGreen;
            GetComponent<MapMarker>().Create();
        } else
        {
            GetComponent<MapMarker>().Destroy();
            GetComponent<MapMarker>().markerSprite = mapMarkerSpriteRed;
            GetComponent<MapMarker>().Create();
        }
    }

    public void ResetPlayer()
    {
        // Doomed stays true from here until the ResetComplete RPC sent at the end of
        // OwnerResetPlayer arrives.
        Doomed = true;
        photonView.RPC("OwnerResetPlayer", PhotonTargets.All);
    }

    [PunRPC]
    public void OwnerResetPlayer()
    {
        // Only the owner respawns; other clients get the new state through sync and the RPCs sent
        // below.
        if (!photonView.isMine) return;
        fGela = false;
        // Int ranges give x and z from -80 to 79 and a drop height of 10 to 19.
        transform.position = new Vector3(UnityEngine.Random.Range(-80, 80), UnityEngine.Random.Range(10, 20), UnityEngine.Random.Range(-80, 80));
        transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.angularVelocity = Vector3.zero;
        // Physics is restored in case the animal was held kinematic by a gelatina.
        Rigidbody.isKinematic = false;
        if (isOnlineNPC) {
            // Online NPCs come back at a random level 0 to 19; others restart at 0.
            countGrow = UnityEngine.Random.Range(0, 20);
        } else
        {
            countGrow = 0;
        }

        invincible = false;
        transform.Find("bomba").transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        amountMisil = 0;
        amountBomb = 0;
        amountMina = 0;
        amountSuper = 0;
        amountSaw = 0;
        amountAtomic = 0;
        amountGela = 0;
        amountEle = 0;
        amountBoome = 0;
        speedFront = initialSpeedFront = 15;
        speedTurn = initialSpeedTurn = 60;
        fArco = false;
        cntForGrow = 0;
        cntForFire = UnityEngine.Random.Range(0, fireFrequency - 5);
        cntForVomito = UnityEngine.Random.Range(0, 190);
        // Any start value from 60 up already meets weaponFrequency, so a weapon change can fire on
        // the next OwnerUpdate.
        cntForWeapon = UnityEngine.Random.Range(0, 300);
        // Applies the new level's scale and model on all clients, then SetNormalSpeed copies the
        // baseline it just set into the live speeds.
        animalGrowsTo(countGrow);
        SetNormalSpeed();
        // The super vomit is a network object, so it is removed with PhotonNetwork.Destroy.
        if (transform.Find("superVomito(Clone)") != null) { PhotonNetwork.Destroy(transform.Find("superVomito(Clone)").gameObject); }
        pMis.GetComponent<SpriteRenderer>().enabled = false;
        pMin.GetComponent<SpriteRenderer>().enabled = false;
        pSup.GetComponent<SpriteRenderer>().enabled = false;
        pSaw.GetComponent<SpriteRenderer>().enabled = false;
        pEle.GetComponent<SpriteRenderer>().enabled = false;
        pGel.GetComponent<SpriteRenderer>().enabled = false;
        pAto.GetComponent<SpriteRenderer>().enabled = false;
        pBoo.GetComponent<SpriteRenderer>().enabled = false;
        photonView.RPC("ResetComplete", PhotonTargets.All);

        //Si el jugador tiene el fuego no invocable, eliminarlo
        if (transform.Find("superVomito(Clone)") != null) { Destroy(transform.Find("superVomito(Clone)").gameObject); }
        // These children are local objects and are removed with Destroy.
        if (transform.Find("fuego(Clone)") != null) { Destroy(transform.Find("fuego(Clone)").gameObject); }
        if (transform.Find("dialog(Clone)") != null) { Destroy(transform.Find("dialog(Clone)").gameObject); }
    }


    [PunRPC]
    public void ResetComplete()
    {
        // Ends the Doomed window started in ResetPlayer.
        Doomed = false;
    }

    /// <summary>
    /// Reverses movement on landings; a stopped animal with neither flag set starts moving forward,
    /// and turn flags are untouched.
    /// </summary>
    public void BaseChangeDirection()
    {
        if (moveFront) {
            moveFront = false;
            moveBack = true;
        } else {
            moveFront = true;
            moveBack = false;
        }
        if (animalType != 1)
        {
            if (fOnGround)
            {
                anim.speed = 1;
            }
        }
    }


    public void ChangeDirection()
    {
        // Int ranges give moveChoice 1 to 3 and turnChoice 1 to 4; turn case 4 overrides the move
        // choice with a full stop, e.g. 1 then 4 leaves the animal standing still.
        int moveChoice = UnityEngine.Random.Range(1, 4);
        int turnChoice = UnityEngine.Random.Range(1, 5);

        switch (moveChoice)
        {
            case 1:
                moveFront = true;
                moveBack = false;
                fCheckIfMoving = true;
                if (animalType != 1)
                {
                    if (fOnGround)
                    {
                        anim.speed = 1;
                    }
                }
                break;
            case 2:
                moveFront = false;
                moveBack = true;
                fCheckIfMoving = true;
                if (animalType != 1)
                {
                    if (fOnGround)
                    {
                        anim.speed = 1;
                    }
                }
                break;
            case 3:
                moveFront = false;
                moveBack = false;
                cntForChangeDire = UnityEngine.Random.Range(150, 300);
                break;
        }
        switch (turnChoice)
        {
            case 1:
                turnLeft = true;
                turnRight = false;
                fCheckIfMoving = true;
                if (animalType != 1)
                {
                    if (fOnGround)
                    {
                        anim.speed = 1;
                    }
                }
                break;
            case 2:
                turnLeft = false;
                turnRight = true;
                fCheckIfMoving = true;
                if (animalType != 1)
                {
                    if (fOnGround)
                    {
                        anim.speed = 1;
                    }
                }
                break;
            case 3:
                turnLeft = false;
                turnRight = false;
                break;
            // Full stop: all four flags cleared and the walk animation paused for non-type-1
            // animals.
            case 4:
                turnLeft = false;
                turnRight = false;
                moveFront = false;
                moveBack = false;
                if (animalType != 1)
                {
                    anim.speed = 0;
                }
                break;
        }
    }

    /// <summary>
    /// Keeps one bubble at a time, placed above and to the side at scale 3 and turned 180 degrees
    /// from the animal's yaw; values 1 to 11 pick a sprite and any other value keeps the prefab's
    /// own sprite.
    /// </summary>
    public void SaySomething(int H)
    {
        if (transform.Find("dialog(Clone)") != null)
        {
            return;
        }

        gameObjectMensaje = Instantiate(prefabMensaje, transform.position, transform.rotation);
        gameObjectMensaje.transform.parent = transform;
        gameObjectMensaje.transform.localPosition = new Vector3(-1.5f, 2.5f, 0);
        gameObjectMensaje.transform.localScale = new Vector3(3, 3, 3);
        gameObjectMensaje.transform.rotation = Quaternion.Euler(gameObjectMensaje.transform.rotation.x, transform.localEulerAngles.y + 180, gameObjectMensaje.transform.rotation.z);
        switch (H)
        {
            case 1: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = yoloText; break;
            case 2: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = lolText; break;
            case 3: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = xdText; break;
            case 4: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = lloraText; break;
            case 5: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = wtfText; break;
            case 6: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = bravoText; break;
            case 7: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = ohohText; break;
            case 8: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = mateText; break;
            case 9: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = dudeText; break;
            case 10: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = howText; break;
            case 11: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = friendText; break;
        }
    }
    
    /// <summary>
    /// Ends invincibility after the wait; each InitMakeMeMortal call starts its own timer.
    /// </summary>
    private IEnumerator MakeMeMortalAgain(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        invincible = false;
    }

    private IEnumerator MakePoop()
    {
        // Waits four seconds, so the drop lands where the animal is by then.
        yield return new WaitForSeconds(4);

        // Placed behind the animal at 2.5 times its scale, e.g. scale 1 gives 2.5 units back, and
        // sized 1 + scale / 1.5, e.g. scale 1.5 gives 2.
        gameObjectPoop = PhotonNetwork.Instantiate("poop", transform.position + (transform.forward * 2.5f * -transform.localScale.x), transform.rotation, 0);
        float poopSize = 1 + transform.localScale.x / 1.5f;
        gameObjectPoop.transform.localScale = new Vector3(poopSize,poopSize,poopSize);
    }
    
    /// <summary>
    /// Sets invincibility now and schedules its end after waitTime seconds.
    /// </summary>
    public void InitMakeMeMortal(float waitTime)
    {
        invincible = true;
        StartCoroutine(MakeMeMortalAgain(waitTime));
    }

    /// <summary>
    /// Broadcast so every client ends the arco boost and removes its particles.
    /// </summary>
    public void SetNormalSpeed()
    {
        photonView.RPC("RPCSetNormalSpeed", PhotonTargets.All);
    }

    [PunRPC]
    public void RPCSetNormalSpeed()
    {
        // Live speeds return to the baseline last written by SetAnimalSpeed or a reset.
        fArco = false;
        speedFront = initialSpeedFront;
        speedTurn = initialSpeedTurn;
        if (transform.Find("arcoParticles(Clone)") != null)
        {
            Destroy(transform.Find("arcoParticles(Clone)").gameObject);
        }
    }

    // Stop losing health when leaving the veneno, (If we're master client)
    private void OnTriggerExit(Collider other)
    {
        // Gelatina damage is decided only on the master client.
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }

        // Leaving either gelatina tag cancels a waiting tick and allows a new one on re-entry.
        if (other.gameObject.CompareTag("gelatina") || other.gameObject.CompareTag("gelatinaMain"))
        {
            if (coroutineVeneno != null) { StopCoroutine(coroutineVeneno); }
            onCoolDownVeneno = true; 
        }
    }

    /// <summary>
    /// Called while colliding on the server. (If we're master client)
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerStay(Collider other)
    {
        // Runs each physics step while inside a trigger, but only the master client proceeds.
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }

        if (other.gameObject.CompareTag("gelatina") || other.gameObject.CompareTag("gelatinaMain"))
        { 
            // A tick starts only when not invincible and none is waiting; the gelatina owner's ID
            // is passed so a kill can be credited later.
            if (!invincible && onCoolDownVeneno) { coroutineVeneno = StartCoroutine(CoolDownVeneno(other.gameObject.tag, other.gameObject.GetPhotonView().ownerId)); }
        }
    }

    /// <summary>
    /// Decrease player size or kill
    /// </summary>
    /// <returns></returns>
    private IEnumerator CoolDownVeneno(string geliTag, int geliOwnerId)
    {
        // Marks a tick as waiting; after two seconds a level 0 animal dies and a larger one loses
        // a level, so a level 3 animal drops to 2, 1 and 0 at about 2, 4 and 6 seconds and dies at
        // about 8.
        onCoolDownVeneno = false;
        yield return new WaitForSeconds(2);
        if (countGrow == 0)
        {
            TriggerDeath(false);
            // Only gelatinaMain credits a kill to the owner of that gelatina.
            if (geliTag == "gelatinaMain")
            {
                mainPlayer.GetMainPlayerByPlayerID(geliOwnerId).AddKill(true);
            }
            ResetPlayer();
        }
        else
        {
            animalShrinksThis();
        }
        // Re-arms so the next OnTriggerStay can start another tick.
        onCoolDownVeneno = true;
    }


    private IEnumerator CoolDownMisil()
    {
        // Each weapon coroutine raises its flag for its cooldown time and then lowers it; the ones
        // below follow the same pattern.
        onCoolDownMisil = true;
        yield return new WaitForSeconds(coolDownMisil);
        onCoolDownMisil = false;
    }

    private IEnumerator CoolDownMina()
    {
        onCoolDownMina = true;
        yield return new WaitForSeconds(coolDownMina);
        onCoolDownMina = false;
    }

    private IEnumerator CoolDownSuper()
    {
        onCoolDownSuper = true;
        yield return new WaitForSeconds(coolDownSuper);
        onCoolDownSuper = false;
    }

    private IEnumerator CoolDownSaw()
    {
        onCoolDownSaw = true;
        yield return new WaitForSeconds(coolDownSaw);
        onCoolDownSaw = false;
    }

    private IEnumerator CoolDownAtomic()
    {
        onCoolDownAtomic = true;
        yield return new WaitForSeconds(coolDownAtomic);
        onCoolDownAtomic = false;
    }

    private IEnumerator CoolDownGela()
    {
        onCoolDownGela = true;
        yield return new WaitForSeconds(coolDownGela);
        onCoolDownGela = false;
    }

    private IEnumerator CoolDownEle()
    {
        onCoolDownEle = true;
        yield return new WaitForSeconds(coolDownEle);
        onCoolDownEle = false;
    }

    public void StartMakeMeNoKinematic()
    {
        // Releases a gelatina-held animal after 20 seconds.
        StartCoroutine(MakeMeNoKinematic(20));
    }
    private IEnumerator MakeMeNoKinematic(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

		// If we are not a child, we can make ourselves non-kinematic
		if (transform.parent == null) {
			// Releases only when the animal is no longer parented; a still-attached animal stays
			// held. The scale is made uniform from x and the rotation is flattened to yaw.
			Rigidbody.isKinematic = false;
			fGela = false;

			float size = transform.localScale.x;
			transform.localScale = new Vector3 (size, size, size);

			transform.rotation = Quaternion.Euler (0, transform.localEulerAngles.y, 0);
		}
    }

    public IEnumerator StopAnimator()
    {
        // Ends the type 1 run clip 0.4 seconds after a jump started it.
        yield return new WaitForSeconds(0.4f);
        anim.SetInteger("fRunAnima", 0);
    }

    protected override void AnimTransition()
    {
        // Resets the mesh child and rig to zero local rotation, with the mesh at y -1.1 and the
        // rig at the origin.
        transform.Find("mesh").localEulerAngles = new Vector3(0, 0, 0);
        gCurrentAnimalRig.transform.localEulerAngles = new Vector3(0, 0, 0);
        transform.Find("mesh").localPosition = new Vector3(0, -1.1f, 0);
        gCurrentAnimalRig.transform.localPosition = new Vector3(0, 0, 0);
    }

    public void DoGelatinaCollision(int parentViewID)
    {
        // Broadcasts the gelatina's view ID; only the owner acts on it.
        photonView.RPC("MasterDoGelatinaCollision", PhotonTargets.All, parentViewID);
    }

    [PunRPC]
    public void MasterDoGelatinaCollision(int parentViewID)
    {
        if (!photonView.isMine) return;

        // Ends any arco boost first so the zero speed set below is not overwritten by a later
        // restore from that boost.
        SetNormalSpeed();
        // Set our parent to the gelatina collider then move to his position
        if (transform.parent == null)
        {
            // Parents to the gelatina only if not already attached, then snaps to it and turns
            // kinematic so physics does not pull it away.
            transform.parent = PhotonView.Find(parentViewID).transform;
        }
        transform.position = transform.parent.position;
        Rigidbody.isKinematic = true;

        // With speed 0, no jumping and fGela set, landings and level changes cannot restore
        // movement until release; the bubble picks 4 to 7.
        speedFront = 0; fJump = false;
        fGela = true;
        SaySomething(UnityEngine.Random.Range(4, 8));

        // Fallback release after 20 seconds if no exit call arrives first.
        StartMakeMeNoKinematic();
    }

    public void DoGelatinaExit()
    {
        // Broadcast; only the owner detaches and restores physics.
        photonView.RPC("MasterDoGelatinaExit", PhotonTargets.All);
    }

    [PunRPC]
    public void MasterDoGelatinaExit()
    {
        if (!photonView.isMine) return;

        // Detaches through the base class before physics and speed come back, then keeps the scale
        // uniform from x.
        RPCDetatch();
        Rigidbody.isKinematic = false;
        SetNormalSpeed();
        fJump = true;
        fGela = false;
        float size = transform.localScale.x;
        transform.localScale = new Vector3(size, size, size);
    }

    public void DoEleCollision()
    {
        // Broadcast; only the owner applies the shrink.
        photonView.RPC("MasterDoEleCollision", PhotonTargets.All);
    }

    [PunRPC]
    public void MasterDoEleCollision()
    {
        if (!photonView.isMine) return;
        // Shrink and make invincible
        float preGrow = countGrow;
        // New level is round(level / 2) + 1, and Mathf.Round sends halves to the even number, e.g.
        // 10 gives 6 and 5 gives 3; animalShrinksThis then takes one more level, so 10 ends at 5.
        preGrow = Mathf.Round(preGrow / 2) + 1;
        countGrow = (int)preGrow;
        float size = 0.3f + 0.07f * preGrow;
        transform.localScale = new Vector3(size, size, size);
        SetNormalSpeed();
        CalculateLevel();
        animalShrinksThis();
        RPCInstantiate("blackHoleParticles", photonView.viewID);
        // Two seconds of invincibility after the shrink.
        InitMakeMeMortal(2);
    }
}
