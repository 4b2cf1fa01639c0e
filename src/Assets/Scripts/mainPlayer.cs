/*
 * Drives one networked player avatar in a Photon multiplayer arena. The avatar eats food and
 * smaller players to climb 63 levels (countGrow 0 to 62), and at each level CalculateLevel swaps
 * in a new animal rig, speed and jump rules. The owning client runs input, movement, the two-bar
 * food drain, weapon firing, collision handling by tag and death. Remote copies receive countGrow,
 * animation state, invincible, animalType and fActivarBomba through Serialize/Deserialize and tint
 * their rig in the synced player colour. Most public actions send a PhotonTargets.All RPC whose
 * Master* handler returns unless photonView.isMine, so only the owner changes its own state. A
 * life runs from ResetPlayer, which spawns the avatar and sets fPartidaActiva, to
 * TransitionResetPlayer, which parks it kinematic at (0, 2, 800).
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.Advertisements;

/// <summary>
/// Built on PhotonSyncedBehaviour, whose overridden hooks are OwnerUpdate, ClientUpdate,
/// OwnerTriggerEnter/Stay/Exit, Serialize, Deserialize and AnimTransition. The file's own guards
/// check photonView.isMine wherever owner-only behaviour matters.
/// </summary>
public class mainPlayer : PhotonSyncedBehaviour
{
    /// <summary>
    /// Cached in Start. Jump, ResetPlayer and MakeMeNoKinematic use it to clear velocity, apply
    /// jump impulses and toggle kinematic mode.
    /// </summary>
    private Rigidbody rb;

    public Text killsText;
    public Text deathsText;
    /// <summary>
    /// Mirrors the persistent PlayerPrefs key "cntDeaths". InitSecuenciaDeathPlayer reloads it
    /// before incrementing, so the stored value is the source of truth.
    /// </summary>
    public int cntDeaths;
    /// <summary>
    /// Seconds spent in an active match, accumulated in OwnerUpdate only while fPartidaActiva is
    /// true. Neither reset method clears it, so the truncated value saved at each death is the
    /// running total for the session.
    /// </summary>
    public float cntWastedTime;
    public Text wastedTimeText;
    public Text levelText;
    public Text animalText;
    public Text misilText;
    public Text bombText;
    public Text minaText;
    public Text superText;
    public Text boomeText;
    public Text sawText;
    public Text atomicText;
    public Text gelaText;
    public Text eleText;
    public Text captionText;
    public Text killedCaptionText;
    public Text ballText;
    public Text goldenText;
    private float cntForPourFood;

    private MapCanvasController miniMap;

    /// <summary>
    /// Backing field for countKills. Writing it directly skips the leaderboard refresh and the
    /// Photon custom-property update that the property setter performs.
    /// </summary>
    public int _countKills = 0;

    /// <summary>
    /// Kill counter whose setter has side effects. Every write, including countKills++, which reads
    /// and then sets, refreshes the leaderboard menu. On the owner it also publishes the value as
    /// the "kills" player custom property so other clients can rank this player.
    /// </summary>
    public int countKills
    {
        get
        {
            return _countKills;
        }
        set
        {
            _countKills = value;
            leaderboardMenu.Get().SetScores();

            // Only the owning client may set custom properties on PhotonNetwork.player, which is
            // the local player. Remote copies therefore only refresh the leaderboard locally.
            if (photonView.isMine)
            {
                PhotonPlayer localPlayer = PhotonNetwork.player;
                var hashtable = new ExitGames.Client.Photon.Hashtable();
                hashtable.Add("kills", value);
                localPlayer.SetCustomProperties(hashtable);
            }
        }
    }

    /// <summary>
    /// The locally owned instance, assigned in Start when photonView.isMine. CalculateMiniMapState
    /// on remote copies compares their level against it.
    /// </summary>
    public static mainPlayer MyPlayer { get; set; }
    
    public string playerName;

    public Text rankListText;
    public Text nameListText;
    public Text killsListText;

    public Text inputText;
    public Text placeholderText;
    public Text rankText;

    /// <summary>
    /// Current level, 0 to 62. Transform scale follows 0.30 + 0.07 × countGrow, so level 0 is 0.30
    /// and level 62 is 4.64. CalculateLevel picks rig, speeds and animalType from it, and Serialize
    /// sends it to remote copies.
    /// </summary>
    public int countGrow;
    /// <summary>
    /// Cooldown durations in seconds, all assigned in Start. Each matching CoolDown* coroutine
    /// holds its onCoolDown flag true for that long after a shot.
    /// </summary>
    public float coolDownMisil;
    public float coolDownMina;
    public float coolDownSuper;
    public float coolDownSaw;
    public float coolDownAtomic;
    public float coolDownGela;
    public float coolDownEle;
    /// <summary>
    /// True while the matching CoolDown* coroutine is waiting. Fire skips that weapon until it
    /// turns false.
    /// </summary>
    private bool onCoolDownMisil;
    private bool onCoolDownMina;
    private bool onCoolDownSuper;
    private bool onCoolDownSaw;
    private bool onCoolDownAtomic;
    private bool onCoolDownGela;
    private bool onCoolDownEle;
    /// <summary>
    /// Set true when a boomerang is thrown. It is public and no method in this class sets it back
    /// to false, so a second throw waits on whatever code clears it.
    /// </summary>
    public bool onCoolDownBoome;
    /// <summary>
    /// Blocks being eaten by bigger players and the gelatina timer in OwnerTriggerStay. It is set
    /// by the bomba logic, InitMakeMeMortal and MasterDoPowerup, and is streamed to remote copies.
    /// </summary>
    public bool invincible;
    public Mesh meshTemp;

    /// <summary>
    /// Gate for the jump button in FixedUpdate. Jump clears it, and landing, SetFlagJumpTrue (for
    /// flying types with jumps left) or leaving gelatina set it again.
    /// </summary>
    public bool fJump;
    /// <summary>
    /// True while the avatar is held by gelatina. While it is set, landing does not re-enable
    /// jumping and CalculateLevel does not apply new speeds.
    /// </summary>
    public bool fGela;
    /// <summary>
    /// Three materials for the animal rig. Index 0 is a Standard-shader copy of baseMat that
    /// ResetPlayer tints with playerColor. Indices 1 and 2 are loaded from Resources, and
    /// SpawnRigModel may swap them.
    /// </summary>
    public Material[] materiales;

    /// <summary>
    /// The food bars are read by position, not by fill. A bar is full at localPosition.x 0 and
    /// empty at −rect.width, and OwnerUpdate slides them left over time.
    /// </summary>
    public RectTransform foodBar1;
    public RectTransform foodBar2;
    /// <summary>
    /// False while the first food bar is draining. True once FoodBarGrows overflows bar 1, after
    /// which bar 2 drains until it empties and control returns to bar 1.
    /// </summary>
    public bool fBarra1LLena;
    public Image imgFoodBar1;
    public Image imgFoodBar2;
    /// <summary>
    /// Food in the same units as the bars' width. It ranges from 0 (bar 1 empty) to 2 × width (bar
    /// 2 full) and is used to pick the bar colours.
    /// </summary>
    public float currentFood;
    /// <summary>
    /// Width of bar 1, captured in Start. The colour interpolation in OwnerUpdate treats it as the
    /// full-scale value for each bar.
    /// </summary>
    public float maxFood1;
    /// <summary>
    /// True for the 7 seconds after bar 2 overflows. During that time bar 2 neither drains nor
    /// accepts more food.
    /// </summary>
    public bool fSuperVomito;

    /// <summary>
    /// UI strip that slides to x = −countGrow × 35 to show the level. SetLifeBarSize starts the
    /// slide and StopBarraVida snaps it into place.
    /// </summary>
    public RectTransform growBar;
    private Image growBarImage;
    public float minGrow;
    /// <summary>
    /// Level cap. The eating and heart pickups only grow the avatar while countGrow is below it,
    /// and animalGrows and animalGrowsTo clamp at 62 themselves.
    /// </summary>
    public float maxGrow;
    /// <summary>
    /// While true, OwnerUpdate eases the grow bar toward its target every frame. StopBarraVida
    /// clears it 0.5 s after the last SetLifeBarSize call.
    /// </summary>
    private bool fMoverBarraVida;
    private Coroutine coroutineDetenerBarraVida;

    public GameObject prefabSangreRoja;
    public GameObject prefabFantasma;
    public GameObject prefabVida;
    public GameObject prefabFoodSpawner;
    public GameObject prefabGuts;
    public GameObject prefabBloodSplat;
    /// <summary>
    /// Ammunition per weapon. MasterDoPowerup keeps only the picked type and zeroes the rest, so
    /// normally at most one is non-zero. Fire walks them in a fixed priority order.
    /// </summary>
    public int amountMisil;
    public int amountBomb;
    public int amountMina;
    public int amountSuper;
    public int amountSaw;
    public int amountAtomic;
    public int amountGela;
    public int amountEle;
    public int amountBoome;
    /// <summary>
    /// While true, OwnerUpdate inflates the bomba child each frame until it bursts and consumes one
    /// bomb. The flag is streamed so remote DoShieldCollision checks can see an active bomba.
    /// </summary>
    public bool fActivarBomba;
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
    public GameObject prefabBoome;
    private GameObject gEstrellitas;
    public GameObject prefabEstrellitas;
    public GameObject prefabMensaje;
    private GameObject gameObjectMensaje;
    public GameObject prefabCawTL;
    public GameObject prefabCorazonMenos;
    private GameObject gameObjectCorazonMenos;
    public GameObject prefabCorazonMas;
    private GameObject gameObjectCorazonMas;
    public GameObject prefabKillMas;
    private GameObject gameObjectKillMas;
    public GameObject prefabFoodMas;
    private GameObject gameObjectFoodMas;
    public GameObject prefabPoop;
    private GameObject gameObjectPoop;
    public GameObject prefabPowerUpBoome;
    private GameObject gameObjectSuperVomito;
    public GameObject prefabGelaSplash;
    public GameObject prefabVidaSpawner;

    /// <summary>
    /// initialSpeedFront and initialSpeedTurn are the base speeds for the current level, set by
    /// SetAnimalSpeed. speedFront and speedTurn are the live values that boosts and stuns overwrite
    /// and SetNormalSpeed restores.
    /// </summary>
    public float initialSpeedFront;
    public float speedFront;
    public float initialSpeedTurn;
    public float speedTurn;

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
    public Sprite emptyText;
    public Sprite friendText;

    public Sprite mapMarkerSpriteRed;
    public Sprite mapMarkerSpriteGreen;

    public Material baseMat;

    /// <summary>
    /// True means the low-food warning may fire. OwnerUpdate clears it after playing the alarm
    /// once, and FoodBarGrows or TransitionResetPlayer re-arm it.
    /// </summary>
    public bool fAlarma;
    private bool fBombaSound;
    /// <summary>
    /// True between ResetPlayer and TransitionResetPlayer. It gates food drain, timers, captions
    /// and background music changes.
    /// </summary>
    public bool fPartidaActiva = false;
    /// <summary>
    /// Deaths counted toward the next advertisement in HideKilledCaptionYield. It resets only after
    /// an ad is actually shown.
    /// </summary>
    public int cntForAd = 0;
    /// <summary>
    /// Seconds toward the next automatic poop. When it passes 170 it is reset to a random 0–159, so
    /// the following poop comes 11 to 170 seconds later.
    /// </summary>
    public float cntForPoop;
    private bool fEmptySound;
    private bool fFirstHeart;
    private bool fFirstWeapon;
    private bool fFirstAquatic;
    private bool fFirstShielded;
    private bool fFirstJumping;
    private bool fFirstFlying;
    /// <summary>
    /// Air jumps left for flying types (animalType 1). CalculateLevel sets both fields to the
    /// level's allowance, Jump consumes nExtraJump, and landing refills it from nMaxJump.
    /// </summary>
    public int nExtraJump = 0;
    public int nMaxJump = 0;

    /// <summary>
    /// Movement class set by CalculateLevel. 1 uses the air-jump and quarter-ground-speed rules and
    /// 4 jumps with a larger impulse. The level captions tie 2 to aquatic and 3 to shielded
    /// animals.
    /// </summary>
    public int animalType = 0;

    /// <summary>
    /// Set true in Start and after a death caption that shows no ad, and false in ResetPlayer.
    /// </summary>
    public bool fEnter;

    /// <summary>
    /// True means no gelatina timer is running and a new one may start. CoolDownVeneno clears it on
    /// entry and sets it back after its 2-second wait.
    /// </summary>
    private bool onCoolDownVeneno;
    public Coroutine coroutineVeneno;
    /// <summary>
    /// Tells OwnerUpdate to re-evaluate whether the bomba should be shown. It is set each frame the
    /// movement stick is held and after a bomba burst, and cleared once the check runs.
    /// </summary>
    public bool fCheckIfMoving;

    public GameObject prefabPuff;

    /// <summary>
    /// While true, OwnerUpdate dollies the detached camera backwards. TransitionResetPlayer sets it
    /// and StopCameraAnimation clears it after one second.
    /// </summary>
    private bool fCameraAnimation = false;
    public int cntBalls = 0;
    public int cntAchie2 = 0;

    /// <summary>
    /// Master-only seconds toward the next day phase. Every 150 s OwnerUpdate broadcasts
    /// ChangeTime.
    /// </summary>
    private float cntTime = 0;
    /// <summary>
    /// Day phase, 0, 1 or 2. ChangeTime advances 0→1→2→0, and music selection reads it to pick
    /// fondoSound1–3.
    /// </summary>
    public int dayTime = 0;
    public Material mNight;
    public Material mDay;
    public Material mSunset;

    /// <summary>
    /// True inside the hall area. It stops ChangeTime from starting phase music.
    /// </summary>
    private bool fHall = false;
    public bool fArco = false;
    public bool fStune = false;

    private Vector2 mousePos;
    private float moveH;
    private float moveV;
    private bool fPuffPrimeraVez;

    /// <summary>
    /// Colour applied to the rig each frame by ClientUpdate. The owner picks it at random in
    /// ResetPlayer, and other clients receive it through the "color" player property.
    /// </summary>
    private Color playerColor = Color.white;

    /// <summary>
    /// Runs before Start on every copy. It turns on rotation and scale syncing, hides all eight
    /// floating weapon icons, and makes the bomba child ignore the player's own collider so an
    /// inflating bomba never collides with its owner.
    /// </summary>
    void Awake()
    {
        ShouldSyncRotation = true;
        ShouldSyncScale = true;

        pMis.GetComponent<SpriteRenderer>().enabled = false;
        pMin.GetComponent<SpriteRenderer>().enabled = false;
        pSup.GetComponent<SpriteRenderer>().enabled = false;
        pSaw.GetComponent<SpriteRenderer>().enabled = false;
        pEle.GetComponent<SpriteRenderer>().enabled = false;
        pGel.GetComponent<SpriteRenderer>().enabled = false;
        pAto.GetComponent<SpriteRenderer>().enabled = false;
        pBoo.GetComponent<SpriteRenderer>().enabled = false;

        Physics.IgnoreCollision(transform.Find("bomba").GetComponent<Collider>(), GetComponent<Collider>());
    }

    // Use this for initialization
    void Start()
    {
        fHall = false;
        fPuffPrimeraVez = true;
        fMoverBarraVida = false;
        fOnGround = false;
        fOffGround = true;
        fArco = false;
        fStune = false;
        cntBalls = 0;
        cntTime = 0;
        dayTime = 0;
        fCameraAnimation = false;
        fEnter = true;

        nExtraJump = 0;
        nMaxJump = 0;

        cntForPoop = Random.Range(0, 160);
        fEmptySound = true;
        fPartidaActiva = false;
        fBombaSound = true;

        fBarra1LLena = false;

        // The HUD lookups below use GameObject.Find, which only returns active objects, so these
        // names must be active in the scene when the avatar spawns.
        foodBar1 = GameObject.Find("Food1").GetComponent<RectTransform>();
        foodBar2 = GameObject.Find("Food2").GetComponent<RectTransform>();
        growBar = GameObject.Find("Life").GetComponent<RectTransform>();
        
        growBarImage = GameObject.Find("backLife").GetComponent<Image>();
        imgFoodBar1 = GameObject.Find("Food1").GetComponent<Image>();
        imgFoodBar2 = GameObject.Find("Food2").GetComponent<Image>();

        killsText = GameObject.Find("kills").GetComponent<Text>();
        deathsText = GameObject.Find("deaths").GetComponent<Text>();
        wastedTimeText = GameObject.Find("wastedTime").GetComponent<Text>();
        levelText = GameObject.Find("levelText").GetComponent<Text>();
        animalText = GameObject.Find("animalText").GetComponent<Text>();
        misilText = GameObject.Find("misilText").GetComponent<Text>();
        minaText = GameObject.Find("minaText").GetComponent<Text>();
        superText = GameObject.Find("superText").GetComponent<Text>();
        boomeText = GameObject.Find("boomeText").GetComponent<Text>();
        sawText = GameObject.Find("sawText").GetComponent<Text>();
        atomicText = GameObject.Find("atomicText").GetComponent<Text>();
        gelaText = GameObject.Find("gelaText").GetComponent<Text>();
        eleText = GameObject.Find("eleText").GetComponent<Text>();
        bombText = GameObject.Find("bombText").GetComponent<Text>();
        captionText = GameObject.Find("captionText").GetComponent<Text>();
        killedCaptionText = GameObject.Find("killedCaptionText").GetComponent<Text>();
        ballText = GameObject.Find("ballText").GetComponent<Text>();

        rankListText = GameObject.Find("rankListText").GetComponent<Text>();
        nameListText = GameObject.Find("nameListText").GetComponent<Text>();
        killsListText = GameObject.Find("killsListText").GetComponent<Text>();
        inputText = GameObject.Find("inputText").GetComponent<Text>();
        placeholderText = GameObject.Find("placeholderText").GetComponent<Text>();
        rankText = GameObject.Find("rankText").GetComponent<Text>();
        goldenText = GameObject.Find("goldenText").GetComponent<Text>();

        rb = GetComponent<Rigidbody>();
        // Starts with bar 1 full, so currentFood equals one bar width.
        currentFood = foodBar1.rect.width;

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
        invincible = false;

        onCoolDownVeneno = true;
        fCheckIfMoving = true;

        maxFood1 = foodBar1.rect.width;

        minGrow = 0;
        maxGrow = 62;

        fJump = true;
        fGela = false;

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

        countKills = 0;
        countGrow = 0;

        speedFront = initialSpeedFront = 15;
        speedTurn = initialSpeedTurn = 60;

        fAlarma = true;

        materiales = new Material[3];
        // The loop body runs for index 0 only. Index 0 becomes a fresh Standard material with
        // normal-map and detail keywords, copying baseMat's properties, and is the only one later
        // tinted per player.
        for (int i = 0; i < 1; i++)
        {
            materiales[i] = new Material(Shader.Find("Standard"));
            materiales[i].EnableKeyword("_NORMALMAP");
            materiales[i].EnableKeyword("_DETAIL_MULX2");
            materiales[i].CopyPropertiesFromMaterial(baseMat);
        }
        materiales[1] = (Material)Resources.Load("Materials/1", typeof(Material));
        materiales[2] = (Material)Resources.Load("Materials/2", typeof(Material));

        // Applies the owner's colour and name if they were set before this object spawned, because
        // OnPhotonPlayerPropertiesChanged only reports later changes.
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            if (photonView.owner.ID == p.ID)
            {
                ApplyProperties(p.CustomProperties);
            }
        }

        // If the master is still in the setup phase, he won't be syncing up the time to the other players.
        // But the other players will need to sync eventually: 
        if(PhotonNetwork.room.CustomProperties.ContainsKey("lastDayTime") && !PhotonNetwork.isMasterClient)
        {
            ChangeTime((int)PhotonNetwork.room.CustomProperties["lastDayTime"]);
        }

        // The owner hides its own name label. Remote copies run ResetPlayer, whose non-owner part
        // only clears effects and hides the bomba before returning.
        if (photonView.isMine)
        {
            nameText.gameObject.SetActive(false);
        }
        else
        {
            GetComponent<mainPlayer>().ResetPlayer();
        }
        // Runs on every copy. It leaves the owner parked and fPartidaActiva false until
        // ResetPlayer is called, and CalculateLevel then builds the level-0 rig.
        GetComponent<mainPlayer>().TransitionResetPlayer();
        GetComponent<mainPlayer>().CalculateLevel();

        if (photonView.isMine)
        {
            MyPlayer = this;
        }

        // The owner drives the minimap's centre. Remote copies appear on it as markers that
        // CalculateMiniMapState recolours.
        if (photonView.isMine)
        {
            miniMap = GameObject.Find("MiniMap").GetComponent<MapCanvasController>();
            miniMap.playerTransform = this.transform;
        }
        else
        {
            GetComponent<MapMarker>().isActive = true;
        }
    
        GameObject.Find("sombra").SetActive(false);
    }

    /// <summary>
    /// When the owner's avatar is destroyed while the main camera is parented to it, the camera is
    /// unparented first so it is not destroyed with the avatar.
    /// </summary>
    void OnDestroy()
    {
        if (!photonView.isMine)
        {
            return;
        }

        if (Camera.main != null && Camera.main.transform.parent == this.transform)
        {
            Camera.main.transform.parent = null;
            Camera.main.enabled = true;
        }
    }

    /// <summary>
    /// Photon callback on room property changes. Non-master clients follow the master's day phase
    /// through "lastDayTime", and the master ignores it because it drives the phase itself.
    /// </summary>
    public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable props)
    {
        if(props == null)
        {
            return;
        }

        if(props.ContainsKey("lastDayTime") && !PhotonNetwork.isMasterClient)
        {
            ChangeTime((int)props["lastDayTime"]);
        }
    }

    /// <summary>
    /// Photon passes the changed player and the changed keys as a two-element array. Only changes
    /// for this view's owner are applied, and keys other than "color" and "name", such as "kills",
    /// are ignored by ApplyProperties.
    /// </summary>
    public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        PhotonPlayer changedPlayer = playerAndUpdatedProps[0] as PhotonPlayer;
        ExitGames.Client.Photon.Hashtable props = playerAndUpdatedProps[1] as ExitGames.Client.Photon.Hashtable;

        if (props == null)
        {
            return;
        }

        if (photonView.owner.ID == changedPlayer.ID)
        {
            ApplyProperties(props);
        }
    }

    /// <summary>
    /// The colour travels as a Vector3 produced by utils.MakeHSB in ResetPlayer and is turned back
    /// into a Color by utils.MakeColor. The name also updates the floating name label.
    /// </summary>
    private void ApplyProperties(ExitGames.Client.Photon.Hashtable props)
    {
        if (props.ContainsKey("color"))
        {
            playerColor = utils.MakeColor((Vector3)props["color"]);
        }

        if (props.ContainsKey("name"))
        {
            playerName = (string)props["name"];
            nameText.text = playerName;
        }
    }

    /// <summary>
    /// The write order here must match the read order in Deserialize exactly. Animator speed is
    /// reduced to a bool (exactly 1 or not), so remote copies only ever see speed 1 or 0.
    /// </summary>
    protected override void Serialize(PhotonStream stream)
    {
        stream.SendNext(countGrow);
        stream.SendNext(anim.speed == 1.0f);
        stream.SendNext(anim.GetInteger("fRunAnima") == 1);
        stream.SendNext(invincible);
        stream.SendNext(animalType);
        stream.SendNext(fActivarBomba);
    }

    protected override void Deserialize(PhotonStream stream)
    {
        // Keeps the previous level so the direction of change can pick the grow or shrink path.
        // Both paths rebuild the rig through CalculateLevel, and the grow path also plays the roll
        // animation.
        float oldCountGrow = countGrow;
        countGrow = (int)stream.ReceiveNext();

        if (countGrow > oldCountGrow)
        {
            GetComponent<mainPlayer>().animalGrowsTo(countGrow);
        }
        else if (countGrow < oldCountGrow)
        {
            GetComponent<mainPlayer>().animalShrinksTo(countGrow);
        }

        // Reads in the same order Serialize wrote.
        anim.speed             = (bool)stream.ReceiveNext() ? 1 : 0;
        anim.SetInteger("fRunAnima", (bool)stream.ReceiveNext() ? 1 : 0);
        invincible             = (bool)stream.ReceiveNext();
        animalType             = (int)stream.ReceiveNext();
        fActivarBomba          = (bool)stream.ReceiveNext();
    }

    /// <summary>
    /// Each frame, tints the first material of the current rig with playerColor. The MeshRenderer
    /// is checked first, which is what the level-0 rig uses in SpawnRigModel, and any other rig
    /// falls back to its SkinnedMeshRenderer.
    /// </summary>
    protected override void ClientUpdate()
    {
        MeshRenderer meshRenderer = gCurrentAnimalRig.GetComponentInChildren<MeshRenderer>();
        SkinnedMeshRenderer skinnedRenderer = gCurrentAnimalRig.GetComponentInChildren<SkinnedMeshRenderer>();

        if (meshRenderer != null)
        {
            meshRenderer.materials[0].color = playerColor;
        }
        else if (skinnedRenderer != null)
        {
            skinnedRenderer.materials[0].color = playerColor;
        }
    }

    /// <summary>
    /// Scaling goes through an RPC to every client, including this one, so all copies show the same
    /// bomba size and collider mode.
    /// </summary>
    private void AlterBombaScale(Vector3 scale, bool squish)
    {
        photonView.RPC("ClientAlterBombaScale", PhotonTargets.All, scale, squish);
    }

    [PunRPC]
    public void ClientAlterBombaScale(Vector3 scale, bool squish)
    {
        Transform bomba = transform.Find("bomba");
        // Below scale 1 the collider is a trigger, so the hidden 0.01 bomba does not physically
        // block. At scale 1 or more it becomes solid.
        bomba.GetComponent<Collider>().isTrigger = scale.x < 1;
        bomba.localScale = scale;

        if (squish)
        {
            transform.Find("bomba").GetComponent<Animation>().Play("squish");
        }
    }

    /// <summary>
    /// Owner-only per-frame logic, in this order: poop timer, fire input, bomba inflation and
    /// display, grow-bar easing, food drain and starvation, movement and walk animation, fall
    /// death, camera dolly, the master's day clock, and the stun counter.
    /// </summary>
    protected override void OwnerUpdate()
    {
        if (fPartidaActiva)
        {
            cntForPoop += Time.deltaTime;
            cntWastedTime += Time.deltaTime;
        }

        // Announces the poop, then MakePoop spawns it 4 seconds later.
        if (cntForPoop > 170)
        {
            cntForPoop = Random.Range(0, 160);
            WriteAndShowCaption("I feel it coming...", 4);
            StartCoroutine(MakePoop(4));
        }

		// Fire runs every frame the button is held. Each weapon's cooldown flag, not the button,
		// limits the rate.
		if (CrossPlatformInputManager.GetButton ("z"))
		{ Fire (); }

        // Inflating bomba: the player stays invincible, any running gelatina timer is stopped, and
        // the scale eases toward 3. For example, from scale 1 at 60 fps each frame closes about
        // 1.7% of the gap, so it reaches 2 in roughly 40 frames.
        if (fActivarBomba)
        {
            invincible = true;

            Transform bomba = transform.Find("bomba");
            AlterBombaScale(Vector3.Lerp(bomba.transform.localScale, new Vector3(3, 3, 3), Time.deltaTime), false);
            if (coroutineVeneno != null) { StopCoroutine(coroutineVeneno); onCoolDownVeneno = true; }

            // At scale 2 the bomba bursts: it shrinks back, one bomb is consumed, and
            // fCheckIfMoving is raised so the standing/moving display check runs again.
            if (bomba.transform.localScale.x >= 2)
            {
                fBombaSound = true;
                AlterBombaScale(new Vector3(0.01f, 0.01f, 0.01f), false);
                amountBomb--;
                invincible = false;
                bombText.text = "x" + amountBomb.ToString();
                fActivarBomba = false;
                fCheckIfMoving = true;
                GameObject.Find("bombaSound").GetComponent<AudioSource>().Stop();
            }
        }

        // With bombs in stock, the bomba shows at full size and grants invincibility while the
        // movement stick is released, and hides while moving. The check uses the previous frame's
        // fCheckIfMoving, so it fires on the first frame after the stick is let go.
        if (amountBomb > 0 && fCheckIfMoving)
        {
            fCheckIfMoving = false;

			if (!CrossPlatformInputManager.GetButton ("joy"))
			{
				if (!fActivarBomba)
                {
                    invincible = true;
                    AlterBombaScale(new Vector3(1, 1, 1), true);
                    GameObject.Find("miniEscudoSound").GetComponent<AudioSource>().Play();
                    if (coroutineVeneno != null) { StopCoroutine(coroutineVeneno); onCoolDownVeneno = true; };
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

        // Eases the grow bar toward −countGrow × 35. For example, level 10 targets x = −350,
        // covering about 2 × deltaTime of the remaining distance per frame.
        if (fMoverBarraVida)
        {
            growBar.localPosition = Vector3.Lerp(growBar.localPosition, new Vector3(-countGrow * 35, 0, 0), Time.deltaTime * 2);
        }

        if (fPartidaActiva)
        {
            if (!fBarra1LLena)
            {
                // Bar 1 loses 1.2 units per second, so a 200-wide bar lasts about 167 seconds
                // without food.
                foodBar1.localPosition = new Vector3(foodBar1.localPosition.x - 1.2f * Time.deltaTime, 0);
                currentFood = currentFood - 1.2f * Time.deltaTime;

                // Above half, the red channel goes from 255 at half to 0 at full (yellow to
                // green). Below half, the green channel goes from 255 at half to 0 at empty
                // (yellow to red). For example, width 200 and currentFood 150 gives MapValues(150,
                // 100, 200, 255, 0) = 127.5, cast to 127.
                if (foodBar1.localPosition.x > -foodBar1.rect.width / 2)
                {
                    imgFoodBar1.color = new Color32((byte)MapValues(currentFood, maxFood1 / 2, maxFood1, 255, 0), 255, 100, 255);
                }
                else
                {
                    imgFoodBar1.color = new Color32(255, (byte)MapValues(currentFood, 0, maxFood1 / 2, 0, 255), 100, 255);
                }
            }
            else
            {
                // Bar 2 drains faster, at 2.5 units per second, and is paused during super vomit.
                // Its colour uses food above one bar width, currentFood − width.
                if (!fSuperVomito)
                {
                    foodBar2.localPosition = new Vector3(foodBar2.localPosition.x - 2.5f * Time.deltaTime, 0);
                    currentFood = currentFood - 2.5f * Time.deltaTime;

                    if (foodBar2.localPosition.x > -foodBar2.rect.width / 2)
                    {
                        imgFoodBar2.color = new Color32(0, (byte)MapValues(currentFood - foodBar2.rect.width, maxFood1 / 2, maxFood1, 255, 0), 250, 255);
                    }
                    else
                    {
                        imgFoodBar2.color = new Color32(0, 200, (byte)MapValues(currentFood - foodBar2.rect.width, 0, maxFood1 / 2, 0, 255), 255);
                    }
                }

                // Once bar 2 is empty, draining returns to bar 1 and bar 2 is clamped at its empty
                // position.
                if (foodBar2.localPosition.x <= -foodBar2.rect.width)
                {
                    fBarra1LLena = false;
                    foodBar2.localPosition = new Vector3(-foodBar2.rect.width, 0);
                }
            }

            // Fires once when bar 1 has less than 20% left. FoodBarGrows re-arms it when food
            // climbs back above that mark.
            if (foodBar1.localPosition.x < -foodBar1.rect.width * 0.8f && fAlarma)
            {
                GameObject.Find("alarmaSound").GetComponent<AudioSource>().Play();
                fAlarma = false;
                WriteAndShowCaption("Honey hurry up, eat some animals or some sushi!", 5);
            }

            // Starvation death. It does not go through Die or InitSecuenciaDeathPlayer, so no food
            // drops and the persistent death count is unchanged. TransitionResetPlayer clears
            // fPartidaActiva, so this branch cannot repeat next frame.
            if (foodBar1.localPosition.x <= -foodBar1.rect.width)
            {
                photonView.RPC("DoGhost", PhotonTargets.All);
                GameObject.Find("alarmaSound").GetComponent<AudioSource>().Stop();
                GameObject.Find("muerteSound").GetComponent<AudioSource>().Play();
                StartCoroutine(GetComponent<mainPlayer>().ShowKilledCaptionYield("Death by starvation :("));
                GetComponent<mainPlayer>().TransitionResetPlayer();
            }
        }

		moveH = CrossPlatformInputManager.GetAxis ("Horizontal");
		moveV = CrossPlatformInputManager.GetAxis ("Vertical");
		// Horizontal input turns at speedTurn degrees per second and vertical input moves forward
		// at speedFront units per second, so stuns (speed 0) and boosts act through these two
		// fields.
		transform.Rotate (new Vector3 (0, moveH, 0) * Time.deltaTime * speedTurn);

        //to adjust glitched flying speed
        if (animalType == 1)
        {
            // Flying types on the ground move at a quarter of their speed. For example, the fly's
            // 19 becomes 4.75 units per second at full stick.
            if (fOnGround)
            {
                transform.Translate(new Vector3(0, 0, moveV) * Time.deltaTime * (speedFront / 4.0f));
            }
            else
            {
                transform.Translate(new Vector3(0, 0, moveV) * Time.deltaTime * speedFront);
            }
        }
        else
        {
            transform.Translate(new Vector3(0, 0, moveV) * Time.deltaTime * speedFront);
        }

		// Holding the stick marks the avatar as moving for the bomba check and, for non-flying
		// types on the ground, runs the walk animation.
		if (CrossPlatformInputManager.GetButton ("joy"))
		{
            fCheckIfMoving = true;

			if (animalType != 1)
			{
				if (fOnGround)
				{
					anim.SetInteger ("fRunAnima", 1);
					anim.speed = 1;
				}
			}
		}
		else if (CrossPlatformInputManager.GetButtonUp ("joy"))
		{
			// Releasing the stick freezes the walk pose, puffs dust if grounded and stops the
			// footstep sound.
			if (animalType != 1)
			{ anim.speed = 0; }

			if (fOnGround)
            {
                RPCInstantiate("explosionPuff", -1);
            }

			GameObject.Find ("initPasosSound").GetComponent<AudioSource> ().Stop ();
		}

        // The press frame starts the animation, and during a match the puff and footstep sound,
        // only when grounded.
        if (CrossPlatformInputManager.GetButtonDown("joy"))
        {
			if (animalType != 1)
			{
				if (fOnGround)
				{
					anim.speed = 1;
				}
			}

            if (fOnGround)
            {
                if (fPartidaActiva)
                {
                    RPCInstantiate("explosionPuff", -1);
                    GameObject.Find ("initPasosSound").GetComponent<AudioSource>().Play();
                }
            }
        }

        // Falling below y −160 kills the player. Like starvation, it skips the death counter and
        // food drop.
        if (transform.position.y < -160)
        {
            GameObject.Find("muerteSound").GetComponent<AudioSource>().Play();
            photonView.RPC("DoGhost", PhotonTargets.All);
            StartCoroutine(GetComponent<mainPlayer>().ShowKilledCaptionYield("Death by loss of perspective :("));
            GetComponent<mainPlayer>().TransitionResetPlayer();
        }

        // Pulls the camera 5 units back along its view each frame, eased by 4 × deltaTime. The
        // first StopCameraAnimation to finish, one second after the first frame, ends the dolly.
        if (fCameraAnimation)
        {
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, Camera.main.transform.position - Camera.main.transform.forward * 5, Time.deltaTime*4);
            StartCoroutine(StopCameraAnimation());
        }

        // Only the master runs the day clock. It broadcasts the current phase and every client
        // advances from it in ChangeTime.
        if (PhotonNetwork.isMasterClient)
        {
            cntTime += Time.deltaTime;
            if (cntTime > 150)
            {
                cntTime = 0;
                photonView.RPC("ChangeTime", PhotonTargets.All, dayTime);
            }
        }

        // The stun window: estrellitasTimer counts seconds since the last hit while a sequence is
        // open, and a 2-second gap without a hit closes the sequence and clears the count.
        if (coolDownEstrellitas)
        {
            estrellitasTimer += Time.deltaTime;
        }

        if (estrellitasTimer > 2)
        {
            cntForEstrellitas = 0;
            coolDownEstrellitas = false;
        }
        else
        {
            // A count of 2 means three hits, each within 2 s of the previous one. That stuns the
            // player: speeds drop to 0 for 4 seconds, stars appear on every client, and a stun
            // already running is restarted.
            if (cntForEstrellitas == 2)
            {
                GameObject.Find("pajaritosSound").GetComponent<AudioSource>().Stop();
                GameObject.Find("pajaritosSound").GetComponent<AudioSource>().Play();
                photonView.RPC("DoEstrellitas", PhotonTargets.All);

                if (stunCoroutine != null)
                {
                    StopCoroutine(stunCoroutine);
                }
                speedFront = 0;
                speedTurn = 0;
                fStune = true;
                stunCoroutine = StartCoroutine(SetNormalSpeedYield(4.0f));

                cntForEstrellitas = 0;
                coolDownEstrellitas = false;
            }
        }
    }

    /// <summary>
    /// Called for each shrink while not stunned. The first hit opens the window without counting
    /// and later hits increment the count, and every hit restarts the 2-second timer.
    /// </summary>
    private void CheckVerEstrellas()
    {
        estrellitasTimer = 0;
        if (coolDownEstrellitas)
        {
            cntForEstrellitas++;
        }
        else
        {
            coolDownEstrellitas = true;
        }
    }

    /// <summary>
    /// Spawns the star effect on every client, 3 × scale above the avatar with a random yaw. It is
    /// scaled with the avatar and parented so ResetPlayer can find it as "estrellitas(Clone)".
    /// </summary>
    [PunRPC]
    public void DoEstrellitas()
    {
        gEstrellitas = Instantiate(prefabEstrellitas, transform.position + new Vector3(0, 3 * transform.localScale.x, 0), Quaternion.Euler(0, Random.Range(0, 360), 0));
        gEstrellitas.transform.localScale = gEstrellitas.transform.localScale * transform.localScale.x;
        gEstrellitas.transform.parent = transform;
    }

    /// <summary>
    /// Jump input is read in the physics step on the owner only. Jump clears fJump on the owner, so
    /// one press cannot trigger a jump every step.
    /// </summary>
    void FixedUpdate()
    {
        if (!photonView.isMine)
        {
            return;
        }
        if (CrossPlatformInputManager.GetButton ("space") && fJump == true)
        {
            photonView.RPC("Jump", PhotonTargets.All);
        }
    }

    public bool fOnGround;
    public bool fOffGround;
    public Animator anim;
    public GameObject rigAnimations;
    private GameObject gCurrentAnimalRig;
    private GameObject loadedAnimal;
    private bool coolDownEstrellitas;
    private int cntForEstrellitas;
    private float estrellitasTimer;
    /// <summary>
    /// For flying types, re-enables jumping 0.4 s after each jump while air jumps remain and the
    /// player is not held in gelatina. For example, the fly with nMaxJump 3 gets three jumps,
    /// counting the one from the ground, before landing refills the count.
    /// </summary>
    public IEnumerator SetFlagJumpTrue()
    {
        yield return new WaitForSeconds(0.4f);
        if (!fGela && nExtraJump > 0)
        {
            fJump = true;
        }
        anim.SetInteger("fRunAnima", 0);
    }

    /// <summary>
    /// Credits a kill to this player from any client. The RPC reaches all copies, but only the
    /// owner's copy counts it.
    /// </summary>
    public void AddKill(bool playMisilSound = false)
    {
        photonView.RPC("MasterAddKill", PhotonTargets.All, playMisilSound);
    }

    /// <summary>
    /// Owner-side kill bookkeeping: kill particle, the counter (which publishes "kills"), HUD icon,
    /// text and a delayed cheer. The missile explosion sound plays when the kill came from
    /// gelatina.
    /// </summary>
    [PunRPC]
    public void MasterAddKill(bool playMisilSound)
    {
        if (!photonView.isMine)
        {
            return;
        }

        //display kill animation
        RPCInstantiate("killMasParticle", photonView.viewID);
        countKills++;
        GameObject.Find("killsIcon").GetComponent<Animation>().Play("uiKill");
        SetCountText();
        GameObject.Find("yesSound").GetComponent<AudioSource>().PlayDelayed(1.0f);
        if (playMisilSound)
        {
            GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
        }
    }

    public Transform pMis;
    public Transform pMin;
    public Transform pSup;
    public Transform pEle;
    public Transform pGel;
    public Transform pSaw;
    public Transform pAto;
    public Transform pBoo;

    public Text nameText;
    private Coroutine stunCoroutine;
    private Coroutine arcoCoroutine;

    /// <summary>
    /// Increments the persistent golden-burger count in PlayerPrefs and refreshes its HUD counter.
    /// It is called for golden pickups and for each super vomit.
    /// </summary>
    public void DoGoldenBurger()
    {
        int goldenCnt = PlayerPrefs.GetInt("golden");
        goldenCnt++;
        PlayerPrefs.SetInt("golden", goldenCnt);

        GameObject.Find("goldenText").GetComponent<Text>().text = "X" + goldenCnt.ToString();
        GameObject.Find("goldenUiIcon").GetComponent<Animation>().Play("uiKill");
    }

    /// <summary>
    /// Starts this player's death on every client. With claimKill, the local client's own player is
    /// credited unless it is the victim itself.
    /// </summary>
    public void TriggerDeath(string deathReason, bool claimKill, bool doGuts = true, bool doFood = true)
    {
        if (claimKill)
        {
            mainPlayer killer = GetMainPlayerByPlayerID(PhotonNetwork.player.ID);
            if (killer != this)
            {
                killer.AddKill();
            }
        }

        photonView.RPC("Die", PhotonTargets.All, deathReason, doGuts, doFood);
    }

    /// <summary>
    /// Runs on every client. The master spawns four food scene objects scattered within ±3 units in
    /// x and z, each with a random sprite index, plus one vida at the death point. Every copy shows
    /// the ghost and optional gore, and the owner then runs its death sequence and parks.
    /// </summary>
    [PunRPC]
    public void Die(string deathReason, bool doGuts = true, bool doFood = true)
    {
        if (PhotonNetwork.isMasterClient && doFood)
        {
            for (int i = 0; i < 4; ++i)
            {
                int spriteIndex = Random.Range(0, mainGame.NumFoodSprites);
                PhotonNetwork.InstantiateSceneObject("food", new Vector3(transform.position.x - Random.Range(-3f, 3f), transform.position.y, transform.position.z - Random.Range(-3f, 3f)), Quaternion.identity, 0, new object[] { spriteIndex });
            }
            PhotonNetwork.InstantiateSceneObject("vida", transform.position, Quaternion.Euler(0, 0, 0), 0, null);
        }

        // Show guts
        if (doGuts)
        {
            // The blood splat is only placed when the avatar is near the floor, below y 3, and it
            // is laid flat at y 0.1.
            if (transform.position.y < 3)
            {
                Instantiate(prefabBloodSplat, new Vector3(transform.position.x, 0.1f, transform.position.z), Quaternion.Euler(90, transform.rotation.y, 0));
            }

            Instantiate(prefabSangreRoja, transform.position, Quaternion.Euler(-90, 0, 0));
            Instantiate(prefabGuts, transform.position, Quaternion.Euler(-90, 0, 0));
        }
        Instantiate(prefabFantasma, transform.position, Quaternion.Euler(0, 0, 0));

        // Only do local stuff if this is the player that was killed.
        if (photonView.isMine)
        {
            if (doGuts)
            {
                GameObject.Find("explosionMisilSound").GetComponent<AudioSource>().Play();
            }
            GameObject.Find("muerteSound").GetComponent<AudioSource>().Play();
            InitSecuenciaDeathPlayer(deathReason);
            TransitionResetPlayer();
        }
    }

	/// <summary>
	/// Runs on every client. Only the owner applies physics, and every copy plays the squish unless
	/// it is already playing.
	/// </summary>
	[PunRPC]
	public void Jump()
	{
        if (photonView.isMine)
        {
            fJump = false;

            if (animalType == 1)
            {
                anim.SetInteger("fRunAnima", 1);

                nExtraJump--;
                StartCoroutine(SetFlagJumpTrue());
            }

            Vector3 vecForAndar;

            // animalType 4 jumps with an impulse of 30 instead of 16.
            if (animalType == 4)
            {
                vecForAndar = new Vector3(0f, 30f, 0f);
            }
            else
            {
                vecForAndar = new Vector3(0f, 16f, 0f);
            }

            // Clearing velocity first makes each jump the same height regardless of current fall
            // speed, which matters for chained air jumps.
            rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
            rb.AddForce(vecForAndar, ForceMode.Impulse);
            GameObject.Find("jumpSound").GetComponent<AudioSource>().Play();
        }

        if (!transform.Find("mesh").GetComponent<Animation>().isPlaying)
        {
            transform.Find("mesh").GetComponent<Animation>().Play("squish");
        }
	}

	/// <summary>
	/// Landing feedback on every client: squish if idle, plus a dust puff.
	/// </summary>
	[PunRPC]
	public void Land()
	{
        if (!transform.Find("mesh").GetComponent<Animation>().isPlaying)
        {
            transform.Find("mesh").GetComponent<Animation>().Play("squish");
        }

        RPCInstantiate("explosionPuff", -1);
    }

    /// <summary>
    /// Uses the first stocked weapon in this order: misil, gela, ele, atomic, mina, super,
    /// boomerang, saw, bomb. With nothing in stock it plays an empty cue at most once per second.
    /// Projectiles are PhotonNetwork-instantiated above the avatar and pushed with a local-space
    /// impulse.
    /// </summary>
    private void Fire()
    {
        if (amountMisil > 0)
        {
            //misil
            if (!onCoolDownMisil)
            {
                StartCoroutine(CoolDownMisil());

                // Spawn height grows with scale so the missile clears larger bodies.
                gameObjectMisil = PhotonNetwork.Instantiate("misilMain", new Vector3(transform.position.x, transform.position.y + transform.localScale.y + 2, transform.position.z), transform.rotation, 0);
                gameObjectMisil.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 1, 43), ForceMode.Impulse);

                amountMisil--;
                misilText.text = "x" + amountMisil.ToString();
                GameObject.Find("misilSound").GetComponent<AudioSource>().Play();
            }
        }
        else if (amountGela > 0)
        {
            //gela
            if (!onCoolDownGela)
            {
                StartCoroutine(CoolDownGela());

                gameObjectGela = PhotonNetwork.Instantiate("gelatinaMain", new Vector3(transform.position.x, transform.position.y + 2 + 1.5f * transform.localScale.y, transform.position.z), transform.rotation, 0);
                gameObjectGela.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 4, 45), ForceMode.Impulse);

                amountGela--;
                gelaText.text = "x" + amountGela.ToString();
                GameObject.Find("gelatinaSound").GetComponent<AudioSource>().Play();
            }
        }
        else if (amountEle > 0)
        {
            //electric
            if (!onCoolDownEle)
            {
                StartCoroutine(CoolDownEle());

                gameObjectEle = PhotonNetwork.Instantiate("electricFieldMain", transform.position, transform.rotation, 0);
                gameObjectEle.transform.parent = transform;

                amountEle--;
                eleText.text = "x" + amountEle.ToString();
                GameObject.Find("eleSound").GetComponent<AudioSource>().Play();
            }
        }
        else if (amountAtomic > 0)
        {
            //atomic misil
            if (!onCoolDownAtomic)
            {
                StartCoroutine(CoolDownAtomic());

                gameObjectAtomic = PhotonNetwork.Instantiate("atomicMain", new Vector3(transform.position.x, transform.position.y + 1 + 1.5f * transform.localScale.y, transform.position.z), transform.rotation, 0);
                gameObjectAtomic.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 35, 16), ForceMode.Impulse);

                amountAtomic--;
                atomicText.text = "x" + amountAtomic.ToString();
                GameObject.Find("atoMisilSound").GetComponent<AudioSource>().Play();
            }
        }
        else if (amountMina > 0)
        {
            //mina
            if (!onCoolDownMina)
            {
                StartCoroutine(CoolDownMina());

                gameObjectMina = PhotonNetwork.Instantiate("minaMain", new Vector3(transform.position.x, transform.position.y + 1 + 1.5f * transform.localScale.y, transform.position.z), transform.rotation, 0);
                gameObjectMina.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 0, -4), ForceMode.Impulse);

                amountMina--;
                minaText.text = "x" + amountMina.ToString();
                GameObject.Find("minaSound").GetComponent<AudioSource>().Play();
            }
        }

        else if (amountSuper > 0)
        {
            //super misil
            if (!onCoolDownSuper)
            {
                StartCoroutine(CoolDownSuper());
                // The super shot gives 0.5 s of invincibility and, below, a −20 backward recoil on
                // the player.
                GetComponent<mainPlayer>().InitMakeMeMortal(0.5f);

                gameObjectSuper = PhotonNetwork.Instantiate("misilSuperMain", new Vector3(transform.position.x, transform.position.y + 4 + 1.5f * transform.localScale.x, transform.position.z), transform.rotation, 0);
                gameObjectSuper.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 0, 50), ForceMode.Impulse);

                amountSuper--;
                superText.text = "x" + amountSuper.ToString();
                GameObject.Find("superSound").GetComponent<AudioSource>().Play();
                GetComponent<Rigidbody>().AddRelativeForce(new Vector3(0, 0, -20), ForceMode.Impulse);
            }
        }

        else if (amountBoome == 1)
        {
            //boomerang
            if (!onCoolDownBoome)
            {
                // The boomerang is not consumed here. amountBoome stays 1, and only
                // onCoolDownBoome blocks another throw.
                onCoolDownBoome = true;
                PhotonNetwork.Instantiate("boomerangMain", transform.position, transform.rotation, 0);
                GameObject.Find("boomeSound").GetComponent<AudioSource>().Play();
            }
        }

        else if (amountSaw > 0)
        {
            //saw
            if (!onCoolDownSaw)
            {
                StartCoroutine(CoolDownSaw());
                GetComponent<mainPlayer>().InitMakeMeMortal(0.5f);

                // Saws spread in eight directions: straight ahead, ±45°, ±90°, ±135° from the
                // loop, and 180° behind.
                var vecForAndar = new Vector3(0, 0, 10);

                gameObjectSaw = PhotonNetwork.Instantiate("sawMain", new Vector3(transform.position.x, transform.position.y + 4 * transform.localScale.y, transform.position.z), transform.rotation, 0);
                gameObjectSaw.GetComponent<Rigidbody>().AddRelativeForce(vecForAndar, ForceMode.Impulse);

                for (int i = 1; i < 4; ++i)
                {
                    gameObjectSaw = PhotonNetwork.Instantiate("sawMain", new Vector3(transform.position.x, transform.position.y + 4 * transform.localScale.y, transform.position.z), Quaternion.Euler(transform.rotation.x, transform.localEulerAngles.y + i * 45, transform.rotation.z), 0);
                    gameObjectSaw.GetComponent<Rigidbody>().AddRelativeForce(vecForAndar, ForceMode.Impulse);
                    gameObjectSaw = PhotonNetwork.Instantiate("sawMain", new Vector3(transform.position.x, transform.position.y + 4 * transform.localScale.y, transform.position.z), Quaternion.Euler(transform.rotation.x, transform.localEulerAngles.y - i * 45, transform.rotation.z), 0);
                    gameObjectSaw.GetComponent<Rigidbody>().AddRelativeForce(vecForAndar, ForceMode.Impulse);
                }
                gameObjectSaw = PhotonNetwork.Instantiate("sawMain", new Vector3(transform.position.x, transform.position.y + 4 * transform.localScale.y, transform.position.z), Quaternion.Euler(transform.rotation.x, transform.localEulerAngles.y - 180, transform.rotation.z), 0);
                gameObjectSaw.GetComponent<Rigidbody>().AddRelativeForce(vecForAndar, ForceMode.Impulse);

                amountSaw--;
                sawText.text = "x" + amountSaw.ToString();
                GameObject.Find("sawSound").GetComponent<AudioSource>().Play();
            }
        }

        else if (amountBomb > 0)
        {
            //bomb
            fActivarBomba = true;
            // A bomb is not fired here. Setting fActivarBomba hands over to OwnerUpdate's
            // inflation, and the bomb sound plays once per bomb until the burst resets
            // fBombaSound.
            if (fBombaSound)
            {
                GameObject.Find("bombaSound").GetComponent<AudioSource>().Play();
                fBombaSound = false;
            }
        }
        else if (fEmptySound)
        {
            // Speech bubble 12 and the empty sound, then a one-second wait before the cue can play
            // again.
            GameObject.Find("emptySound").GetComponent<AudioSource>().Play();
            GetComponent<mainPlayer>().SaySomething(12);
            fEmptySound = false;
            StartCoroutine(FlagEmptySoundYield());
        }

		// Bombs are not part of this sum, so the floating icon is hidden once the listed weapons
		// run out even while bombs remain.
		if (amountMisil + amountMina + amountSuper + amountSaw + amountEle + amountGela + amountAtomic + amountBoome < 1)
		{
            photonView.RPC("HideWeaponIcon", PhotonTargets.All);
		}
    }

    /// <summary>
    /// Runs on every client and hides all eight floating weapon icons over the avatar.
    /// </summary>
    [PunRPC]
    public void HideWeaponIcon()
    {
        pMis.GetComponent<SpriteRenderer>().enabled = false;
        pMin.GetComponent<SpriteRenderer>().enabled = false;
        pSup.GetComponent<SpriteRenderer>().enabled = false;
        pSaw.GetComponent<SpriteRenderer>().enabled = false;
        pEle.GetComponent<SpriteRenderer>().enabled = false;
        pGel.GetComponent<SpriteRenderer>().enabled = false;
        pAto.GetComponent<SpriteRenderer>().enabled = false;
        pBoo.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// While inside gelatina and not invincible, starts a 2-second timer in CoolDownVeneno. The
    /// ready flag prevents overlapping timers, so staying inside costs one step every 2 seconds or
    /// so.
    /// </summary>
    protected override void OwnerTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "gelatina" || other.gameObject.tag == "gelatinaMain")
        {
            if (!invincible)
            {
                if (onCoolDownVeneno)
                {
                    coroutineVeneno = StartCoroutine(CoolDownVeneno(other.gameObject));
                }
            }
        }
    }

    /// <summary>
    /// Leaving a surface updates grounding and freezes the walk pose for non-flying types. Raised
    /// surfaces only clear fOnGround when fOffGround shows the avatar is not also on real ground.
    /// Leaving gelatina cancels its timer.
    /// </summary>
    protected override void OwnerTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "base")
        {
            GetComponent<mainPlayer>().SaySomething(Random.Range(1, 5));
            // Bubble 1–4 (Random.Range(int, int) excludes its upper bound).
            if (fOffGround)
            {
                fOnGround = false;
            }

			if (animalType != 1)
			{
				anim.speed = 0;
				anim.SetInteger ("fRunAnima", 1);
			}
        }
        else if (other.gameObject.tag == "aplastador" || other.gameObject.tag == "vacaTL" || other.gameObject.tag == "super")
        {
            if (fOffGround)
            {
                fOnGround = false;
            }

			if (animalType != 1)
			{
				anim.speed = 0;
				anim.SetInteger ("fRunAnima", 1);
			}
        }
        else if (other.gameObject.tag == "ground")
        {
            // Real ground sets both flags, so later exits from raised surfaces may clear
            // fOnGround.
            fOnGround = false;
            fOffGround = true;

            if (animalType != 1)
            {
                anim.speed = 0;
                anim.SetInteger("fRunAnima", 1);
            }
        }
        else if (other.gameObject.tag == "gelatina" || other.gameObject.tag == "gelatinaMain")
        {
            // Cancelling the timer and setting the ready flag lets a fresh 2-second wait start on
            // re-entry.
            if (coroutineVeneno != null) { StopCoroutine(coroutineVeneno); };
            onCoolDownVeneno = true;
        }
    }

    /// <summary>
    /// A consumable heart: destroyed over the network, grows one level below the cap, and shows the
    /// tutorial caption once per life.
    /// </summary>
    void DoVidaCollision(Collider other)
    {
        other.GetComponent<vida>().RPCDestroy();

        if (countGrow < maxGrow)
        {
            gameObjectCorazonMas = Instantiate(prefabCorazonMas, transform.position, Quaternion.Euler(0, 0, 0));
            gameObjectCorazonMas.transform.parent = transform;
            animalGrows();
            GameObject.Find("masSound").GetComponent<AudioSource>().Play();
            GameObject.Find("growSound").GetComponent<AudioSource>().Play();
        }

        if (fFirstHeart)
        {
            WriteAndShowCaption("Hearts makes you grow. Now you can eat smaller animals!", 7);
            fFirstHeart = false;
        }
    }

    void DoVidaPermanentCollision(Collider other)
    {
        // Permanent hearts are not destroyed but moved to a random point within ±60 in x and z and
        // 100–200 units up.
        other.GetComponent<vidaPermanent>().AlterTransform(new Vector3(Random.Range(-60f, 60f), Random.Range(100f, 200f), Random.Range(-60f, 60f)), Quaternion.identity);

        if (countGrow < maxGrow)
        {
            gameObjectCorazonMas = Instantiate(prefabCorazonMas, transform.position, Quaternion.Euler(0, 0, 0));
            gameObjectCorazonMas.transform.parent = transform;
            animalGrows();
            GameObject.Find("masSound").GetComponent<AudioSource>().Play();
            GameObject.Find("growSound").GetComponent<AudioSource>().Play();
        }

        if (fFirstHeart)
        {
            WriteAndShowCaption("Hearts makes you grow. Now you can eat smaller animals!", 7);
            fFirstHeart = false;
        }
    }

    /// <summary>
    /// Moves this pickup to (0, 800, 0) and jumps straight to level 62.
    /// </summary>
    void DoVidaAzulCollision(Collider other)
    {
        other.GetComponent<vidaAzul>().AlterTransform(new Vector3(0, 800, 0), Quaternion.identity);
        animalGrowsTo(62);
        GameObject.Find("masSound").GetComponent<AudioSource>().Play();
        GameObject.Find("growSound").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Only shows the first-pickup tutorial once per life.
    /// </summary>
    void DoWeaponCollision(Collider other)
    {
        if (fFirstWeapon)
        {
            WriteAndShowCaption("You've just got a power-up. Press 'L' to use it!", 7);
            fFirstWeapon = false;
        }
    }

    void DoInodoroCollision(Collider other)
    {
        RedeemTurd();
        SaySomething(7);
    }

    void DoBloodSplatCollision(Collider other)
    {
        RPCInstantiate("explosionSangreRoja", -1);
        GameObject.Find("poopSound").GetComponent<AudioSource>().Play();
        WriteAndShowCaption("Smells funny...", 7);
    }

    /// <summary>
    /// Contact with a "mar" object kills the player with a splash effect, outside Die, so no food
    /// drops.
    /// </summary>
    void DoMarCollision(Collider other)
    {
        GameObject.Find("muerteSound").GetComponent<AudioSource>().Play();
        photonView.RPC("DoGhost", PhotonTargets.All);

        PhotonNetwork.Instantiate("explosionGelaSplash", new Vector3(transform.position.x, transform.position.y + 3, transform.position.z), transform.rotation, 0);
        StartCoroutine(ShowKilledCaptionYield("Absorbed by a medium size pink hyper cubic ocean :("));
        GetComponent<mainPlayer>().TransitionResetPlayer();
    }

    /// <summary>
    /// Landing on any walkable tag: re-enables jumping and grounding unless held in gelatina, plays
    /// the landing feedback everywhere, and refills air jumps.
    /// </summary>
    void DoLandCollision(Collider other)
    {
        GameObject.Find("landedSound").GetComponent<AudioSource>().Play();

        // If the stick is still held on touchdown, walking resumes at once.
        if (animalType != 1 && CrossPlatformInputManager.GetButton("joy"))
        {
            anim.speed = 1;
        }

        if (!fGela)
        {
            fJump = true;
            fOnGround = true;
        }

        photonView.RPC("Land", PhotonTargets.All);
        nExtraJump = nMaxJump;
    }

    /// <summary>
    /// Knocks the player away from the box with force 50 + countGrow. For example, level 10 is
    /// pushed with 60.
    /// </summary>
    void DoBoomeBoxCollision(Collider other)
    {
        Vector3 dir = transform.position - other.transform.position;
        GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * (50 + countGrow));

        if (photonView.isMine)
        {
            GameObject.Find("miniEscudoSound").GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// The touched collider's parent owns the bomba. The player is only pushed when that owner is
    /// actively inflating it (fActivarBomba), for AI-tagged "player" owners and human "mainPlayer"
    /// owners alike.
    /// </summary>
    void DoShieldCollision(Collider other)
    {
        if (other.transform.parent.tag == "player")
        {
            PhotonView shieldOwnerView = other.transform.parent.gameObject.GetPhotonView();
            if (shieldOwnerView.GetComponentInParent<player>().fActivarBomba)
            {
                Vector3 dir = transform.position - other.transform.position;
                GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * (50 + countGrow));

                if (photonView.isMine)
                {
                    GameObject.Find("miniEscudoSound").GetComponent<AudioSource>().Play();
                }
            }
        }
        else if (other.transform.parent.tag == "mainPlayer")
        {
            PhotonView shieldOwnerView = other.transform.parent.gameObject.GetPhotonView();

            if (shieldOwnerView.GetComponent<mainPlayer>().fActivarBomba)
            {
                Debug.Log("inside doshieldCollision-mainplayer-factivarbomba");
                Vector3 dir = transform.position - other.transform.position;
                GetComponent<PhotonSyncedBehaviour>().AddForce(dir.normalized * (50 + countGrow));

                if (photonView.isMine)
                {
                    GameObject.Find("miniEscudoSound").GetComponent<AudioSource>().Play();
                }
            }
        }
    }

    /// <summary>
    /// Food is worth 60 (food2) or 25 (food1), reduced by (countGrow + 1) percent. For example,
    /// level 9 eating food1 gains 25 − 25 × 0.10 = 22.5.
    /// </summary>
    void DoFoodCollision(Collider other, bool bigFood)
    {
        other.GetComponent<food>().RPCDestroy();

        int growFood = bigFood ? 60 : 25;

        FoodBarGrows(growFood - (growFood * ((countGrow + 1) / 100.0f)));

        GameObject.Find("foodIcon").GetComponent<Animation>().Play("uiKill");
        RPCInstantiate("masFoodParticle", photonView.viewID);
        GameObject.Find("foodSound").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// The permanent food is moved to a random point within ±40 in x and z and 100–200 units up
    /// instead of being destroyed.
    /// </summary>
    void DoFoodPermanentCollision(Collider other)
    {
        other.GetComponent<foodPermanent>().AlterTransform(new Vector3(Random.Range(-40f, 40f), Random.Range(100f, 200f), Random.Range(-40f, 40f)), Quaternion.identity);

        int growFood = 25;
        FoodBarGrows(growFood - (growFood * ((countGrow + 1) / 100.0f)));

        GameObject.Find("foodIcon").GetComponent<Animation>().Play("uiKill");
        RPCInstantiate("masFoodParticle", photonView.viewID);
        GameObject.Find("foodSound").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Moved within ±80 in x and z at height 1–100, and also bumps the persistent golden counter.
    /// </summary>
    void DoGoldenBurgerCollision(Collider other)
    {
        other.GetComponent<goldenBurgerPermanent>().AlterTransform(new Vector3(Random.Range(-80f, 80f), Random.Range(1f, 100f), Random.Range(-80f, 80f)), Quaternion.identity);
        DoGoldenBurger();

        int growFood = 25;
        FoodBarGrows(growFood - (growFood * ((countGrow + 1) / 100.0f)));

        GameObject.Find("foodIcon").GetComponent<Animation>().Play("uiKill");
        RPCInstantiate("masFoodParticle", photonView.viewID);
        GameObject.Find("goldenSound").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Handles contact with an AI animal from this player's side. Bigger and the AI not invincible:
    /// eat it. Equal: a speech bubble. Smaller and this player not invincible: be eaten locally.
    /// Any other case with an invincible AI: a caption.
    /// </summary>
    void DoAIPlayerCollision(Collider other)
    {
        if (!fGela)
        {
            fJump = true;
        }

        player aiPlayer = other.gameObject.GetComponent<player>();
        if (countGrow > aiPlayer.countGrow && !aiPlayer.invincible)
        {
            countKills++;
            GameObject.Find("killsIcon").GetComponent<Animation>().Play("uiKill");
            // Food gain is 100 ÷ ((levels apart + 1) ÷ 2.5), equal to 250 ÷ (gap + 1). For
            // example, level 10 eating level 4 gives 250 ÷ 7 ≈ 35.7, so closer matches feed more.
            float growFood = (countGrow - other.gameObject.GetComponent<player>().countGrow + 1) / 2.5f;
            FoodBarGrows(100/growFood);
            GameObject.Find("foodIcon").GetComponent<Animation>().Play("uiKill");
            RPCInstantiate("killMasParticle", photonView.viewID);
            RPCInstantiate("fantasmaParticles", -1);
            GameObject.Find("growSound").GetComponent<AudioSource>().Play();
            GameObject.Find("muerdeSound").GetComponent<AudioSource>().Play();
            GameObject.Find("yesSound").GetComponent<AudioSource>().PlayDelayed(1.0f);
            if (countGrow < maxGrow)
            {
                // Grows by half the victim's level, rounded up, plus one. Level 10 eating level 4
                // reaches 10 + 2 + 1 = 13, and animalGrowsTo clamps above 62.
                animalGrowsTo(countGrow + (int)Mathf.Ceil(aiPlayer.countGrow / 2f) + 1);
                RPCInstantiate("masCorazonParticle", photonView.viewID);
                RPCInstantiate("masFoodParticle", photonView.viewID);
            }
            else
            {
                RPCInstantiate("masFoodParticle", photonView.viewID);
            }
            // The AI is reset directly rather than killed through an RPC.
            aiPlayer.ResetPlayer();
            SaySomething(Random.Range(1, 4));
        }
        else if(countGrow == aiPlayer.countGrow)
        {
            SaySomething(Random.Range(8, 12));
        }
        else if (countGrow < aiPlayer.countGrow && !invincible)
        {
            RPCInstantiate("fantasmaParticles", -1);
            GameObject.Find("muerteSound").GetComponent<AudioSource>().Play();
            // Being eaten by an AI is handled locally with the death sequence and park, with no
            // Die RPC and no food drop. The AI grows by half this player's level, rounded up, plus
            // one.
            InitSecuenciaDeathPlayer("Eaten by " + aiPlayer.animalName + " :(");
            
            if (aiPlayer.countGrow < aiPlayer.maxGrow)
            {
                aiPlayer.animalGrowsTo(aiPlayer.countGrow + Mathf.Ceil(countGrow / 2f) + 1);
            }

            TransitionResetPlayer();
            SaySomething(Random.Range(1, 4));
        }

        else if (aiPlayer.invincible)
        {
            // Also reached when this player is bigger but the AI is invincible.
            WriteAndShowCaption("Cool down bro! What's the rush?", 7);
        }
    }

    /// <summary>
    /// Only the bigger player's client resolves a meeting, and the smaller side does nothing here.
    /// With equal levels each side just shows a bubble.
    /// </summary>
    void DoHumanPlayerCollision(Collider other)
    {
        mainPlayer otherPlayer = other.GetComponent<mainPlayer>();
        if (!fGela)
        {
            fJump = true;
        }

        if (countGrow == otherPlayer.countGrow)
        {
            SaySomething(Random.Range(8, 12));
        }
        else if (countGrow > otherPlayer.countGrow && !otherPlayer.invincible)
        {
            EatPlayer(otherPlayer);
        }
    }

    /// <summary>
    /// Same gains as eating an AI. The victim then dies through its own Die RPC with no kill claim,
    /// gore or food, because this side already counted the kill.
    /// </summary>
    public void EatPlayer(mainPlayer otherPlayer)
    {
        countKills++;
        GameObject.Find("killsIcon").GetComponent<Animation>().Play("uiKill");
        float growFood = (countGrow - otherPlayer.countGrow + 1) / 2.5f;
        FoodBarGrows(100.0f / growFood);
        GameObject.Find("foodIcon").GetComponent<Animation>().Play("uiKill");
        RPCInstantiate("killMasParticle", photonView.viewID);
        GameObject.Find("growSound").GetComponent<AudioSource>().Play();
        GameObject.Find("muerdeSound").GetComponent<AudioSource>().Play();
        GameObject.Find("yesSound").GetComponent<AudioSource>().PlayDelayed(1.0f);
        if (countGrow < maxGrow)
        {
            animalGrowsTo(countGrow + (int)Mathf.Ceil(otherPlayer.countGrow / 2f) + 1);
            RPCInstantiate("masCorazonParticle", photonView.viewID);
            RPCInstantiate("masFoodParticle", photonView.viewID);
        }
        else
        {
            RPCInstantiate("masFoodParticle", photonView.viewID);
        }
        // The name shown to the victim is this player's synced playerName.
        otherPlayer.TriggerDeath("Eaten by " + playerName + " :(", false, false, false);
        SaySomething(Random.Range(1, 4));
    }

    /// <summary>
    /// Needs at least level 1. It grants 60 food and one level and kills the target through its own
    /// TriggerDeath, without adding to countKills.
    /// </summary>
    void DoNoviaCollision(Collider other)
    {
        if (!fGela)
        {
            fJump = true;
        }

        if (countGrow > 0)
        {
            GameObject.Find("killsIcon").GetComponent<Animation>().Play("uiKill");
            FoodBarGrows(60);
            GameObject.Find("foodIcon").GetComponent<Animation>().Play("uiKill");
            RPCInstantiate("killMasParticle", photonView.viewID);
            RPCInstantiate("fantasmaParticles", -1);
            GameObject.Find("growSound").GetComponent<AudioSource>().Play();
            GameObject.Find("muerdeSound").GetComponent<AudioSource>().Play();
            if (countGrow < maxGrow)
            {
                animalGrowsTo(countGrow + 1);
                RPCInstantiate("masCorazonParticle", photonView.viewID);
                RPCInstantiate("masFoodParticle", photonView.viewID);
            }
            else
            {
                RPCInstantiate("masFoodParticle", photonView.viewID);
            }

            other.GetComponent<novia>().TriggerDeath();
            SaySomething(4);
            WriteAndShowCaption("Dear lord! I'll avange your death sweety pie!", 7);
        }
    }

    void DoPoopCollision(Collider other)
    {
        GameObject.Find("poopSound").GetComponent<AudioSource>().Play();
        SaySomething(Random.Range(4, 8));
    }

    /// <summary>
    /// Only levels 34, 43 and 62, the human, gorilla and alien rigs in CalculateLevel, stop all
    /// background tracks and start the piano.
    /// </summary>
    void DoPianoCollision(Collider other)
    {
        if (countGrow == 34 || countGrow == 43 || countGrow == 62)
        {
            WriteAndShowCaption("Legit!", 7);
            GameObject.Find("fondoSound1").GetComponent<AudioSource>().Stop();
            GameObject.Find("fondoSound2").GetComponent<AudioSource>().Stop();
            GameObject.Find("fondoSound3").GetComponent<AudioSource>().Stop();
            GameObject.Find("fondoArcoSound").GetComponent<AudioSource>().Stop();
            GameObject.Find("pianoSound").GetComponent<AudioSource>().Play();
        }
        else
        {
            WriteAndShowCaption("Sing us a song, you are the piano man, but grow a pair of hands first", 7);
        }
    }

    /// <summary>
    /// Turns a named scene object toward the main camera and shows a caption and a bubble.
    /// </summary>
    void DoColliderSuperiorCollision(Collider other)
    {
        GameObject.Find("alexis").transform.LookAt(Camera.main.transform.position, Vector3.up);
        WriteAndShowCaption("I come in peace", 7);
        SaySomething(Random.Range(1, 4));
    }

    /// <summary>
    /// Ball hunting runs only until the persistent "fA1" flag is set. Each ball is hidden at y −100
    /// as kinematic, and the seventh sets fA1 and removes the boomeBox.
    /// </summary>
    void DoBallCollision(Collider other)
    {
        if (PlayerPrefs.GetInt("fA1") == 0)
        {
            cntBalls++;

            // Parking the ball below the map rather than destroying it lets ResetPlayer return it
            // with BackToPlaceNow.
            other.transform.position = new Vector3(0, -100, 0);
            other.gameObject.GetComponent<Rigidbody>().isKinematic = true;

            ballText.text = "x" + cntBalls.ToString();
            SaySomething(Random.Range(1, 4));
            GameObject.Find("pickupBoomeSound").GetComponent<AudioSource>().Play();
            GameObject.Find("ballText").GetComponent<CanvasGroup>().alpha = 1f;
            if (cntBalls == 7)
            {
                PlayerPrefs.SetInt("fA1", 1);
                GameObject.Find("hsSound").GetComponent<AudioSource>().Play();
                WriteAndShowCaption("You have unlocked a new power up, check the blue base, what were you expecting?", 10);
                if (GameObject.Find("boomeBox") != null) { Destroy(GameObject.Find("boomeBox").gameObject); }
                PlayerPrefs.SetInt("fA1", 1);
            }
        }
    }

    /// <summary>
    /// A speed boost of 50 forward and 80 turn for 15 seconds. Another hit restarts the timer, and
    /// the touched object is moved to a random spot within ±130 at height 5. Background music is
    /// paused for the boost track.
    /// </summary>
    void DoArcoCollision(Collider other)
    {
        fArco = true;
        GameObject.Find("speedUpSound").GetComponent<AudioSource>().Play();
        RPCPlayAnimation("speedSquish");

        int rand = Random.Range(1, 4);
        if (rand == 1)
        {
            WriteAndShowCaption("This is like the iguana, falling and running!", 5);
        }
        else if (rand == 2)
        {
            WriteAndShowCaption("Sanic speed!!!", 5);
        }
        else if (rand == 3)
        {
            WriteAndShowCaption("Get out of my way you little lurks!!!", 5);
        }
        
        // Only one particle trail is kept, and RPCSetNormalSpeed removes it by its clone name.
        if (transform.Find("arcoParticles(Clone)") == null)
        {
            RPCInstantiate("arcoParticles", photonView.viewID);
        }

        // fArco stays true so that level changes during the boost, through SetAnimalSpeed, store
        // new base speeds without cancelling these.
        speedFront = 50;
        speedTurn = 80;

        // The stun timer also ends in SetNormalSpeed, so whichever of the two finishes first
        // restores base speed and clears both boost and stun.
        if (arcoCoroutine != null)
        {
            StopCoroutine(arcoCoroutine);
        }
        arcoCoroutine = StartCoroutine(SetNormalSpeedYield(15.0f));

        Vector3 randomPos = new Vector3(Random.Range(-130f, 130f), 5, Random.Range(-130f, 130f));
        Quaternion randomRot = Quaternion.Euler(0, Random.Range(0, 360), 0);
        other.GetComponent<PhotonSyncedBehaviour>().AlterTransform(randomPos, randomRot);
        
        GameObject.Find("fondoSound1").GetComponent<AudioSource>().Pause();
        GameObject.Find("fondoSound2").GetComponent<AudioSource>().Pause();
        GameObject.Find("fondoSound3").GetComponent<AudioSource>().Pause();
        if (!GameObject.Find("fondoArcoSound").GetComponent<AudioSource>().isPlaying)
        {
            GameObject.Find("fondoArcoSound").GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Shared by stun and boost timers, both kept as Coroutine handles so a new trigger can restart
    /// them.
    /// </summary>
    public IEnumerator SetNormalSpeedYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SetNormalSpeed();
    }

    /// <summary>
    /// Owner-only dispatch of trigger contacts by tag, plus a final check by object name. Lore
    /// objects only show captions.
    /// </summary>
    protected override void OwnerTriggerEnter(Collider other)
    {
        switch (other.gameObject.tag)
        {
            case "vida":
                DoVidaCollision(other);
                break;
            case "vidaAzul":
                DoVidaAzulCollision(other);
                break;
            case "vidaP":
                DoVidaPermanentCollision(other);
                break;
            case "powerUpMisil":
                DoWeaponCollision(other);
                break;
            case "inodoro":
                DoInodoroCollision(other);
                break;
            case "bloodSplat":
                DoBloodSplatCollision(other);
                break;
            case "mar":
                DoMarCollision(other);
                break;
            // fOffGround is cleared before landing so that leaving raised surfaces while still on
            // ground keeps fOnGround.
            case "ground":
                fOffGround = false;
                DoLandCollision(other);
                break;
            case "base":
            case "aplastador":
            case "vacaTL":
            case "super":
                DoLandCollision(other);
                break;
            case "food1":
            case "food2":
                DoFoodCollision(other, other.gameObject.tag == "food2");
                break;
            case "foodP":
                DoFoodPermanentCollision(other);
                break;
            case "golden":
                DoGoldenBurgerCollision(other);
                break;
            case "player":
                DoAIPlayerCollision(other);
                break;
            case "mainPlayer":
                DoHumanPlayerCollision(other);
                break;
            case "novia":
                DoNoviaCollision(other);
                break;
            case "poop":
                DoPoopCollision(other);
                break;
            case "piano":
                DoPianoCollision(other);
                break;
            // The "colliderSuperior" tag uses the piano handler. An object with that name also
            // gets DoColliderSuperiorCollision from the name check below.
            case "colliderSuperior":
                DoPianoCollision(other);
                break;
            case "ball":
                DoBallCollision(other);
                break;
            case "arcade":
                WriteAndShowCaption("I love to play 'Chick Boom' but this is not the time.", 7);
                break;
            case "biblioteca":
                WriteAndShowCaption("Oh my little geek, if you eat a smaller animal you will get bigger. A bigger animal is harder to defeat.", 7);
                break;
            case "rocola":
                WriteAndShowCaption("''Te voy a hacer una casa en el aire, solamente pa' que vivas tu...''", 7);
                break;
            case "rosetta":
                WriteAndShowCaption("''History of Yolo Meadow: A mysterious force is turning everyone into greedy wolfs, the food is abundant but nobody knows...''", 9);
                break;
            case "bolaPiedra":
                WriteAndShowCaption("I wish...", 4);
                break;
            case "banksy":
                WriteAndShowCaption("Something big beyond the red mountain peak, my love is not enough geek", 7);
                break;
            case "misileL":
                WriteAndShowCaption("Missiles are fast but hard to aim, great choice to push away big animals.", 7);
                break;
            case "eleL":
                WriteAndShowCaption("Electricity reduces the target's life by half. Powerful effect, low range though.", 7);
                break;
            case "mineL":
                WriteAndShowCaption("Mines require strategy, drop them from air or ground. Great defensive power.", 7);
                break;
            case "shieldL":
                WriteAndShowCaption("Use shield to become invincible, expand it to send animals away.", 7);
                break;
            case "jellyL":
                WriteAndShowCaption("Jelly is sticky and tricky. Catch animals within it and slowly drain their life :)", 7);
                break;
            case "sawL":
                WriteAndShowCaption("Saws have a big attack range, great for spacing and get hits on every direction. ", 7);
                break;
            case "boomeL":
                WriteAndShowCaption("The boomerang is a medium range precise and deadly weapon.", 7);
                break;
            case "atomicL":
                WriteAndShowCaption("Nukes have a huge attack range, they are scarce and powerful, so be wise.", 7);
                break;
            case "superL":
                WriteAndShowCaption("Meteorites are big and awesome! ", 7);
                break;
            case "arco":
                DoArcoCollision(other);
                break;
            case "bomba":
                DoShieldCollision(other);
                break;
            case "boomeBox":
                DoBoomeBoxCollision(other);
                break;
            case "gallina":
                DoLandCollision(other);
                break;
            case "puerco":
                DoLandCollision(other);
                break;
            default:
                break;
        }

        if (other.gameObject.name == "colliderSuperior")
        {
            DoColliderSuperiorCollision(other);
        }
    }

    /// <summary>
    /// Grants a weapon from any client. The RPC reaches all copies and only the owner's copy
    /// changes ammunition.
    /// </summary>
    public void DoPowerup(POWERUP_TYPE type)
    {
        photonView.RPC("MasterDoPowerup", PhotonTargets.All, type);
    }

    /// <summary>
    /// On every copy: a spin animation and a hidden bomba. Remote copies show the floating icon for
    /// the picked type, and the owner sets ammunition and HUD.
    /// </summary>
    [PunRPC]
    public void MasterDoPowerup(POWERUP_TYPE type)
    {
        RPCPlayAnimation("girar");
        AlterBombaScale(new Vector3(0.01f, 0.01f, 0.01f), false);

        if (!photonView.isMine)
        {
            pMis.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.MISIL;
            pMin.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.MINA;
            pSup.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.SUPER;
            pSaw.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.SAW;
            pEle.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.ELE;
            pGel.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.GELA;
            pAto.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.ATOMIC;
            pBoo.GetComponent<SpriteRenderer>().enabled = type == POWERUP_TYPE.BOOME;
            return;
        }

        // All counters collapse to scale 0 and only the picked one gets the "powerUpIcon"
        // animation afterwards.
        GameObject.Find("sawText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("minaText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("bombText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("superText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("atomicText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("gelaText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("eleText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("boomeText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("misilText").transform.localScale = new Vector3(0, 0, 0);

        // The picked type gains its fixed amount (atomic 2, saw 5, misil 20, bomb 10, mina 10,
        // super 3, gela 10, ele 5) and every other type drops to 0. The boomerang is set to
        // exactly 1 rather than added.
        amountAtomic = type == POWERUP_TYPE.ATOMIC ? amountAtomic + 2 : 0;
        amountSaw = type == POWERUP_TYPE.SAW ? amountSaw + 5 : 0;
        amountMisil = type == POWERUP_TYPE.MISIL ? amountMisil + 20 : 0;
        amountBomb = type == POWERUP_TYPE.BOMB ? amountBomb + 10 : 0;
        amountMina = type == POWERUP_TYPE.MINA ? amountMina + 10 : 0;
        amountSuper = type == POWERUP_TYPE.SUPER ? amountSuper + 3 : 0;
        amountGela = type == POWERUP_TYPE.GELA ? amountGela + 10 : 0;
        amountEle = type == POWERUP_TYPE.ELE ? amountEle + 5 : 0;
        amountBoome = type == POWERUP_TYPE.BOOME ? 1 : 0;

        string objName = string.Empty;
        Text textObj = null;
        int cntVar = 0;

        GameObject.Find("powerUpSound").GetComponent<AudioSource>().Play();

        switch (type)
        {
            case POWERUP_TYPE.MISIL: objName = "misilText"; textObj = misilText; cntVar = amountMisil; break;
            case POWERUP_TYPE.MINA: objName = "minaText"; textObj = minaText; cntVar = amountMina; break;
            case POWERUP_TYPE.BOMB: objName = "bombText"; textObj = bombText; cntVar = amountBomb; break;
            case POWERUP_TYPE.SUPER: objName = "superText"; textObj = superText; cntVar = amountSuper; break;
            case POWERUP_TYPE.ATOMIC: objName = "atomicText"; textObj = atomicText; cntVar = amountAtomic; break;
            case POWERUP_TYPE.GELA: objName = "gelaText"; textObj = gelaText; cntVar = amountGela; break;
            case POWERUP_TYPE.ELE: objName = "eleText"; textObj = eleText; cntVar = amountEle; break;
            case POWERUP_TYPE.SAW: objName = "sawText"; textObj = sawText; cntVar = amountSaw; break;
            case POWERUP_TYPE.BOOME: objName = "boomeText"; textObj = boomeText; cntVar = amountBoome; break;
        }

        GameObject.Find(objName).GetComponent<Animation>().Play("powerUpIcon");
        textObj.text = "x" + cntVar.ToString();
        // Clears any standing-bomba invincibility, since the bomba was just shrunk.
        invincible = false;
    }

    /// <summary>
    /// One level up, capped at 62, with scale 0.30 + 0.07 × level. For example, level 0 to 1 scales
    /// from 0.30 to 0.37.
    /// </summary>
    public void animalGrows()
    {
        GameObject.Find("vidaIcon").GetComponent<Animation>().Play("uiKill");

        RPCPlayAnimation("frontRoll");
        if (countGrow < 62)
        {
            countGrow++;
            float scale = 0.30f + (0.07f * countGrow);
            transform.localScale = new Vector3(scale, scale, scale);
            CalculateLevel();
        }
    }

    /// <summary>
    /// On the owner, sets level and scale directly and clamps anything above 62 to the level-62
    /// scale of 4.64. Remote copies, reached from Deserialize with countGrow already set, only play
    /// the roll and rebuild the rig.
    /// </summary>
    public void animalGrowsTo(int Lv)
    {
        RPCPlayAnimation("frontRoll");
        if (photonView.isMine)
        {
            GameObject.Find("vidaIcon").GetComponent<Animation>().Play("uiKill");
            if (Lv > 62)
            {
                float scale = 4.64f;
                transform.localScale = new Vector3(scale, scale, scale);
                countGrow = 62;
            }
            else
            {
                float scale = 0.30f + (0.07f * Lv);
                transform.localScale = new Vector3(scale, scale, scale);
                countGrow = Lv;
            }
        }

        CalculateLevel();
    }

    /// <summary>
    /// Puts the mesh child and current rig back to their rest pose, with the mesh 1.1 units below
    /// the root and the rig at the origin.
    /// </summary>
    protected override void AnimTransition()
    {
        transform.Find("mesh").localEulerAngles = new Vector3(0, 0, 0);
        gCurrentAnimalRig.transform.localEulerAngles = new Vector3(0, 0, 0);
        transform.Find("mesh").localPosition = new Vector3(0, -1.1f, 0);
        gCurrentAnimalRig.transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Shrink effects, then a one-level loss applied by the owner through the RPC.
    /// </summary>
    public void animalShrinksThis()
    {
        RPCPlayAnimation("shrink");
        
        RPCInstantiate("menosCorazonParticle", photonView.viewID);

        photonView.RPC("MasterAnimalSkrinksThis", PhotonTargets.All);
    }

    /// <summary>
    /// Owner-only loss of one level, with camera shake and rescale. Within this class it is reached
    /// only with countGrow of at least 1.
    /// </summary>
    [PunRPC]
    public void MasterAnimalSkrinksThis()
    {
        if (!photonView.isMine)
        {
            return;
        }

        Camera.main.GetComponent<Animation>().Play("cameraShake");
        countGrow--;
        
        float scale = 0.30f + (0.07f * countGrow);
        transform.localScale = new Vector3(scale, scale, scale);

        // Restores base speed unless gelatina or a stun is holding it at zero.
        if (!fGela && !fStune)
        {
            SetNormalSpeed();
        }

        // Each shrink outside a stun counts toward the three-hit stun in OwnerUpdate.
        if (!fStune)
        {
            CheckVerEstrellas();
        }


        CalculateLevel();

        GameObject.Find("menosSound").GetComponent<AudioSource>().Play();
        SaySomething(Random.Range(4, 8));
    }

    /// <summary>
    /// Remote-copy path from Deserialize: adopts the streamed level and rebuilds the rig without
    /// touching scale, which is synced separately.
    /// </summary>
    public void animalShrinksTo(int lvl)
    {
        RPCPlayAnimation("shrink");
        countGrow = lvl;
        CalculateLevel();
    }

    /// <summary>
    /// Swaps the visible animal. It destroys every rig under rigAnimations, instantiates the new
    /// one at unit local scale, assigns materials, and rebinds anim to the new rig's Animator.
    /// </summary>
    private void SpawnRigModel(GameObject rigPrefab)
    {
        // Destroy takes effect at the end of the frame, so the old rig is still present briefly.
        // All later references use the new gCurrentAnimalRig.
        foreach (Transform child in rigAnimations.transform)
        {
            Destroy(child.gameObject);
        }

        gCurrentAnimalRig = Instantiate(rigPrefab, this.transform.position, transform.Find("mesh").transform.rotation);
        gCurrentAnimalRig.transform.parent = rigAnimations.transform;
        gCurrentAnimalRig.transform.localScale = new Vector3(1, 1, 1);
        gCurrentAnimalRig.transform.localPosition = Vector3.zero;

        // Level 0 uses a plain MeshRenderer. The listed levels take materials 1 and 2 in swapped
        // order, and every other level restores the default order.
        if (countGrow == 0)
        {
            gCurrentAnimalRig.GetComponentInChildren<MeshRenderer>().materials = materiales;
        }
        else if (countGrow == 21 || countGrow == 27 || countGrow == 44 || countGrow == 43 || countGrow == 37 || countGrow == 41)
        {
            materiales[1] = (Material)Resources.Load("Materials/2", typeof(Material));
            materiales[2] = (Material)Resources.Load("Materials/1", typeof(Material));
            gCurrentAnimalRig.GetComponentInChildren<SkinnedMeshRenderer>().materials = materiales;
        }
        else
        {
            materiales[1] = (Material)Resources.Load("Materials/1", typeof(Material));
            materiales[2] = (Material)Resources.Load("Materials/2", typeof(Material));
            gCurrentAnimalRig.GetComponentInChildren<SkinnedMeshRenderer>().materials = materiales;
        }

        // Flying types start idle. Others show the walk pose, animated only when grounded with the
        // stick held.
        anim = gCurrentAnimalRig.GetComponent<Animator>();

        if (animalType == 1)
        {
            anim.SetInteger("fRunAnima", 0); //idle
        }
        else
        {
            anim.SetInteger("fRunAnima", 1); //walk
            if (fOnGround)
            {
                if (CrossPlatformInputManager.GetButton("joy"))
                {
                    anim.speed = 1;
                }
                else
                {
                    anim.speed = 0;
                }
            }
            else
            {
                anim.speed = 0;
            }
        }
    }

    /// <summary>
    /// Always records the level's base speeds, but applies them live only while no boost is active,
    /// so a boost keeps its values until SetNormalSpeed restores the recorded base.
    /// </summary>
    private void SetAnimalSpeed(int sf, int st)
    {
        initialSpeedFront = sf;
        initialSpeedTurn = st;

        if (!fArco)
        {
            speedFront = sf;
            speedTurn = st;
        }
    }

    /// <summary>
    /// Maps countGrow to rig prefab, animalType, air-jump allowance, base speeds, species label and
    /// a caption. It then rebuilds the rig and minimap markers, and on the owner updates HUD text
    /// and the grow bar. Values outside 0–62 keep the previously loaded prefab.
    /// </summary>
    public void CalculateLevel()
    {
        string animalSpecies = string.Empty;

        if (countGrow == 0)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/bola", typeof(GameObject));
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            // While fGela or fStune is set, the level's speeds are skipped, including the initial
            // values SetNormalSpeed later restores.
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(12, 40);
            }
            animalSpecies = "Bloob";
        }
        else if (countGrow == 1)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/gusano", typeof(GameObject));
            // The caption is suppressed on the first heart of a life, when DoVidaCollision shows
            // its own tutorial.
            if (!fFirstHeart)
            {
                WriteAndShowCaption("Inchworm rules!", 3);
            }
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(12, 40);
            }
            animalSpecies = "Inchworm";
        }
        else if (countGrow == 2)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/hormiga", typeof(GameObject));
            WriteAndShowCaption("Ant power", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(17, 50);
            }
            animalSpecies = "Solenopsis invicta";
        }
        else if (countGrow == 3)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/fly", typeof(GameObject));
            animalType = 1;
            // Flying levels set the air-jump allowance and re-enable jumping immediately.
            nExtraJump = nMaxJump = 3;
            fJump = true;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(19, 64);
            }
            animalSpecies = "Musca domestica";
            // First-time tutorials are shown once per life, since ResetPlayer sets every fFirst*
            // flag back to true.
            if (fFirstFlying)
            {
                WriteAndShowCaption("Dude, make me fly!", 7);
                fFirstFlying = false;
            }
            else
            {
                WriteAndShowCaption("Fly legit!", 3);
            }
        }
        else if (countGrow == 4)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/ladyBug", typeof(GameObject));
            WriteAndShowCaption("Ladybug XOXO!", 3);
            animalType = 3;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(18, 60);
            }
            animalSpecies = "Coccinella magnifica";
        }
        else if (countGrow == 5)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/snail", typeof(GameObject));
            animalType = 3;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(12, 50);
            }
            animalSpecies = "Cornu aspersum";
            if (fFirstShielded)
            {
                WriteAndShowCaption("Spikeballs, saws and meteorites don't affect shielded animals!", 7);
                fFirstShielded = false;
            }
            else
            {
                WriteAndShowCaption("Snail yolo!", 3);
            }
        }
        else if (countGrow == 6)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/abeja", typeof(GameObject));
            animalType = 1;
            nExtraJump = nMaxJump = 4;
            fJump = true;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(19, 64);
            }
            animalSpecies = "Apis mellifera scutellata";
            if (fFirstFlying)
            {
                WriteAndShowCaption("Dude, I have to fly!", 7);
                fFirstFlying = false;
            }
            else
            {
                WriteAndShowCaption("Bee lol!", 3);
            }
        }
        else if (countGrow == 7)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/gecko", typeof(GameObject));
            WriteAndShowCaption("Gecko casual!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(17, 60);
            }
            animalSpecies = "Hoplodactylus delcourti";
        }
        else if (countGrow == 8)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/camaleon", typeof(GameObject));
            WriteAndShowCaption("Cameleon roxo!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(17, 55);
            }
            animalSpecies = "Chamaeleo chamaeleon";
        }
        else if (countGrow == 9)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/rana", typeof(GameObject));
            animalType = 4;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(20, 65);
            }
            animalSpecies = "Allobates zaparo";
            if (fFirstJumping)
            {
                WriteAndShowCaption("Jumping animals jump high!", 7);
                fFirstJumping = false;
            }
            else
            {
                WriteAndShowCaption("Frog soxo!", 3);
            }
        }
        else if (countGrow == 10)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/goldfish", typeof(GameObject));
            animalType = 2;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(20, 66);
            }
            animalSpecies = "Carassius auratus";
            if (fFirstAquatic)
            {
                WriteAndShowCaption("Fire don't affect aquatic animals!", 7);
                fFirstAquatic = false;
            }
            else
            {
                WriteAndShowCaption("Goldfish lol!", 3);
            }
        }
        else if (countGrow == 11)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/cardinal", typeof(GameObject));
            animalType = 1;
            nExtraJump = nMaxJump = 6;
            fJump = true;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(22, 68);
            }
            animalSpecies = "Cardinalis cardinalis";
            if (fFirstFlying)
            {
                WriteAndShowCaption("Dude, I have to fly!", 7);
                fFirstFlying = false;
            }
            else
            {
                WriteAndShowCaption("Lemmi smash!", 3);
            }
        }
        else if (countGrow == 12)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/scorpion", typeof(GameObject));
            WriteAndShowCaption("Scorpion get over here!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(20, 66);
            }
            animalSpecies = "Pandinus imperator";
        }
        else if (countGrow == 13)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/tarantula", typeof(GameObject));
            WriteAndShowCaption("Tarantula lmao!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(21, 67);
            }
            animalSpecies = "Brachypelma smithi";
        }
        else if (countGrow == 14)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/murcielago", typeof(GameObject));
            WriteAndShowCaption("Manbat roxo!", 3);
            animalType = 1;
            nExtraJump = nMaxJump = 9;
            fJump = true;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(23, 69);
            }
            animalSpecies = "Desmodus rotundus";
        }
        else if (countGrow == 15)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/crab", typeof(GameObject));
            animalType = 3;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(23, 66);
            }
            animalSpecies = "Xantho poressa";
            if (fFirstShielded)
            {
                WriteAndShowCaption("Spikeballs, saws and meteorites don't affect shielded animals!", 7);
                fFirstShielded = false;
            }
            else
            {
                WriteAndShowCaption("Queen crab dafuq!", 3);
            }
        }
        else if (countGrow == 16)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/trucha", typeof(GameObject));
            animalType = 2;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(23, 69);
            }
            animalSpecies = "Salmo trutta";
            if (fFirstAquatic)
            {
                WriteAndShowCaption("Fire don't affect aquatic animals!", 7);
                fFirstAquatic = false;
            }
            else
            {
                WriteAndShowCaption("Trout lmao!", 3);
            }
        }
        else if (countGrow == 17)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/bunny", typeof(GameObject));
            animalType = 4;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(25, 69);
            }
            animalSpecies = "Oryctolagus cuniculus";
            if (fFirstJumping)
            {
                WriteAndShowCaption("Jumping animals jump high!", 7);
                fFirstJumping = false;
            }
            else
            {
                WriteAndShowCaption("Bunny kawuaii!", 3);
            }
        }
        else if (countGrow == 18)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/gallina", typeof(GameObject));
            WriteAndShowCaption("Chick XOXO!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(23, 70);
            }
            animalSpecies = "Gallus gallus";
        }
        else if (countGrow == 19)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/tortuga", typeof(GameObject));
            WriteAndShowCaption("Aquatic mutan ninja turtle!", 3);
            animalType = 3;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(24, 69);
            }
            animalSpecies = "Centrochelys sulcata";
        }
        else if (countGrow == 20)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/armadillo", typeof(GameObject));
            WriteAndShowCaption("Armadillo relol!", 3);
            animalType = 3;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(30, 69);
            }
            animalSpecies = "Dasypus novemcinctus";
        }
        else if (countGrow == 21)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/cat", typeof(GameObject));
            WriteAndShowCaption("Cat kawaii!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(26, 69);
            }
            animalSpecies = "Canis lupus familiaris";
        }
        else if (countGrow == 22)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/gallo", typeof(GameObject));
            WriteAndShowCaption("Rooster in your face!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(25, 69);
            }
            animalSpecies = "Gallus gallus";
        }
        else if (countGrow == 23)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/pato", typeof(GameObject));
            WriteAndShowCaption("Duck lol!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(30, 69);
            }
            animalSpecies = "Cairina moschata";
        }
        else if (countGrow == 24)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/iguana", typeof(GameObject));
            WriteAndShowCaption("Iguana banana!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(26, 69);
            }
            animalSpecies = "Iguana iguana";
        }
        else if (countGrow == 25)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/pinguino", typeof(GameObject));
            WriteAndShowCaption("Penguin yolo!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(23, 65);
            }
            animalSpecies = "Aptenodytes forsteri";
        }
        else if (countGrow == 26)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/cerdo", typeof(GameObject));
            WriteAndShowCaption("Pig lol!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(23, 69);
            }
            animalSpecies = "Sus domesticus";
        }
        else if (countGrow == 27)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/oveja", typeof(GameObject));
            WriteAndShowCaption("Sheep dafuq!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(25, 69);
            }
            animalSpecies = "Ovis orientalis aries";
        }
        else if (countGrow == 28)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/goat", typeof(GameObject));
            WriteAndShowCaption("Goat lol!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(25, 69);
            }
            animalSpecies = "Capra aegagrus hircus";
        }
        else if (countGrow == 29)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/dog", typeof(GameObject));
            WriteAndShowCaption("Mad dog power!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(28, 69);
            }
            animalSpecies = "Canis lupus familiaris";
        }
        else if (countGrow == 30)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/snake", typeof(GameObject));
            WriteAndShowCaption("Snake roxo!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(23, 73);
            }
            animalSpecies = "Dendroaspis polylepis";
        }
        else if (countGrow == 31)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/aguila", typeof(GameObject));
            WriteAndShowCaption("Eagle in your face!", 3);
            animalType = 1;
            nExtraJump = nMaxJump = 17;
            fJump = true;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(27, 70);
            }
            animalSpecies = "Haliaeetus leucocephalus";
        }
        else if (countGrow == 32)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/lobo", typeof(GameObject));
            WriteAndShowCaption("Wolf lol!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(28, 70);
            }
            animalSpecies = "Canis lupus";
        }
        else if (countGrow == 33)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/canguro", typeof(GameObject));
            WriteAndShowCaption("Kangaroo pro!", 3);
            animalType = 4;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(25, 65);
            }
            animalSpecies = "Macropus giganteus";
        }
        else if (countGrow == 34)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/human", typeof(GameObject));
            WriteAndShowCaption("Bald Human!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(22, 68);
            }
            animalSpecies = "Homo praeter inopia";
        }
        else if (countGrow == 35)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/condor", typeof(GameObject));
            WriteAndShowCaption("Condor lol!", 3);
            animalType = 1;
            nExtraJump = nMaxJump = 19;
            fJump = true;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(27, 68);
            }
            animalSpecies = "Vultur gryphus";
        }
        else if (countGrow == 36)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/pulpo", typeof(GameObject));
            animalType = 2;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(26, 73);
            }
            animalSpecies = "Octopus vulgaris";
            if (fFirstAquatic)
            {
                WriteAndShowCaption("Fire don't affect aquatic animals!", 7);
                fFirstAquatic = false;
            }
            else
            {
                WriteAndShowCaption("Octopussy lol!", 3);
            }
        }
        else if (countGrow == 37)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/cocodrilo", typeof(GameObject));
            WriteAndShowCaption("Crocodile lol!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(27, 60);
            }
            animalSpecies = "Crocodylus porosus";
        }
        else if (countGrow == 38)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/delfin", typeof(GameObject));
            WriteAndShowCaption("Dolphin lol!", 3);
            animalType = 2;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(34, 70);
            }
            animalSpecies = "Tursiops truncatus";
        }
        else if (countGrow == 39)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/venado", typeof(GameObject));
            WriteAndShowCaption("Bambi lol!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(30, 68);
            }
            animalSpecies = "Cervus elaphus";
        }
        else if (countGrow == 40)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/vaca", typeof(GameObject));
            WriteAndShowCaption("Cow roxo!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(22, 68);
            }
            animalSpecies = "Bos taurus";
        }
        else if (countGrow == 41)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/gallimimus", typeof(GameObject));
            WriteAndShowCaption("Gallimimus lol!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(32, 70);
            }
            animalSpecies = "Gallimimus bullatus";
        }
        else if (countGrow == 42)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/avestruz", typeof(GameObject));
            WriteAndShowCaption("Ostrich lol!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(33, 70);
            }
            animalSpecies = "Struthio camelus";
        }
        else if (countGrow == 43)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/gorilla", typeof(GameObject));
            WriteAndShowCaption("Gorilla lol!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(25, 70);
            }
            animalSpecies = "Gorilla gorilla";
        }
        else if (countGrow == 44)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/oso", typeof(GameObject));
            WriteAndShowCaption("Bear lol!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(26, 65);
            }
            animalSpecies = "Ursus arctos californicus";
        }
        else if (countGrow == 45)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/caballo", typeof(GameObject));
            WriteAndShowCaption("Horse roxo!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(35, 68);
            }
            animalSpecies = "Equus ferus ferus";
        }
        else if (countGrow == 46)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/tiger", typeof(GameObject));
            WriteAndShowCaption("Sabertooth power!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(35, 70);
            }
            animalSpecies = "Smilodon";
        }
        else if (countGrow == 47)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/parasaurio", typeof(GameObject));
            WriteAndShowCaption("Parasaurolophus wtf!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(25, 68);
            }
            animalSpecies = "Parasaurolophus walkeri";
        }
        else if (countGrow == 48)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/raptor", typeof(GameObject));
            WriteAndShowCaption("Raptor dafuq!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(40, 71);
            }
            animalSpecies = "Utahraptor ostrommaysorum";
        }
        else if (countGrow == 49)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/manati", typeof(GameObject));
            WriteAndShowCaption("Manatee shut up and take my money!", 3);
            animalType = 2;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(35, 60);
            }
            animalSpecies = "Antillean manatee";
        }
        else if (countGrow == 50)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/giraffe", typeof(GameObject));
            WriteAndShowCaption("Giraffe :)!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(34, 50);
            }
            animalSpecies = "Giraffa camelopardalis tippelskirchi";
        }
        else if (countGrow == 51)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/pteranodonte", typeof(GameObject));
            WriteAndShowCaption("Pteranodon lmao!", 3);
            animalType = 1;
            nExtraJump = nMaxJump = 21;
            fJump = true;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(37, 65);
            }
            animalSpecies = "Pteranodon longiceps";
        }
        else if (countGrow == 52)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/tiburon", typeof(GameObject));
            WriteAndShowCaption("Megalodon omg!", 3);
            animalType = 2;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(42, 68);
            }
            animalSpecies = "Carcharodon megalodon";
        }
        else if (countGrow == 53)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/orca", typeof(GameObject));
            WriteAndShowCaption("Orca swag!", 3);
            animalType = 2;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(40, 73);
            }
            animalSpecies = "Orcinus orca";
        }
        else if (countGrow == 54)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/elephant", typeof(GameObject));
            WriteAndShowCaption("Elephant in your face!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(30, 68);
            }
            animalSpecies = "Loxodonta africana";
        }
        else if (countGrow == 55)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/triceratops", typeof(GameObject));
            WriteAndShowCaption("Triceratops OP!", 3);
            animalType = 3;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(33, 68);
            }
            animalSpecies = "Triceratops prorsus";
        }
        else if (countGrow == 56)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/stegosaur", typeof(GameObject));
            WriteAndShowCaption("Stegosaur power!", 3);
            animalType = 3;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(30, 68);
            }
            animalSpecies = "Dacentrurus armatus";
        }
        else if (countGrow == 57)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/trex", typeof(GameObject));
            WriteAndShowCaption("T-Rex OP!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(30, 65);
            }
            animalSpecies = "Tyrannosaurus rex";
        }
        else if (countGrow == 58)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/ballena", typeof(GameObject));
            WriteAndShowCaption("Blue whale XOXO!", 3);
            animalType = 2;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(40, 68);
            }
            animalSpecies = "Balaenoptera musculus";
        }
        else if (countGrow == 59)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/brachiosauro", typeof(GameObject));
            WriteAndShowCaption("Brachiosaurus kawaii!", 3);
            animalType = 0;
            nExtraJump = nMaxJump = 0;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(33, 68);
            }
            animalSpecies = "Brachiosaurus altithorax";
        }
        else if (countGrow == 60)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/dragon1", typeof(GameObject));
            WriteAndShowCaption("Dragon in your face!", 3);
            animalType = 1;
            nExtraJump = nMaxJump = 23;
            fJump = true;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(42, 70);
            }
            animalSpecies = "Draco argentum";
        }
        else if (countGrow == 61)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/dragon2", typeof(GameObject));
            WriteAndShowCaption("Bigger dragon lol!", 3);
            animalType = 1;
            nExtraJump = nMaxJump = 25;
            fJump = true;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(44, 71);
            }
            animalSpecies = "Draco aurea";
        }
        else if (countGrow == 62)
        {
            loadedAnimal = (GameObject)Resources.Load("Prefabs/alien", typeof(GameObject));
            WriteAndShowCaption("Alien covenant!", 3);
            animalType = 1;
            nExtraJump = nMaxJump = 50;
            fJump = true;
            if (!fGela && !fStune)
            {
                SetAnimalSpeed(47, 77);
            }
            animalSpecies = "E.T";
        }

        // Runs on every copy, so remote copies rebuild the rig whenever Deserialize reports a
        // level change.
        SpawnRigModel(loadedAnimal);
        CalculateMiniMapState();

        // HUD updates are owner-only because the referenced text objects are the local player's.
        if (photonView.isMine)
        {
            animalText.text = animalSpecies;
            SetCountText();
            SetLifeBarSize();
        }
    }

    /// <summary>
    /// Colours minimap markers by threat. On the owner, each other human clone and the "npcOnline1"
    /// AI turn red when at least as big as this player and green when smaller. On a remote copy,
    /// its own marker is green only when MyPlayer is strictly bigger, so ties show red.
    /// </summary>
    public void CalculateMiniMapState()
    {
        if (photonView.isMine)
        {
            GameObject[] animalsArray = GameObject.FindGameObjectsWithTag("mainPlayer");

            if (animalsArray != null)
            {
                foreach (GameObject animal in animalsArray)
                {
                    // Human avatars are recognised by their instantiated clone name,
                    // "mainPlayer(Clone)".
                    if (animal.name == "mainPlayer(Clone)")
                    {
                        PhotonView animalView = animal.GetPhotonView();

                        // Each marker is destroyed and recreated with the new sprite.
                        if (animalView.GetComponent<mainPlayer>().countGrow >= countGrow)
                        {
                            animalView.GetComponent<MapMarker>().Destroy();
                            animalView.GetComponent<MapMarker>().markerSprite = mapMarkerSpriteRed;
                            animalView.GetComponent<MapMarker>().Create();
                        }
                        else
                        {
                            animalView.GetComponent<MapMarker>().Destroy();
                            animalView.GetComponent<MapMarker>().markerSprite = mapMarkerSpriteGreen;
                            animalView.GetComponent<MapMarker>().Create();
                        }
                    }
                }
            }

            GameObject minimapNpc = GameObject.Find("npcOnline1");

            if (minimapNpc.GetComponent<player>().countGrow >= countGrow)
            {
                minimapNpc.GetComponent<MapMarker>().Destroy();
                minimapNpc.GetComponent<MapMarker>().markerSprite = mapMarkerSpriteRed;
                minimapNpc.GetComponent<MapMarker>().Create();
            }
            else
            {
                minimapNpc.GetComponent<MapMarker>().Destroy();
                minimapNpc.GetComponent<MapMarker>().markerSprite = mapMarkerSpriteGreen;
                minimapNpc.GetComponent<MapMarker>().Create();
            }

        }
        else
        {
            if (MyPlayer.GetComponent<mainPlayer>().countGrow > countGrow)
            {
                GetComponent<MapMarker>().Destroy();
                GetComponent<MapMarker>().markerSprite = mapMarkerSpriteGreen;
                GetComponent<MapMarker>().Create();
            }
            else
            {
                GetComponent<MapMarker>().Destroy();
                GetComponent<MapMarker>().markerSprite = mapMarkerSpriteRed;
                GetComponent<MapMarker>().Create();
            }
        }
    }

    /// <summary>
    /// Holds onCoolDownMisil for coolDownMisil seconds. The other CoolDown* coroutines follow the
    /// same pattern with their own flag and duration.
    /// </summary>
    private IEnumerator CoolDownMisil()
    {
        onCoolDownMisil = true;
        yield return new WaitForSeconds(coolDownMisil);
        onCoolDownMisil = false;
    }

    /// <summary>
    /// After seg seconds, spawns a networked poop 2.5 × scale behind the avatar with size 1 + scale
    /// ÷ 1.5. For example, scale 1.0 gives 2.5 units back and size about 1.67.
    /// </summary>
    private IEnumerator MakePoop(int seg)
    {

        yield return new WaitForSeconds(seg);
        gameObjectPoop = PhotonNetwork.Instantiate("poop", transform.position + transform.forward * 2.5f * -transform.localScale.x, transform.rotation, 0);
        float poopSize = 1 + transform.localScale.x / 1.5f;
        gameObjectPoop.transform.localScale = new Vector3(poopSize, poopSize, poopSize);

        GameObject.Find("huySound").GetComponent<AudioSource>().Play();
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

    /// <summary>
    /// Refreshes the owner's kill and level HUD counters.
    /// </summary>
    public void SetCountText()
    {
        killsText.text = "x" + countKills.ToString();
        levelText.text = "x" + countGrow.ToString();
    }

    /// <summary>
    /// Adds food, spilling overflow from bar 1 into bar 2. For example, width 200 with bar 1 at −10
    /// and grow 25 fills bar 1 and moves bar 2 from −200 to −185. Overflowing bar 2 starts super
    /// vomit instead of storing more.
    /// </summary>
    void FoodBarGrows(float grow)
    {
        if (!fBarra1LLena)
        {
            if (foodBar1.localPosition.x + grow > 0)
            {
                fBarra1LLena = true;
                foodBar2.localPosition = new Vector3(foodBar2.localPosition.x + (foodBar1.localPosition.x+grow), 0);
                currentFood = currentFood + grow;
                foodBar1.localPosition = new Vector3(0, 0);
            }
            else
            {
                foodBar1.localPosition = new Vector3(foodBar1.localPosition.x + grow, 0);
                currentFood = currentFood + grow;
            }

            // Getting back above the 20% mark stops the alarm and allows it to fire again later.
            if (foodBar1.localPosition.x >= -foodBar1.rect.width * 0.8f)
            {
                fAlarma = true;
                GameObject.Find("alarmaSound").GetComponent<AudioSource>().Stop();
            }
        }
        else
        {
            // During super vomit extra food is ignored.
            if (!fSuperVomito)
            {
                if (foodBar2.localPosition.x + grow > 0)
                {
                    foodBar2.localPosition = new Vector3(0, 0);
                    // Bar 2 overflow: both bars count as full and super vomit starts. It turns bar
                    // 2 blue, spawns a networked superVomitoMain, bumps the golden counter and
                    // resets after 7 seconds.
                    currentFood = foodBar1.rect.width * 2;
                    fSuperVomito = true;
                    imgFoodBar2.color = new Color32(0, 0, 255, 255);
                    StartCoroutine(SuperVomitoReset(7f));
                    gameObjectSuperVomito = PhotonNetwork.Instantiate("superVomitoMain", transform.position, Quaternion.Euler(0, 0, 0), 0);
                    DoGoldenBurger();

                    GameObject.Find("cargarSound").GetComponent<AudioSource>().Play();
                    GameObject.Find("vomitaSound").GetComponent<AudioSource>().PlayDelayed(2.5f);
                }
                else
                {
                    foodBar2.localPosition = new Vector3(foodBar2.localPosition.x + grow, 0);
                    currentFood = currentFood + grow;
                }
            }
        }
    }

    /// <summary>
    /// Starts easing the grow bar and restarts the 0.5-second snap timer, so rapid level changes
    /// end with one snap.
    /// </summary>
    void SetLifeBarSize()
    {
        if (coroutineDetenerBarraVida != null) { StopCoroutine(coroutineDetenerBarraVida); };
        coroutineDetenerBarraVida = StartCoroutine(StopBarraVida(0.5f));
        fMoverBarraVida = true;
    }

    /// <summary>
    /// Ends a life without respawning. Every copy clears fPartidaActiva and leaves any gelatina
    /// parent. The owner also zeroes weapons and level, hides the HUD, detaches and dollies the
    /// camera, parks the avatar kinematic at (0, 2, 800) and silences music.
    /// </summary>
    public void TransitionResetPlayer()
    {
        // Cleared first so OwnerUpdate stops draining food and timers, and WriteAndShowCaption
        // stays silent for the rest of this reset.
        fPartidaActiva = false;
        if (transform.parent != null)
        {
            if (transform.parent.tag == "gelatina" || transform.parent.tag == "gelatinaMain")
            {
                transform.parent = null;
            }
        }

        if (!photonView.isMine)
        {
            return;
        }

        //  hide leaderboard
        inGameLeaderboard.Get().Hide();

        amountMisil = 0;
        amountBomb = 0;
        amountMina = 0;
        amountSuper = 0;
        amountSaw = 0;
        amountAtomic = 0;
        amountGela = 0;
        amountEle = 0;
        amountBoome = 0;
        // Back to level 0 before CalculateLevel so the small rig is shown while parked.
        countGrow = 0;
        CalculateLevel();
        
        GameObject.Find("caption").GetComponent<CanvasGroup>().alpha = 0;
        GameObject.Find("WrapperL").GetComponent<CanvasGroup>().alpha = 0;
        GameObject.Find("WrapperR").GetComponent<CanvasGroup>().alpha = 0;
        GameObject.Find("WrapperMid").GetComponent<CanvasGroup>().alpha = 0;
        GameObject.Find("WrapperWeapons").GetComponent<CanvasGroup>().alpha = 0;
        GameObject.Find("MobileSingleStickControl").GetComponent<CanvasGroup>().alpha = 0;

        GameObject.Find("ballText").GetComponent<CanvasGroup>().alpha = 0;
        cntBalls = 0;
        ballText.text = "x0";

        // The camera is detached by name before parking so the dolly in OwnerUpdate moves it
        // independently of the avatar.
        GameObject.Find("Main Camera").transform.parent = null;
        fCameraAnimation = true;

        // Parking far from the arena, kinematic, also keeps the y < −160 fall check from firing
        // again.
        transform.position = new Vector3(0, 2, 800);
        GetComponent<Rigidbody>().isKinematic = true;

        GameObject.Find("pajaritosSound").GetComponent<AudioSource>().Stop();
        GameObject.Find("fondoSound1").GetComponent<AudioSource>().Stop();
        GameObject.Find("fondoSound2").GetComponent<AudioSource>().Stop();
        GameObject.Find("fondoSound3").GetComponent<AudioSource>().Stop();
        GameObject.Find("fondoArcoSound").GetComponent<AudioSource>().Stop();
        GameObject.Find("pianoSound").GetComponent<AudioSource>().Stop();
        GameObject.Find("alarmaSound").GetComponent<AudioSource>().Stop();
        fAlarma = true;
        leaderboardMenu.Get().SetScores();
    }

    /// <summary>
    /// Starts a new life. Every copy clears stars, speech bubble and bomba and resets the scene
    /// object named novia. The owner then restores flags, food bars, HUD, spawn position, scale,
    /// speeds, colour, ammunition display, music and balls, and finally grants 4 seconds of
    /// invincibility.
    /// </summary>
    public void ResetPlayer()
    {
        if (transform.Find("estrellitas(Clone)") != null)
        {
            Destroy(transform.Find("estrellitas(Clone)").gameObject);
        }

        if (transform.Find("dialog(Clone)") != null)
        {
            Destroy(transform.Find("dialog(Clone)").gameObject);
        }

        AlterBombaScale(new Vector3(0.01f, 0.01f, 0.01f), false);
        GameObject.Find("novia").GetComponent<novia>().OnPlayerReset();

        // Remote copies stop here. The rest changes owner-only state and local UI.
        if (!photonView.isMine)
        {
            return;
        }
        
        // These children are network objects, so they are removed with PhotonNetwork.Destroy.
        if (transform.Find("superVomitoMain(Clone)") != null)
        {
            PhotonNetwork.Destroy(transform.Find("superVomitoMain(Clone)").gameObject);
        }
        
        if (transform.Find("fuego(Clone)") != null)
        {
            PhotonNetwork.Destroy(transform.Find("fuego(Clone)").gameObject);
        }
        
        coolDownEstrellitas = false;
        cntForEstrellitas = 0;
        fHall = false;
        fPuffPrimeraVez = true;
        fSuperVomito = false;
        fEnter = false;
        fCheckIfMoving = true;
        fCameraAnimation = false;
        
        fGela = false;
        // Set before CalculateLevel so the match is live, and captions can show, from this point
        // on.
        fPartidaActiva = true;
        fFirstHeart = true;
        fFirstWeapon = true;
        fFirstAquatic = true;
        fFirstShielded = true;
        fFirstJumping = true;
        fFirstFlying = true;
        nExtraJump = 0;
        nMaxJump = 0;

        countGrow = 0;
        CalculateLevel();

        // Bar 1 full, bar 2 empty, and currentFood one width, matching the state set in Start.
        foodBar1.localPosition = new Vector3(0, 0);
        foodBar2.localPosition = new Vector3(-foodBar2.rect.width, 0);
        currentFood = foodBar1.rect.width;
        fBarra1LLena = false;
        // Moves the death menu off screen to x 1000. ShowKilledCaptionYield brings it back to x 0.
        GameObject.Find("menu").GetComponent<RectTransform>().localPosition = new Vector3(1000, 0, 0);
        GameObject.Find("killedCaption").GetComponent<CanvasGroup>().alpha = 0;
        GameObject.Find("WrapperL").GetComponent<CanvasGroup>().alpha = 1;
        GameObject.Find("WrapperR").GetComponent<CanvasGroup>().alpha = 1;
        GameObject.Find("WrapperMid").GetComponent<CanvasGroup>().alpha = 1;
        GameObject.Find("WrapperWeapons").GetComponent<CanvasGroup>().alpha = 1;
        GameObject.Find("MobileSingleStickControl").GetComponent<CanvasGroup>().alpha = 1;

        GetComponent<Rigidbody>().isKinematic = false;

        Transform playerSpawnPoint = spawnPoints.GetSpawnPoint();
        transform.position = playerSpawnPoint.position;

        // The look-at target is flattened to the avatar's height so it only turns around y.
        Vector3 lookAt = spawnPoints.GetLookAtPoint();
        lookAt.y = transform.position.y;
        transform.LookAt(lookAt);

        // 0.3 is the level-0 scale from 0.30 + 0.07 × 0.
        transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = false;

        // These replace the 12/40 CalculateLevel just set for level 0, and SetNormalSpeed below
        // copies them into the live speeds, so a fresh spawn moves at 15/60 until the next level
        // change.
        speedFront = initialSpeedFront = 15;
        speedTurn = initialSpeedTurn = 60;

        fArco = false;
        fStune = false;

        countGrow = 0;
        countKills = 0;
        cntAchie2 = 0;

        // A new random colour each life. It goes to the rig material and the grow bar locally and
        // is published as the "color" player property for other clients' ApplyProperties.
        playerColor = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
        materiales[0].color = playerColor;

        PhotonPlayer localPlayer = PhotonNetwork.player;
        var hashtable = new ExitGames.Client.Photon.Hashtable();
        hashtable.Add("color", utils.MakeHSB(playerColor));
        localPlayer.SetCustomProperties(hashtable);

        growBarImage.color = playerColor;

        invincible = false;
        misilText.text = "x" + amountMisil.ToString();
        bombText.text = "x" + amountBomb.ToString();
        superText.text = "x" + amountSuper.ToString();
        sawText.text = "x" + amountSaw.ToString();
        minaText.text = "x" + amountMina.ToString();

        // All ammunition counters collapse to scale 0 until MasterDoPowerup animates the picked
        // one back.
        GameObject.Find("bombText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("misilText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("superText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("minaText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("sawText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("atomicText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("gelaText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("eleText").transform.localScale = new Vector3(0, 0, 0);
        GameObject.Find("boomeText").transform.localScale = new Vector3(0, 0, 0);

        GameObject.Find("resetSound").GetComponent<AudioSource>().Play();
        SetNormalSpeed();

        Camera.main.transform.parent = this.transform;
        Camera.main.transform.localPosition = new Vector3(0f, 5.5f, -10f);
        Camera.main.transform.localRotation = Quaternion.Euler(17.5f, 0f, 0f);

        // Background music for the current day phase starts only when menu.fMute is true.
        if (menu.fMute)
        {
            if (dayTime == 0) { GameObject.Find("fondoSound1").GetComponent<AudioSource>().Play(); }
            if (dayTime == 1) { GameObject.Find("fondoSound2").GetComponent<AudioSource>().Play(); }
            if (dayTime == 2) { GameObject.Find("fondoSound3").GetComponent<AudioSource>().Play(); }
        }

        // Once "fA1" is stored, the ball hunt is over: the boomeBox and every ball are removed and
        // the esferasPiedra object is shown. Otherwise balls are made dynamic again and returned
        // with BackToPlaceNow.
        if (PlayerPrefs.GetInt("fA1") == 1)
        {
            if (GameObject.Find("boomeBox") != null)
            {
                Destroy(GameObject.Find("boomeBox").gameObject);
            }
            GameObject.Find("esferasPiedra").transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        }
        else
        {
            GameObject.Find("esferasPiedra").transform.localScale = new Vector3(0f, 0f, 0f);
        }

        GameObject[] ballsArray = GameObject.FindGameObjectsWithTag("ball");

        if (ballsArray != null)
        {
            foreach (GameObject ball in ballsArray)
            {
                if (PlayerPrefs.GetInt("fA1") == 1)
                {
                    Destroy(ball.gameObject);
                }
                else
                {
                    ball.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    ball.gameObject.GetComponent<global::ball>().BackToPlaceNow();
                }
            }
        }

        photonView.RPC("HideWeaponIcon", PhotonTargets.All);

        // Cancels every pending coroutine on this component, including cooldowns, stun, boost,
        // gelatina and super-vomit timers. The invincibility timer is started afterwards so it is
        // not cancelled with them.
        StopAllCoroutines();
        GetComponent<mainPlayer>().InitMakeMeMortal(4.0f);
        RPCInstantiate("blackHoleParticles", photonView.viewID);
    }

    /// <summary>
    /// Linear remap of x from [inMin, inMax] to [outMin, outMax], with no clamping. For example,
    /// MapValues(50, 0, 100, 0, 255) = 127.5.
    /// </summary>
    float MapValues(float x, float inMin, float inMax, float outMin, float outMax)
    {
        return (x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
    }

    /// <summary>
    /// Delayed ResetPlayer.
    /// </summary>
    IEnumerator ResetPlayerYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ResetPlayer();
    }

    /// <summary>
    /// Master-only, after waitTime seconds. Applies the phase's weaponFrequency and growFrequency
    /// to every object tagged "player" and, during a match, shows one of five random captions.
    /// </summary>
    public IEnumerator IncreaseDificultyYield(float waitTime, int weaponFreq, int growFreq)
    {
		// Non-master clients end the coroutine immediately, before any waiting.
		if (!PhotonNetwork.isMasterClient)
        {
            yield break;
        }

        yield return new WaitForSeconds(waitTime);
            
		GameObject[] animalsArray = GameObject.FindGameObjectsWithTag ("player");
        foreach (GameObject animal in animalsArray)
        {
            animal.gameObject.GetComponent<player>().weaponFrequency = weaponFreq;
            animal.gameObject.GetComponent<player>().growFrequency = growFreq;
        }

        if (fPartidaActiva)
        {
            int r = Random.Range(0,5);
            switch(r)
            {
                case 0: WriteAndShowCaption("Is it just me or everybody here is acting like animals?", 7); break;
                case 1: WriteAndShowCaption("I just wanna feel real love, cus I got too much life running through my animal veins! ", 7); break;
                case 2: WriteAndShowCaption("It's been a hard day's night, and I'd been working like an inchworm", 7); break;
                case 3: WriteAndShowCaption("Chala Head-Chala, no importa lo que suceda, siempre el ánimo mantendré", 7); break;
                case 4: WriteAndShowCaption("If you wish to make an apple pie from scratch, you must first invent the universe", 7); break;
            }
        }
    }

    /// <summary>
    /// Restores speed on every copy. The RPC handler does the owner-side work.
    /// </summary>
    public void SetNormalSpeed()
    {
        photonView.RPC("RPCSetNormalSpeed", PhotonTargets.All);
    }

    /// <summary>
    /// Every copy removes the boost particle trail. The owner then clears boost and stun, restores
    /// base speeds and, if the boost track was playing, returns to the day phase's track.
    /// </summary>
    [PunRPC]
    public void RPCSetNormalSpeed()
    {
        if (transform.Find("arcoParticles(Clone)") != null)
        {
            Destroy(transform.Find("arcoParticles(Clone)").gameObject);
        }

        if (!photonView.isMine)
        {
            return;
        }

        fArco = false;
        fStune = false;
        speedFront = initialSpeedFront;
        speedTurn = initialSpeedTurn;

        // The phase track only resumes during a match with music enabled through menu.fMute.
        if (GameObject.Find("fondoArcoSound").GetComponent<AudioSource>().isPlaying)
        {
            GameObject.Find("fondoArcoSound").GetComponent<AudioSource>().Stop();
            if (menu.fMute && fPartidaActiva)
            {
                if (dayTime == 0) { GameObject.Find("fondoSound1").GetComponent<AudioSource>().Play(); }
                if (dayTime == 1) { GameObject.Find("fondoSound2").GetComponent<AudioSource>().Play(); }
                if (dayTime == 2) { GameObject.Find("fondoSound3").GetComponent<AudioSource>().Play(); }
            }
        }
    }

    public void PlayAtomicSound()
    {
        photonView.RPC("MasterPlayAtomicSound", PhotonTargets.All);
    }

    /// <summary>
    /// Owner-only sound relay, sent to all copies so whichever client calls PlayAtomicSound reaches
    /// the owner. The other Master* sound and caption relays below follow the same pattern.
    /// </summary>
    [PunRPC]
    public void MasterPlayAtomicSound()
    {
        if (!photonView.isMine)
        {
            return;
        }

        GameObject.Find("atomicSound").GetComponent<AudioSource>().Play();
    }

    public void RPCSaySomething(int H)
    {
        photonView.RPC("MasterSaySomething", PhotonTargets.All, H);
    }

    [PunRPC]
    public void MasterSaySomething(int H)
    {
        if (!photonView.isMine)
        {
            return;
        }

        SaySomething(H);
    }

    /// <summary>
    /// Shows one speech sprite above the avatar, numbered 1–12, with a sound for 1 and 7. Numbers
    /// outside 1–12 keep the prefab's own sprite.
    /// </summary>
    public void SaySomething(int H)
    {
		// One bubble at a time. The check finds an existing bubble by the clone name
		// "dialog(Clone)", which matches only if prefabMensaje is named dialog.
		if (transform.Find ("dialog(Clone)") != null)
		{
			return;
		}

		//use Instantiate to create a new object from the prefab
		//because we need a new one each time we show your dialogue
		gameObjectMensaje = Instantiate(prefabMensaje, transform.position, transform.rotation);
		gameObjectMensaje.transform.parent = transform;
		gameObjectMensaje.transform.localPosition = new Vector3(1.5f, 2.5f, 0.0f);
		gameObjectMensaje.transform.localScale = new Vector3(3, 3, 3);

		switch (H)
		{
			case 1: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = yoloText; GameObject.Find("yoloSaySound").GetComponent<AudioSource>().Play(); break;
			case 2: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = lolText; break;
			case 3: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = xdText; break;
			case 4: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = lloraText; break;
			case 5: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = wtfText; break;
			case 6: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = bravoText; break;
			case 7: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = ohohText; GameObject.Find("ohohSound").GetComponent<AudioSource>().Play(); break;
			case 8: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = mateText; break;
			case 9: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = dudeText; break;
			case 10: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = howText; break;
			case 11: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = friendText; break;
			case 12: gameObjectMensaje.GetComponent<SpriteRenderer>().sprite = emptyText; break;
		}
    }

    public void RPCShowCaption(string txt, int t)
    {
        photonView.RPC("MasterShowCaption", PhotonTargets.All, txt, t);
    }

    [PunRPC]
    public void MasterShowCaption(string txt, int t)
    {
        if (!photonView.isMine)
        {
            return;
        }

        WriteAndShowCaption(txt, t);
    }

    /// <summary>
    /// Shows a caption for T seconds, using the caption component's HideMe. It does nothing outside
    /// an active match, so resets and level-0 recalculation stay silent.
    /// </summary>
    public void WriteAndShowCaption(string txt, int T)
    {
		if (!fPartidaActiva) { return; }

        captionText.text = txt;
        GameObject.Find("caption").GetComponent<CanvasGroup>().alpha = 1;
        GameObject.Find("caption").GetComponent<caption>().HideMe(T);
    }

    /// <summary>
    /// Hides the death caption. On every fourth or later death it shows an ad if one is ready, and
    /// the counter keeps growing until one is. Other deaths play the return sound and set fEnter.
    /// The ad branch leaves fEnter unchanged.
    /// </summary>
    IEnumerator HideKilledCaptionYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GameObject.Find("killedCaption").GetComponent<CanvasGroup>().alpha = 0;

        cntForAd++;
        if (cntForAd >= 4)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
                cntForAd = 0;
            }
        }
        else
        {
            GameObject.Find("atomicSound").GetComponent<AudioSource>().Stop();
            GameObject.Find("yoloSound").GetComponent<AudioSource>().Play();
            fEnter = true;
        }
    }

    /// <summary>
    /// Death screen timing: waits 2.5 s, shows the cause and brings the menu to x 0, then hides the
    /// caption 2 s later.
    /// </summary>
    public IEnumerator ShowKilledCaptionYield(string killMethod)
    {
        yield return new WaitForSeconds(2.5f);
        GameObject.Find("alexis").transform.localEulerAngles = new Vector3(0, 0, 0);
        killedCaptionText.text = killMethod;
        GameObject.Find("killedCaption").GetComponent<CanvasGroup>().alpha = 1;
        GameObject.Find("menu").GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        StartCoroutine(HideKilledCaptionYield(2f));
    }

    /// <summary>
    /// Ends the camera dolly one second after it was started.
    /// </summary>
    public IEnumerator StopCameraAnimation()
    {
        yield return new WaitForSeconds(1.0f);
        fCameraAnimation = false;
    }

    /// <summary>
    /// Persists death count and total match time to PlayerPrefs, hides the normal caption, and
    /// schedules the death screen. It does not park the avatar, so callers follow it with
    /// TransitionResetPlayer.
    /// </summary>
    public void InitSecuenciaDeathPlayer(string txt)
    {
        cntDeaths = PlayerPrefs.GetInt("cntDeaths");
        cntDeaths++;
        PlayerPrefs.SetInt("cntDeaths", cntDeaths);
        PlayerPrefs.SetInt("cntWastedTime", (int)cntWastedTime);
        GameObject.Find("caption").GetComponent<CanvasGroup>().alpha = 0;
        StartCoroutine(ShowKilledCaptionYield(txt));
    }

    /// <summary>
    /// Allows the empty-weapon cue again after one second.
    /// </summary>
    private IEnumerator FlagEmptySoundYield()
    {
        yield return new WaitForSeconds(1.0f);
        fEmptySound = true;
    }

    /// <summary>
    /// Ends invincibility after waitTime. Overlapping calls are not merged, so the first timer to
    /// finish clears the flag.
    /// </summary>
    private IEnumerator MakeMeMortalAgain(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        invincible = false;
    }

    public void CallGelaOut()
    {
        StartCoroutine(GelaOut(0.5f));
    }

    /// <summary>
    /// Releases the avatar 0.5 s after CallGelaOut: physics back on, base speed restored, jumping
    /// allowed. It then rebuilds a uniform scale from the x axis and keeps only the yaw of the
    /// rotation.
    /// </summary>
    private IEnumerator GelaOut(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        transform.GetComponent<Rigidbody>().isKinematic = false;
        SetNormalSpeed();
        fJump = true;
        fGela = false;
        float scale = transform.localScale.x;
        transform.localScale = new Vector3(scale, scale, scale);
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// Makes the player invincible now and schedules the end.
    /// </summary>
    public void InitMakeMeMortal(float waitTime)
    {
        invincible = true;
        StartCoroutine(MakeMeMortalAgain(waitTime));
    }

    /// <summary>
    /// The gelatina timer. It marks itself running, waits 2 s, then either kills a level-0 player
    /// and credits the gelatina's owner (unless it is this player), or shrinks the player one
    /// level. It then allows the next timer.
    /// </summary>
    private IEnumerator CoolDownVeneno(GameObject jelly)
    {
        onCoolDownVeneno = false;
        yield return new WaitForSeconds(2.0f);

        if (countGrow == 0)
        {
            TriggerDeath("Killed by diabetic coma  :(", false);

            // Credit goes to the owner of the gelatina's PhotonView, and AddKill(true) plays the
            // missile explosion sound on that player's client.
            if (jelly.GetPhotonView().ownerId != this.GetComponent<PhotonView>().ownerId)
            {
                mainPlayer jellyOwner = GetMainPlayerByPlayerID(jelly.GetPhotonView().ownerId);
                jellyOwner.AddKill(true);
            }
        }
        else
        {
            animalShrinksThis();
            WriteAndShowCaption("Dude! Too much jelly, take me out of here", 3);
        }

        onCoolDownVeneno = true;
    }

    /// <summary>
    /// Applies the day phase after the one in curTime. Only the master records the incoming phase
    /// in the "lastDayTime" room property. Because dayTime is set from the argument before
    /// advancing, the same value arriving by RPC and again by the room-property callback lands on
    /// the same phase.
    /// </summary>
    [PunRPC]
    void ChangeTime(int curTime)
    {
        dayTime = curTime;

        // Storing the phase before advancing lets late joiners call ChangeTime(lastDayTime) and
        // reach the master's current phase. For example, the master broadcasts 0, everyone becomes
        // 1, and a joiner reads 0 and also becomes 1.
        if (PhotonNetwork.isMasterClient)
        {
            ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
            hashtable["lastDayTime"] = dayTime;
            PhotonNetwork.room.SetCustomProperties(hashtable);
		}

        // 0→1 turns on the flare, sunset skybox and sun sprites, and sets AI frequencies 40/20.
        // The phase track changes only when the match is active, music is enabled, the player is
        // not in the hall, and neither boost nor piano music is playing.
        if (dayTime == 0)
        {
            dayTime = 1;
            GameObject.Find("flare").GetComponent<LensFlare>().enabled = true;
            RenderSettings.skybox = mSunset;
            GameObject.Find("sun").GetComponent<SpriteRenderer>().enabled = true;
            GameObject.Find("sunGafas").GetComponent<SpriteRenderer>().enabled = true;
            StartCoroutine(IncreaseDificultyYield(1f, 40, 20));
            GameObject.Find("fondoSound1").GetComponent<AudioSource>().Pause();
            if (fPartidaActiva && menu.fMute && !fHall && !GameObject.Find("fondoArcoSound").GetComponent<AudioSource>().isPlaying && !GameObject.Find("pianoSound").GetComponent<AudioSource>().isPlaying)
            {
                GameObject.Find("fondoSound2").GetComponent<AudioSource>().Play();
            }

        }
        else if (dayTime == 1)
        {
            dayTime = 2;
            GameObject.Find("flare").GetComponent<LensFlare>().enabled = false;
            GameObject.Find("dayLight").GetComponent<Light>().intensity = 0;
            GameObject.Find("nightLight").GetComponent<Light>().intensity = 1;
            RenderSettings.skybox = mNight;
            GameObject.Find("moon").GetComponent<SpriteRenderer>().enabled = true;
            GameObject.Find("sun").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("sunGafas").GetComponent<SpriteRenderer>().enabled = false;
            StartCoroutine(IncreaseDificultyYield(1f, 15, 2));
            GameObject.Find("fondoSound2").GetComponent<AudioSource>().Pause();
            if (fPartidaActiva && menu.fMute && !fHall && !GameObject.Find("fondoArcoSound").GetComponent<AudioSource>().isPlaying && !GameObject.Find("pianoSound").GetComponent<AudioSource>().isPlaying)
            {
                GameObject.Find("fondoSound3").GetComponent<AudioSource>().Play();
            }

            // Night switches HUD counters to white, and the day branch below switches them back to
            // black. The sunset branch leaves their colour as it was.
            killsText.color = new Color(1, 1, 1);
            ballText.color = new Color(1, 1, 1);
            killsText.color = new Color(1, 1, 1);
            ballText.color = new Color(1, 1, 1);
            misilText.color = new Color(1, 1, 1);
            bombText.color = new Color(1, 1, 1);
            minaText.color = new Color(1, 1, 1);
            superText.color = new Color(1, 1, 1);
            boomeText.color = new Color(1, 1, 1);
            sawText.color = new Color(1, 1, 1);
            atomicText.color = new Color(1, 1, 1);
            gelaText.color = new Color(1, 1, 1);
            eleText.color = new Color(1, 1, 1);
            goldenText.color = new Color(1, 1, 1);

        }
        else if (dayTime == 2)
        {
            dayTime = 0;
            GameObject.Find("dayLight").GetComponent<Light>().intensity = 1;
            GameObject.Find("nightLight").GetComponent<Light>().intensity = 0;
            RenderSettings.skybox = mDay;
            GameObject.Find("moon").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("sun").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("sunGafas").GetComponent<SpriteRenderer>().enabled = false;
            StartCoroutine(IncreaseDificultyYield(1f, 60, 40));
            GameObject.Find("fondoSound3").GetComponent<AudioSource>().Pause();
            if (fPartidaActiva && menu.fMute && !fHall && !GameObject.Find("fondoArcoSound").GetComponent<AudioSource>().isPlaying && !GameObject.Find("pianoSound").GetComponent<AudioSource>().isPlaying)
            {
                GameObject.Find("fondoSound1").GetComponent<AudioSource>().Play();
            }

            killsText.color = new Color(0, 0, 0);
            ballText.color = new Color(0, 0, 0);
            misilText.color = new Color(0, 0, 0);
            bombText.color = new Color(0, 0, 0);
            minaText.color = new Color(0, 0, 0);
            superText.color = new Color(0, 0, 0);
            boomeText.color = new Color(0, 0, 0);
            sawText.color = new Color(0, 0, 0);
            atomicText.color = new Color(0, 0, 0);
            gelaText.color = new Color(0, 0, 0);
            eleText.color = new Color(0, 0, 0);
            goldenText.color = new Color(0, 0, 0);
        }
    }

    /// <summary>
    /// Fallback release 20 seconds after being caught in gelatina.
    /// </summary>
    public void StartMakeMeNoKinematic()
    {
        StartCoroutine(MakeMeNoKinematic(20.0f));
    }

    private IEnumerator MakeMeNoKinematic(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Skipped while the avatar is still parented, as it is inside gelatina, and then makes the
        // scale uniform from x and keeps only the yaw, as GelaOut does.
        if (transform.parent == null)
        {
            rb.isKinematic = false;
            fGela = false;

            float scale = transform.localScale.x;
            transform.localScale = new Vector3(scale, scale, scale);
            transform.rotation = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
        }
    }

    /// <summary>
    /// Ends super vomit after waitTime. Setting currentFood to one width and emptying bar 2 makes
    /// OwnerUpdate hand draining back to bar 1 on the next frame.
    /// </summary>
    private IEnumerator SuperVomitoReset(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        fSuperVomito = false;
        currentFood = foodBar1.rect.width;
        foodBar2.localPosition = new Vector3(-foodBar2.rect.width, 0);
    }

    /// <summary>
    /// Snaps the grow bar to its exact target and stops the easing.
    /// </summary>
    private IEnumerator StopBarraVida(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        growBar.localPosition = new Vector3(-countGrow * 35, 0, 0);
        fMoverBarraVida = false;
    }

    /// <summary>
    /// Entering the hall pauses the phase tracks and stops the piano. fHall keeps ChangeTime from
    /// restarting them, and SetNormalSpeed ends any boost.
    /// </summary>
    public void EnterHallOfFame()
    {
        fHall = true;
        SetNormalSpeed();
        WriteAndShowCaption("Welcome to The Hall of Epic Fame!", 7);
        GameObject.Find("fondoSound1").GetComponent<AudioSource>().Pause();
        GameObject.Find("fondoSound2").GetComponent<AudioSource>().Pause();
        GameObject.Find("fondoSound3").GetComponent<AudioSource>().Pause();
        GameObject.Find("pianoSound").GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// Leaving the hall resumes the current phase's track unless the boost track is playing or the
    /// match or music is off.
    /// </summary>
    public void ExitHallOfFame()
    {
        fHall = false;
        if (fPartidaActiva && menu.fMute && !GameObject.Find("fondoArcoSound").GetComponent<AudioSource>().isPlaying)
        {
            if (dayTime == 1)
            {
                GameObject.Find("fondoSound2").GetComponent<AudioSource>().Play();
            }
            else if (dayTime == 2)
            {
                GameObject.Find("fondoSound3").GetComponent<AudioSource>().Play();
            }
            else if (dayTime == 0)
            {
                GameObject.Find("fondoSound1").GetComponent<AudioSource>().Play();
            }
        }
    }

    /// <summary>
    /// Turns the player's attached "poop" children into hearts. Each is destroyed over the network
    /// and a vida spawns at the inodoro for each one. The caption reports the count or prompts when
    /// there are none.
    /// </summary>
    private void RedeemTurd()
    {
        int turdCount = 0;
        foreach (Transform childs in transform)
        {
            if (childs.tag == "poop")
            {
                turdCount++;

                PhotonNetwork.Destroy(childs.gameObject);
            }
        }

        if (turdCount > 0)
        {
            Transform turdPile = GameObject.Find("inodoro").transform;
            for (int i = 0; i < turdCount; i++)
            {
                PhotonNetwork.Instantiate("vida", turdPile.position, Quaternion.identity, 0);
            }
            WriteAndShowCaption(turdCount.ToString() + " turds redeemed!", 7);
        }
        else
        {
            WriteAndShowCaption("Redeem your turds here!", 7);
        }
    }

    /// <summary>
    /// A ghost effect on every client, with particle start size 6 for levels 15–29 and 12 from
    /// level 30 up. Lower levels keep the prefab's default size.
    /// </summary>
    [PunRPC]
    public void DoGhost()
    {
        GameObject gameObjectFantasma = Instantiate(prefabFantasma, transform.position, Quaternion.Euler(0, 0, 0));
        if (countGrow >= 15 && countGrow < 30)
        {
            gameObjectFantasma.GetComponent<ParticleSystem>().startSize = 6;
        }
        else if (countGrow >= 30)
        {
            gameObjectFantasma.GetComponent<ParticleSystem>().startSize = 12;
        }
    }

    /// <summary>
    /// Teleports the owner and enters or leaves the hall.
    /// </summary>
    public void DoWormHole(Vector3 pos, Quaternion rot, bool enter)
    {
        photonView.RPC("MasterDoWormHole", PhotonTargets.All, pos, rot, enter);
    }

    [PunRPC]
    public void MasterDoWormHole(Vector3 pos, Quaternion rot, bool enter)
    {
        if (!photonView.isMine)
        {
            return;
        }

        transform.position = pos;
        transform.rotation = rot;
        GameObject.Find("teleSound").GetComponent<AudioSource>().Play();
        if (enter)
        {
            EnterHallOfFame();
        }
        else
        {
            ExitHallOfFame();
        }
    }

    public void DoUFOSound()
    {
        photonView.RPC("MasterDoUFOSound", PhotonTargets.All);
    }

    [PunRPC]
    public void MasterDoUFOSound()
    {
        if (!photonView.isMine)
        {
            return;
        }

        if (!GameObject.Find("ufoSound").GetComponent<AudioSource>().isPlaying)
        {
            GameObject.Find("ufoSound").GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Owner-only abduction: death sequence, park, and sound swap.
    /// </summary>
    public void DoUFOAbduction()
    {
        photonView.RPC("MasterDoUFOAbduction", PhotonTargets.All);
    }

    [PunRPC]
    public void MasterDoUFOAbduction()
    {
        if (!photonView.isMine)
        {
            return;
        }

        InitSecuenciaDeathPlayer("Abducted by Alexis Texas :)");
        TransitionResetPlayer();
        GameObject.Find("ufoSound").GetComponent<AudioSource>().Stop();
        GameObject.Find("blackSound").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Linear scan of objects tagged "mainPlayer" for the one whose PhotonView owner matches
    /// playerID. Returns null when none matches.
    /// </summary>
    public static mainPlayer GetMainPlayerByPlayerID(int playerID)
    {
        var playerObjects = GameObject.FindGameObjectsWithTag("mainPlayer");

        foreach (GameObject playerObject in playerObjects)
        {
            mainPlayer candidate = playerObject.GetComponent<mainPlayer>();
            if (candidate != null && candidate.photonView != null && candidate.photonView.ownerId == playerID)
            {
                return candidate;
            }
        }

        return null;
    }

    /// <summary>
    /// Catches the owner in the gelatina identified by parentViewID.
    /// </summary>
    public void DoGelatinaCollision(int parentViewID)
    {
        photonView.RPC("MasterDoGelatinaCollision", PhotonTargets.All, parentViewID);
    }

    /// <summary>
    /// Owner-only. It parents the avatar to the gelatina unless it is already parented, pins it
    /// there as kinematic with forward speed 0 and jumping off, sets fGela, and starts the
    /// 20-second fallback release.
    /// </summary>
    [PunRPC]
    public void MasterDoGelatinaCollision(int parentViewID)
    {
        if (!photonView.isMine)
        {
            return;
        }

        // Restores speed first, which clears any boost or stun, before forward speed is zeroed.
        SetNormalSpeed();   
        if (transform.parent == null)
        {
            transform.parent = PhotonView.Find(parentViewID).transform;
        }
        
        transform.position = transform.parent.position;
        Rigidbody.isKinematic = true;
        speedFront = 0;
        fJump = false;
        fGela = true;
        SaySomething(Random.Range(4, 8));

        GameObject.Find("gelatinaSound").GetComponent<AudioSource>().Play();
        WriteAndShowCaption("Jummy jelly!", 4);
        StartMakeMeNoKinematic();
    }

    public void DoGelatinaExit()
    {
        photonView.RPC("MasterDoGelatinaExit", PhotonTargets.All);
    }

    /// <summary>
    /// Owner-only release from gelatina: detaches through RPCDetatch, re-enables physics, speed and
    /// jumping, and clears fGela.
    /// </summary>
    [PunRPC]
    public void MasterDoGelatinaExit()
    {
        if (!photonView.isMine)
        {
            return;
        }
        
        RPCDetatch();
        Rigidbody.isKinematic = false;
        SetNormalSpeed();
        fJump = true;
        fGela = false;

        GameObject.Find("gelatinaSound").GetComponent<AudioSource>().Play();
        // The uniform scale from x and yaw-only rotation undo any tilt or stretch picked up while
        // held.
        float scale = transform.localScale.x;
        transform.localScale = new Vector3(scale, scale, scale);
        transform.rotation = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
    }

    public void HoleMoveSombra()
    {
        photonView.RPC("ClientHoleMoveSombra", PhotonTargets.All);
    }

    [PunRPC]
    public void ClientHoleMoveSombra()
    {
    }

    public void DoEleCollision()
    {
        photonView.RPC("MasterDoEleCollision", PhotonTargets.All);
    }

    /// <summary>
    /// Owner-only ele hit. The level is first set to half rounded plus one, then animalShrinksThis
    /// takes one more, followed by 2 s of invincibility. For example, level 10 goes 10 → 6 → 5.
    /// Level 9 goes 9 → 5 → 4, because Mathf.Round(4.5) gives the even 4. Level 0 goes 0 → 1 → 0.
    /// </summary>
    [PunRPC]
    public void MasterDoEleCollision()
    {
        if (!photonView.isMine)
        {
            return;
        }

        // Mathf.Round sends .5 values to the nearest even integer.
        float newGrow = countGrow;
        newGrow = Mathf.Round(newGrow / 2) + 1;
        countGrow = (int)newGrow;

        float scale = 0.30f + (0.07f * newGrow);
        transform.localScale = new Vector3(scale, scale, scale);

        SetNormalSpeed();
        CalculateLevel();
        // The extra one-level loss also counts toward the three-hit stun unless a stun is already
        // running.
        animalShrinksThis();
        InitMakeMeMortal(2f);

        RPCInstantiate("blackHoleParticles", photonView.viewID);
        GameObject.Find("eleSound").GetComponent<AudioSource>().Play();
    }

}
